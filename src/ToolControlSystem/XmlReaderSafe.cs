using System.IO;
using System.Xml;

namespace ToolControlSystem
{
    public static class XmlReaderSafe
    {
        /// <summary>
        /// An XML reader that refuses DTDs and resolves no external resources.
        /// </summary>
        public static XmlReader GetReader(Stream stream)
        {
            return XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
        }
    }
}
