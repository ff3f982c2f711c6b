/*
 * Key and name pair for binding. Both properties are read and written through ViewModelBase's
 * GetValue and SetValue, each given a lambda that names the property.
 */
using TORREBEX.WPF.Core;

namespace COM.Model
{
    public class ViewMode : ViewModelBase
    {
        public string Key
        {
            get { return this.GetValue<string>(() => Key); }
            set { this.SetValue(() => Key, value); }
        }

        public string Name
        {
            get { return this.GetValue<string>(() => Name); }
            set { this.SetValue(() => Name, value); }
        }
    }
}
