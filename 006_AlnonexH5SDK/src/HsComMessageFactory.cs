/*
 * Wraps a native message factory: GetESBMsg hands out new request messages wrapped in
 * HsCommMessage, or null when the native side returns none, and the other members pass field and
 * function lookups keyed by module ID straight through to the native factory.
 */
using h5sdkCSharp;

namespace Alnonex.H5.SDK
{
    /// <summary>
    /// HsComMessageFactory的实现类
    /// </summary>
    class HsComMessageFactory : IHsComMessageFactory
    {
		/// <summary>
		/// Native factory every call forwards to; set once by the constructor.
		/// </summary>
		private CH5IHsComMessageFactory _mgrComMessageFactory;

        internal HsComMessageFactory(CH5IHsComMessageFactory mgrComMessageFactory)
        {
            _mgrComMessageFactory = mgrComMessageFactory;
        }

        /// <summary>
        /// 创建ESB请求消息对象
        /// </summary>
        /// <returns></returns>
        public IHsCommMessage GetESBMsg()
        {
            CH5IHsCommMessage mgrHsCommMessage = this._mgrComMessageFactory.GetESBMsg();
            if (mgrHsCommMessage != null)
            {
                return new HsCommMessage(mgrHsCommMessage);
            }
            else
            {
                return null;
            }
        }

        public string GetFieldNameByID(int fieldID, int bizModulID)
        {
            return _mgrComMessageFactory.GetFieldNameByID(fieldID,bizModulID);
        }

        public int GetFieldIDByName(string fieldName, int bizModulID)
        {
            return _mgrComMessageFactory.GetFieldIDByName(fieldName, bizModulID);
        }

        /// <summary>
        /// Takes the module ID first and the tag ID second, the reverse of GetFieldNameByID, which
        /// takes the field ID first.
        /// </summary>
        public int GetFieldType(int bizModulID, int tagID)
        {
            return _mgrComMessageFactory.GetFieldType(bizModulID,tagID);
        }

        public int GetElementType(int bizModulID, int tagID, int index)
        {
            return _mgrComMessageFactory.GetElementType(bizModulID,tagID,index);
        }

        /// <summary>
        /// Function name and note lookups both need the function ID, packet type and module ID
        /// together.
        /// </summary>
        public string GetFuncNameByID(int funcId, int packetType, int bizModulID)
        {
            return _mgrComMessageFactory.GetFuncNameByID(funcId,packetType,bizModulID);
        }

        public string GetFuncNote(int funcId, int packetType, int bizModulID)
        {
            return _mgrComMessageFactory.GetFuncNote(funcId,packetType,bizModulID);
        }
    }
}
