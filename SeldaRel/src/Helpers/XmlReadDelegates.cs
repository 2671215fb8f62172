using System.Xml;

namespace SeldaRel.Helpers
{
    /// <summary>
    /// Delegate used to read into an Xml element 
    /// </summary>
    /// <param name="response"></param>
    public delegate void ReadElementDelegate(XmlReader response);
    /// <summary>
    /// Delegate used to read into an Xml attribute
    /// </summary>
    /// <param name="response"></param>
    public delegate void ReadAttributeDelegate(XmlReader response);
}
