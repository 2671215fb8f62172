using SeldaRel.Helpers;
using System.IO;
using System.Xml;

namespace SeldaRel.Services
{
    /// <summary>
    /// Class used for getting ServiceResponses from xml, this class is a base class
    /// </summary>
    public abstract class XmlResponseData : ServiceResponse
    {
        /// <summary>
        /// Method for traversing to the next element in xml
        /// </summary>
        /// <param name="response">The xml data to traverse</param>
        protected abstract void ReadElement(XmlReader response);

        /// <summary>
        /// Method for reading xml data
        /// </summary>
        /// <param name="response"></param>
        public virtual void ReadFromXml(XmlReader response)
        {
            // ReadElement and ReadAttribute are passed as callbacks, so subclasses control parsing
            // while XmlHelper walks the document.
            XmlHelper.ReadFromXml(response, ReadElement, ReadAttribute);
        }

        /// <summary>
        /// Method for reading xml attributes
        /// </summary>
        /// <param name="response">Xml to read attributes from</param>
        protected virtual void ReadAttribute(XmlReader response)
        {
        }

        /// <summary>
        /// Overridden method for reading from a stream, used mostly for serializing from a request
        /// </summary>
        /// <param name="stream">The stream to read the response data from</param>
        public override void ReadFromStream(Stream stream)
        {
            // The whole stream is parsed through ReadFromXml, so subclasses that override
            // ReadFromXml also change how streams are read.
            var xml = XmlHelper.CreateXmlReader(stream);
            ReadFromXml(xml);
        }
    }
}
