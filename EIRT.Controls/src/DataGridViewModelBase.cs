/*
 * Base view model for paged query grids, implementing the page hooks and paging queries as no-ops
 * or defaults that subclasses override. LoadPage and Refresh both end in Query(null), directly or
 * through RefreshCurrent. HasMore reads isLast, which starts true, so no further page is offered
 * before a query has answered.
 */
using System.Windows;
using COM.Interface;
using COM.Model;
using TORREBEX.WPF.Core;

namespace Eirt.SpotSale.ViewModelBase
{
    /// <summary>
    /// Base of the paged query lists: index is the offset of the next page, isLast tells that the
    /// last page came, isMoreGetting that a further page is on its way.
    /// </summary>
    public class DataGridViewModelBase : TORREBEX.WPF.Core.ViewModelBase, ITradeFunc, IExTradeFunc
    {
        protected int index;
        protected bool isLast = true;
        protected bool isMoreGetting;
        private Visibility visloading = Visibility.Collapsed;
        private UserCommand queryCmd;

        public Visibility Visloading
        {
            get { return visloading; }
            set
            {
                if (visloading == value)
                    return;
                visloading = value;
                OnPropertyChanged("Visloading");
            }
        }

        public UserCommand QueryCmd
        {
            get
            {
                // Created once on first read, wrapping the virtual Query, so a subclass's override
                // is what runs.
                if (queryCmd == null)
                    queryCmd = new UserCommand(Query);
                return queryCmd;
            }
        }

        protected virtual void Query(object obj)
        {
        }

        public virtual void RefreshCurrent()
        {
            Query(null);
        }

        public virtual bool CanExport()
        {
            return false;
        }

        public virtual bool CanGetMore()
        {
            // Defaults to true, while the base GetMore does nothing, so a paging subclass
            // overrides GetMore.
            return true;
        }

        public virtual void GetMore()
        {
        }

        public bool HasMore()
        {
            return !isLast;
        }

        public bool IsMoreGetting()
        {
            return isMoreGetting;
        }

        public virtual void LoadPage()
        {
            Query(null);
        }

        public virtual void UnLoadPage()
        {
        }

        public void Refresh()
        {
            RefreshCurrent();
        }
    }
}
