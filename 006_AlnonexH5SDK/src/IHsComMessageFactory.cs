/*
 * Contract of HsComMessageFactory: it creates request messages and looks up field and function
 * names, IDs, types and notes by module ID.
 */
using h5sdkCSharp;

namespace Alnonex.H5.SDK
{
    public interface IHsComMessageFactory
    {
        /// <summary>
        /// 获取ESB请求消息对象
        /// </summary>
        /// <returns></returns>
        IHsCommMessage GetESBMsg();

        /// <summary>
        /// 根据模块ID和域ID获取域名称
        /// </summary>
        /// <param name="fieldID"></param>
        /// <param name="bizModulID"></param>
        /// <returns></returns>
        string GetFieldNameByID(int fieldID, int bizModulID);
        int GetFieldIDByName(string fieldName, int bizModulID);
        /// <summary>
        /// Takes the module ID before the tag ID, the reverse of GetFieldNameByID's order.
        /// </summary>
        int GetFieldType(int bizModulID, int tagID);
        int GetElementType(int bizModulID, int tagID, int index);
        string GetFuncNameByID(int funcId, int packetType, int bizModulID);
        string GetFuncNote(int funcId, int packetType, int bizModulID);
    }
}
