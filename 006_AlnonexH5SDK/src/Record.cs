/*
 * Wraps a native record, such as a message's head or body, and forwards field, group and existence
 * lookups to it. It keeps the owning HsCommMessage so that failing RemoveTag, RemoveGroup and
 * CopyFrom calls throw H5MessageException with that message's last-error text, business ID and
 * function ID, and so that every Group it returns is tied to the same message. GetTag walks the
 * record's entries after BeginTour resets the cursor, giving back either a field as its result or
 * a group through its out parameters.
 */
using System;
using h5sdkCSharp;

namespace Alnonex.H5.SDK
{
    internal class Record : IRecord, IDisposable
    {
        private CH5IRecord _mgrRecord;
        /// <summary>
        /// Owner message: its GetLastErrInfo, BizID and FunctionID feed the exceptions below, and
        /// it is handed on to each Group made here.
        /// </summary>
        private HsCommMessage _ownerHsCommMessage;

        internal Record(CH5IRecord record, HsCommMessage owner)
        {
            _mgrRecord = record;
            _ownerHsCommMessage = owner;
        }

        #region IDisposable 成员

        public void Dispose()
        {
            _mgrRecord.Dispose();
        }

        #endregion

        internal CH5IRecord MgrRecord
        {
            get { return _mgrRecord; }
        }

        /// <summary>
        /// 取得记录集中某域
        /// </summary>
        /// <param name="fieldTag"></param>
        /// <returns></returns>
        public IHsCommTagItem GetItem(int fieldTag)
        {
            CH5IHsCommTagItem mgrHsCommTagItem = _mgrRecord.GetItem(fieldTag);
            if (mgrHsCommTagItem != null)
            {
                return new HsCommTagItem(mgrHsCommTagItem);
            }
            else
            {
                return null;
            }
        }

        

        /// <summary>
        /// 根据标识取得记录集中的组
        /// </summary>
        /// <param name="groupTag"></param>
        /// <returns></returns>
        public IGroup GetGroup(int groupTag)
        {
            CH5IGroup mgrGroup = _mgrRecord.GetGroup(groupTag);
            if (mgrGroup != null)
            {
                return new Group(mgrGroup, this._ownerHsCommMessage);
            }
            else
            {
                return null;
            }
        }



        /// <summary>
        /// 取得某域对应的小数位数
        /// </summary>
        /// <param name="fieldTag"></param>
        /// <returns></returns>
        public int GetShift(int fieldTag)
        {
            return _mgrRecord.GetShift(fieldTag);
        }

        /// <summary>
        /// 浏览record中的Tag时，游标归位
        /// </summary>
        public void BeginTour()
        {
            // Calls the native BeginTourEx, the variant that pairs with GetTagEx used in GetTag.
            _mgrRecord.BeginTourEx();
        }





        /// <summary>
        /// 取得record的tagID和tag值，或者tagID和group
        /// 返回CTagitem指针时，IsGroup置0，HsCommTagItem置返回值；
        /// 返回CGroup指针时，IsGroup置1，group置返回值。
        /// </summary>
        /// <param name="tagID"></param>
        /// <param name="isGroup"></param>
        /// <param name="group"></param>
        /// <returns></returns>
        public unsafe IHsCommTagItem GetTag(out int tagID, out bool isGroup, out IGroup group)
        {
            tagID = 0;
            isGroup = false;
            group = null;
            // The native call writes the tag ID and group flag through pointers, so stack locals
            // receive them and are copied to the out parameters only in the cases below.
            ushort localTagID = 0;
            bool localIsGroup = false;
            // An empty native group is made before the call for GetTagEx to fill when the current
            // entry is a group; it is wrapped only in that case.
            CH5IGroup mgrGroup = new CH5IGroup();
            CH5IHsCommTagItem mgrHsCommTagItem = _mgrRecord.GetTagEx(&localTagID, &localIsGroup, mgrGroup);
            // When a field comes back, isGroup stays false and group stays null.
            if (mgrHsCommTagItem != null)
            {
                tagID = localTagID;
                return new HsCommTagItem(mgrHsCommTagItem);
            }

            // With no item and no group flag, the method returns null with tagID 0, isGroup false
            // and group null.
            if (localIsGroup)
            {
                tagID = localTagID;
                isGroup = true;
                group = new Group(mgrGroup, this._ownerHsCommMessage);
            }
            // For a group the return value is null as well, so callers have to check isGroup to
            // tell a group from no entry.
            return null;
        }



        /// <summary>
        /// 向消息中加入一个组
        /// </summary>
        /// <param name="groupTag"></param>
        /// <returns></returns>
        public IGroup SetGroup(int groupTag)
        {
            CH5IGroup mgrGroup = _mgrRecord.SetGroup(groupTag);
            if (mgrGroup != null)
            {
                return new Group(mgrGroup, this._ownerHsCommMessage);
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// 清除掉指定域
        /// </summary>
        /// <param name="fieldTag"></param>
        public void RemoveTag(int fieldTag)
        {
             // A non-zero status throws with the owner message's error text and IDs.
             int nRtn = _mgrRecord.RemoveTag(fieldTag);
            if (nRtn != 0)
            {
                throw new H5MessageException(nRtn, _ownerHsCommMessage.GetLastErrInfo(), _ownerHsCommMessage.BizID, _ownerHsCommMessage.FunctionID);
            }

        }

        /// <summary>
        /// 清除掉指定的组
        /// </summary>
        /// <param name="groupTag"></param>
        public void RemoveGroup(int groupTag)
        {
             int nRtn = _mgrRecord.RemoveGroup(groupTag);
            if (nRtn != 0)
            {
                throw new H5MessageException(nRtn, _ownerHsCommMessage.GetLastErrInfo(), _ownerHsCommMessage.BizID, _ownerHsCommMessage.FunctionID);
            }
        }

       
        /// <summary>
        /// 根据TagID确定这个Tag是否是Double类型
        /// </summary>
        /// <param name="fieldTag"></param>
        /// <returns></returns>
        public bool IsDouble(int fieldTag)
        {
            return _mgrRecord.IsDouble(fieldTag);
        }

        /// <summary>
        /// 判断Record中的TagID是否存在
        /// </summary>
        /// <returns></returns>
        public bool IsExist(int fieldTag)
        {
            return _mgrRecord.IsExist(fieldTag);
        }

        public bool IsExistPure(int fieldTag)
        {
            return _mgrRecord.IsExistPure(fieldTag);
        }

        public bool IsExistSequence(int groupTag)
        {
            return _mgrRecord.IsExistSequence(groupTag);
        }



        

        /// <summary>
        /// 从一个记录集对象中复制数据，并附加到当前记录集对象中
        /// </summary>
        /// <param name="record"></param>
        public void CopyFrom(IRecord record)
        {
            // The argument must be a Record of this library; for any other IRecord the as-cast
            // gives null and reading MgrRecord throws NullReferenceException.
            int nRtn = _mgrRecord.CopyFrom((record as Record).MgrRecord);
            if (nRtn != 0)
            {
                throw new H5MessageException(nRtn, _ownerHsCommMessage.GetLastErrInfo(), _ownerHsCommMessage.BizID, _ownerHsCommMessage.FunctionID);
            }
        }
    }
}
