/*
 * Defines two tree-shaped menu node types whose Children lists let each node hold its sub-menus.
 * MenuInfo implements INotifyPropertyChanged but raises it only for IconResourceImage and
 * IsVisible, so a bound view updates when those two change; its other properties are plain.
 * MenuInfoStrID has a similar shape with a string ID and a parentIndex, and raises no
 * notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows;


namespace COM.Model
{
    public class MenuInfo : INotifyPropertyChanged
    {
        public MenuInfo()
        {
            // Children starts as an empty list so nodes can be appended right away, but the public
            // setter can still replace it with null.
            Children = new List<MenuInfo>();
        }

        #region 属性
        public List<MenuInfo> Children{get;set;}
        /// <summary>
        /// 菜单ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 菜单名称
        /// </summary>
        public string Name { get; set; }

        public string GroupCode { get; set; }

        /// <summary>
        /// 菜单图标
        /// </summary>
        public string IconResourceKey { get; set; }

        /// <summary>
        /// 设置菜单图标
        /// </summary>
        private ImageBrush iconResourceImage;
        public ImageBrush IconResourceImage
        {
            get
            {
                return iconResourceImage;
            }
            set
            {
                // The equality check compares brushes by reference, so assigning the same brush
                // again raises nothing, while a new brush with identical content still notifies.
                if (iconResourceImage == value)
                {
                    return;
                }
                iconResourceImage = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IconResourceImage"));
                }
            }
        }
        /// <summary>
        /// 功能对应的页
        /// </summary>
        /// <remarks>具体定义不一样（如：xaml\Action）</remarks>
        public string IndexURL { get; set; }

        public FuncType FuncType { get; set; }

        /// <summary>
        /// Left unset, isVisible holds the enum default, Visibility.Visible, so a new node starts
        /// visible.
        /// </summary>
        private Visibility isVisible;
        public Visibility IsVisible 
        { 
            get
            {
                return isVisible;
            }
            set
            {
                if (isVisible == value)
                {
                    return;
                }
                isVisible = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsVisible"));
                } 
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class MenuInfoStrID
    {
        public MenuInfoStrID()
        {
            Children = new List<MenuInfoStrID>();
        }

        #region 属性
        public List<MenuInfoStrID> Children{get;set;}
        /// <summary>
        /// 菜单ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 菜单名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 菜单图标
        /// </summary>
        public string IconResourceKey { get; set; }

        /// <summary>
        /// 设置菜单图标
        /// </summary>
        public ImageBrush IconResourceImage { get; set; }
        #endregion

        /// <summary>
        /// parentIndex defaults to 0 and is not set by this class.
        /// </summary>
        public int parentIndex { get; set; }

    }
}
