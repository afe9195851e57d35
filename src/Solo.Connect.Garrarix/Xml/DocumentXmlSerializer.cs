/*
 * Converts an XmlDocumentInfo to and from XML using a single XmlSerializer shared by all
 * instances.
 */
using System.Xml.Serialization;
using Solo.Connect.Garrarix.Xml.Model;

namespace Solo.Connect.Garrarix.Xml;

public sealed class DocumentXmlSerializer
{
    /// <summary>
    /// Building an XmlSerializer is costly, so one static instance is created and reused for every
    /// call.
    /// </summary>
    private static readonly XmlSerializer XmlSerializer = new(typeof(XmlDocumentInfo));

    public MemoryStream Serialize(XmlDocumentInfo documentInfo)
    {
        var ms = new MemoryStream();
        var writer = new StreamWriter(ms);

        XmlSerializer.Serialize(writer, documentInfo);

        // The stream is rewound so the caller reads the XML from its start. The caller owns and
        // must dispose the returned stream.
        ms.Seek(0, SeekOrigin.Begin);

        return ms;
    }

    public XmlDocumentInfo? Deserialize(Stream stream) =>
        (XmlDocumentInfo?)XmlSerializer.Deserialize(stream);
}
