/*
 * XML contract for a status update on a pass request, giving the request id, a status code with
 * its readable text, and an optional comment, actor and time.
 */
using System.Xml.Serialization;

namespace Solo.Connect.Garrarix.Contracts;

public class PassRequestStatusMessageDTO : IMessage
{
    [XmlElement("id")]
    public string RequestId { get; set; } = null!;

    /// <summary>
    /// The enum has no XmlEnum attributes, so its member names such as "Refused" are the element
    /// text, and renaming a member changes the format.
    /// </summary>
    [XmlElement("delivery_status")]
    public PassRequestStatus Status { get; set; }

    /// <summary>
    /// This is the readable status text, carried separately from the enum code in
    /// "delivery_status".
    /// </summary>
    [XmlElement("status")]
    public string StatusDisplayName { get; set; } = null!;

    [XmlElement("comment")]
    public string? Comment { get; set; }

    [XmlElement("user")]
    public string? Actor { get; set; }

    [XmlElement("date")]
    public DateTime? Time { get; set; }
}

public enum PassRequestStatus
{
    Approving,
    Implementing,
    Refused,
    Completed
}
