/*
 * Wraps a native business result set so callers can walk its rows with a cursor and read fields by
 * tag. BeginTour resets the cursor, Next moves it and IsEOF reports the end, while GetItem and
 * GetPureTag fetch fields. Each native item that comes back is wrapped in a new HsCommTagItem, and
 * a native null becomes null here. The native integer flags are turned into bool in two ways:
 * IsEmpty, IsEOF and Next need exactly 1, whereas IsExist treats any non-zero value as true.
 */
using h5sdkCSharp;

namespace Alnonex.H5.SDK
{
    class BizResultSet : IBizResultSet
    {
        /// <summary>
        /// Native result set that every member forwards to; the constructor sets it and nothing
        /// here replaces it.
        /// </summary>
        private CH5IBizResultSet _mgrBizResultSet;

        internal BizResultSet(CH5IBizResultSet mgrBizResultSet)
        {
            _mgrBizResultSet = mgrBizResultSet;            
        }

        /// <summary>
        /// 判断业务数据集是否为空
        /// </summary>
        public bool IsEmpty
        {
            get { return _mgrBizResultSet.IsEmpty() == 1; }
        }
        /// <summary>
        /// 游标是否结尾
        /// </summary>
        public bool IsEOF
        {
            get { return _mgrBizResultSet.IsEOF() == 1; }
        }
        /// <summary>
        /// 取得业务数据集行数
        /// </summary>
        public int Lines
        {
            get { return _mgrBizResultSet.GetLines(); }
        }


        /// <summary>
        /// 取得某域
        /// </summary>
        /// <param name="fieldTag">域标识</param>
        /// <returns>域</returns>
        public IHsCommTagItem GetItem(int fieldTag)
        {
            CH5IHsCommTagItem mgrHsCommTagItem = _mgrBizResultSet.GetItem(fieldTag);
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
        /// 移动记录集游标
        /// </summary>
        /// <returns></returns>
        public bool Next()
        {
            // True only when the native Next returns exactly 1; 0 or any other value gives false.
            return _mgrBizResultSet.Next() == 1;
        }

        /// <summary>
        /// 判断业务数据集中是否存在这一个域
        /// </summary>
        /// <param name="fieldTag">域标识</param>
        /// <returns></returns>
        public bool IsExist(int fieldTag)
        {
            // Any non-zero native result counts as present, so a value such as 2 also gives true,
            // unlike the == 1 checks above.
            return (!(_mgrBizResultSet.IsExist(fieldTag) == 0));
        }

        /// <summary>
        /// 记录集游标归位
        /// </summary>
        public void BeginTour()
        {
            _mgrBizResultSet.BeginTour();
        }

        /// <summary>
        /// 使用请求中设置的域范围
        /// </summary>
        /// <param name="tagID"></param>
        /// <returns></returns>
        public unsafe IHsCommTagItem GetPureTag(out ushort tagID)
        {
            tagID = 0;
            // The native call writes the tag ID through a pointer, so it goes to this stack local
            // rather than to the out parameter. tagID gets the value only once an item comes back;
            // otherwise it stays 0.
            ushort localTagID = 0;
            CH5IHsCommTagItem mgrHsCommTagItem = _mgrBizResultSet.GetPureTag(&localTagID);
            if (mgrHsCommTagItem != null)
            {
                tagID = localTagID;
                return new HsCommTagItem(mgrHsCommTagItem);
            }
            else
            {
                return null;
            }
        }
    }
}
