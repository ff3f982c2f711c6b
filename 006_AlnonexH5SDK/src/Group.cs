/*
 * Wraps a native repeating group inside a message. Each record it hands out is wrapped with the
 * same owning message, so failures can be reported with that message's business and function ids.
 * GetRecord and AddRecord return null when the native side yields no record, while AddRecords
 * throws instead.
 */
namespace Alnonex.H5.SDK
{
    using System;
    using h5sdkCSharp;
    internal class Group : IGroup
    {
        private CH5IGroup _mgrGroup;
        private HsCommMessage _ownerHsCommMessage;

        internal Group(CH5IGroup group, HsCommMessage owner)
        {
            this._mgrGroup = group;
            this._ownerHsCommMessage = owner;
        }

        #region IGroup 成员

        public void Dispose()
        {
            this._mgrGroup.Dispose();
        }

        public int RecordCount
        {
            get { return this._mgrGroup.GetRecordCount(); }
        }

        [Obsolete("建议使用RecordCount属性获得重复组内记录个数")]
        public int GetRecordCount()
        {
            return this._mgrGroup.GetRecordCount();
        }

        public IRecord GetRecord(int num)
        {
            CH5IRecord record = this._mgrGroup.GetRecord(num);
            if (record != null)
            {
                return new Record(record, this._ownerHsCommMessage);
            }
            return null;
        }

        public IRecord AddRecord()
        {
            CH5IRecord record = this._mgrGroup.AddRecord();
            if (record != null)
            {
                return new Record(record, this._ownerHsCommMessage);
            }
            return null;
        }

        public void AddRecords(int count)
        {
            int result = this._mgrGroup.AddRecords(count);
            // Any nonzero native code is a failure. The error text comes from the owner's last
            // error, so the owner given to the constructor must not be null.
            if (result != 0)
            {
                throw new H5MessageException(result, this._ownerHsCommMessage.GetLastErrInfo(),
                    this._ownerHsCommMessage.BizID, this._ownerHsCommMessage.FunctionID);
            }
        }
        #endregion
    }
}
