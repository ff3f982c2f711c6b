using System.IO;
using System.Xml;

namespace TORREBEX.Tools
{
    /// <summary>
    /// Loads the client's config files. The files ship as plain XML and are loaded as they are.
    /// </summary>
    public class DESCryptoService
    {
        /// <summary>
        /// Loads the XML file at path (written with '\' or '/', relative to the working
        /// directory). A missing or unreadable file gives null.
        /// </summary>
        public static XmlDocument GetDocument(string path)
        {
            string file = path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
            if (!File.Exists(file))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(file);
            }
            catch (XmlException)
            {
                return null;
            }
            return doc;
        }
    }
}
