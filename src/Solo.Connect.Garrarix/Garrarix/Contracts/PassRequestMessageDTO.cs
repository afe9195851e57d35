/*
 * XML contracts for a pass request message: three binary files carried as byte arrays, plus
 * author, approver, visitor and escort records whose properties map to snake_case element names.
 */
using System.Xml.Serialization;

namespace Solo.Connect.Garrarix.Contracts;

/// <summary>
/// The three byte arrays have no XmlElement names, so the serializer uses the property names.
/// ZipPackageSerializer moves them into separate archive entries and then puts them back.
/// </summary>
[XmlRoot("application")]
public class PassRequestMessageDTO : IMessage
{
    public byte[] PrintFormFile { get; set; }

    public byte[] XmlFormFile { get; set; }

    public byte[] SignatureFile { get; set; }
}

public class AuthorDTO
{
    [XmlElement("name")]
    public string Name { get; set; }

    [XmlElement("job_title")]
    public string JobTitle { get; set; }

    /// <summary>
    /// Despite the property name, this value is written and read as the "submission_date" element.
    /// </summary>
    [XmlElement("submission_date")]
    public DateTime RequestTime { get; set; }
}

public class ApproverDTO
{
    [XmlElement("name")]
    public string Name { get; set; }

    [XmlElement("job_title")]
    public string JobTitle { get; set; }

    [XmlElement("approval_date")]
    public DateTime ApprovalTime { get; set; }
}

public class VisitorDTO
{
    /// <summary>
    /// This is the only nullable member of the visitor; the name parts default to empty strings.
    /// </summary>
    [XmlElement("passport")]
    public string? Passport { get; set; }

    [XmlElement("first_name")]
    public string FirstName { get; set; } = string.Empty;

    [XmlElement("last_name")]
    public string LastName { get; set; } = string.Empty;

    [XmlElement("middle_name")]
    public string MiddleName { get; set; } = string.Empty;
}

public class VisitEscortDTO
{
    [XmlElement("name")]
    public string Name { get; set; }
}
