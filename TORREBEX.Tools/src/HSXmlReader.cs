using System.Xml;

namespace TORREBEX.Tools
{
    /// <summary>
    /// Reads node lists by XPath from the document it is given.
    /// </summary>
    public class HSXmlReader
    {
        public XmlDocument Document { get; set; }

        public XmlNodeList GetXmlNodeList(string xpath)
        {
            return Document.SelectNodes(xpath);
        }
    }
}
