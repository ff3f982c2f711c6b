/*
 * Describes one held position line by its sequence number, its hold detail number and the amount
 * that can be moved out, each stored through the ViewModelBase GetValue and SetValue helpers.
 */
using TORREBEX.WPF.Core;
using System;

namespace COM.Model
{
    public class LockedDetailModel : ViewModelBase
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Index
        {
            get { return GetValue(() => Index); }
            set { SetValue(() => Index, value); }
        }

        /// <summary>
        /// 持仓明细编号
        /// </summary>
        public string HoldDetailNo
        {
            get { return GetValue(() => HoldDetailNo); }
            set { SetValue(() => HoldDetailNo, value); }
        }
        /// <summary>
        /// 可划出数量
        /// </summary>
        public decimal UnLockedAmount
        {
            get { return GetValue(() => UnLockedAmount); }
            set { SetValue(() => UnLockedAmount, value); }
        }
    }

}
