/*
 * Holds a service's ip, port and name through ViewModelBase GetValue/SetValue. Port is UInt16, the
 * same type as ushort, which limits it to 0 through 65535.
 */
using TORREBEX.WPF.Core;
using System;

namespace COM.Model
{
   public class H5Service:ViewModelBase
    {
        public string Ip
        {
            get { return GetValue(() => Ip); }
            set { SetValue(() => Ip , value); }
        }

        public UInt16 Port
        {
            get { return GetValue(() => Port); }
            set { SetValue(() => Port , value); }
        }

        public string Name
        {
            get { return GetValue(() => Name); }
            set { SetValue(() => Name, value); }
        }
    }
}
