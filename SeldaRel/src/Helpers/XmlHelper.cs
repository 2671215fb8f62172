/*
 * Feeds XML to caller callbacks and drains streams into byte arrays. ReadFromXml walks a reader
 * from its current element. Elements at that starting depth go to the attribute callback, and each
 * deeper element goes, as its own subtree, to the element callback.
 */
using System.IO;
using System.Xml;

namespace SeldaRel.Helpers
{
    public static class XmlHelper
    {
        public static XmlReader CreateXmlReader(Stream stream)
        {
            return XmlReader.Create(stream);
        }

        public static void ReadFromXml(XmlReader response, ReadElementDelegate readElementDelegate, ReadAttributeDelegate readAttributeDelegate = null)
        {
            // The depth is taken here, so the reader must already sit on the wanted element. Any
            // later element at this same depth also reaches the attribute callback.
            int rootDepth = response.Depth;

            do
            {
                if (response.NodeType == XmlNodeType.Element)
                {
                    if (rootDepth == response.Depth)
                    {
                        if (null != readAttributeDelegate)
                        {
                            readAttributeDelegate(response);
                        }
                    }
                    else  // child?
                    {
                        // A fresh subtree reader starts before its first node, which is why Read
                        // is called below. Disposing it moves the outer reader to the child's end,
                        // so grandchildren never reach this loop.
                        using (var xml = response.ReadSubtree())
                        {
                            if (null != readElementDelegate)
                            {
                                if (xml.NodeType == XmlNodeType.None)
                                {
                                    xml.Read();
                                }
                                readElementDelegate(xml);
                            }
                            xml.Skip();
                        }
                    }

                }
            }
            while (response.Read());
        }

        public static byte[] GetBytes(Stream input)
        {
            // Copy stream contents into byte array

            var ms = new MemoryStream();

            byte[] buffer = new byte[4096];

            // Reads 4096-byte chunks from the current position until Read returns 0, so a stream
            // that cannot seek still works. For example, 10000 bytes arrive as 4096, 4096 and
            // 1808.
            while (true)
            {
                int read = input.Read(buffer, 0, buffer.Length);
                if (read <= 0)
                    break;
                ms.Write(buffer, 0, read);
            }

            byte[] data = ms.ToArray();

            return data;
        }
    }

}
