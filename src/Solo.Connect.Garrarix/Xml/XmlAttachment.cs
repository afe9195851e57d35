/*
 * File metadata for one document attachment: its name, size, annotation and extension.
 */
namespace Solo.Connect.Garrarix.Xml.Model;

public class XmlAttachment
{
    public string File { get; set; } = null!;
    public uint Size { get; set; }
    public string Annotation { get; set; } = null!;
    public string Extension { get; set; } = null!;
}
