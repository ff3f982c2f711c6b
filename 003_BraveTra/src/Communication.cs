/*
 * Gives the host one DB factory, created with the object and returned through the explicitly
 * implemented ICommunication.DBFactory property.
 */
using Alnonex.Framework.Communication;

namespace BraveTra
{
    /// <summary>
    /// T2客户端通讯函数
    /// </summary>
    public class Communication:ICommunication 
    {
        IDBFactory factory=null;

        public Communication() 
        {
            factory = new DBFactory();

        }

        #region ICommunication 成员

        IDBFactory ICommunication.DBFactory
        {
            get { return factory; }
        }

        #endregion
    }
}
