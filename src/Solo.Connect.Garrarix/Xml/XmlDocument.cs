/*
 * Models the document envelope: an info wrapper with id, creation time and attachments holding an
 * abstract document, whose only concrete type here is a pass request.
 */
using System.Xml.Serialization;
using Demands.Domain.Garrarix.PassRequests.OneTimePassRequests.Model;

namespace Solo.Connect.Garrarix.Xml.Model;

/// <summary>
/// Document is declared with the abstract type, so the serializer must know XmlPassRequest in
/// advance to write and read it, marked with an xsi:type attribute.
/// </summary>
[XmlInclude(typeof(XmlPassRequest))]
public abstract class XmlDocument
{
    public Guid Id { get; set; }
    public string? Number { get; set; }
    public XmlEmployee? Author { get; set; }
    public XmlEmployee? Approver { get; set; }
    public DateTime CreateDate { get; set; }
}

public class XmlDocumentInfo
{
    public Guid Id { get; set; }
    public XmlDocument? Document { get; set; }
    public DateTime CreateTime { get; set; }
    public XmlAttachment[] Attachments { get; set; } = Array.Empty<XmlAttachment>();

    /// <summary>
    /// Every new instance gets a fresh Guid and the local current time. When deserializing, these
    /// defaults stay unless the XML supplies its own values.
    /// </summary>
    public XmlDocumentInfo()
    {
        Id = Guid.NewGuid();
        CreateTime = DateTime.Now;
    }
}

public class XmlPassRequest : XmlDocument
{
    public DateTime VisitDate { get; set; }
    public XmlVisitor? Visitor { get; set; }
    public string[]? VisitEscorts { get; set; }
    public string? Reason { get; set; }
    public string? From { get; set; }
    public string? Destination { get; set; }
}
