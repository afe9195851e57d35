/*
 * Moves the three file bodies of a PassRequestMessageDTO out of the message into named FileDTO
 * entries for the base ZipPackageSerializer, and sets them back on restore. Extraction nulls those
 * properties on the passed message object itself.
 */
using Microsoft.Extensions.Logging;
using Solo.Connect.Serialization;
using Solo.Connect.Garrarix.Contracts;

namespace Solo.Connect.Garrarix;

public class GarrarixZipPackageSerializer(IJsonPackageSerializer jsonPackageSerializer, ILogger<GarrarixZipPackageSerializer> logger) : ZipPackageSerializer(jsonPackageSerializer, logger)
{
    protected override void RestoreAttachments(object message, IReadOnlyCollection<FileDTO> files)
    {
        if (message is PassRequestMessageDTO data)
            RestoreAttachments(data, files);
    }

    /// <summary>
    /// Any other message type yields an empty list, and restore leaves it untouched.
    /// </summary>
    protected override List<FileDTO> ExtractAttachments(object message) => message switch
    {
        PassRequestMessageDTO data => ExtractAttachments(data),
        _ => []
    };

    private List<FileDTO> ExtractAttachments(PassRequestMessageDTO message)
    {
        List<FileDTO> files =
        [
            new()
            {
                FileName = "SignatureFile.sig",
                FileBody = message.SignatureFile
            }
        ];

        // Each property is cleared right after its body is copied into the list.
        message.SignatureFile = null;

        files.Add(new FileDTO
        {
            FileName = "XmlFormFile.xml",
            FileBody = message.XmlFormFile
        });

        message.XmlFormFile = null;

        files.Add(new FileDTO
        {
            FileName = "PrintFormFile.pdf",
            FileBody = message.PrintFormFile
        });

        message.PrintFormFile = null;

        return files;
    }
    
    private void RestoreAttachments(PassRequestMessageDTO message, IReadOnlyCollection<FileDTO> files)
    {
        // Keys drop the extension, so "SignatureFile.sig" becomes "SignatureFile"; two files with
        // the same stem make ToDictionary throw.
        var attachments = files
            .ToDictionary(x => Path.GetFileNameWithoutExtension(x.FileName), x => x.FileBody);

        logger.LogDebug("Attachment keys: {AttachmentsKeys}", string.Join(", ", attachments.Keys));
        
        // A missing key throws KeyNotFoundException rather than leaving the property null.
        message.SignatureFile = attachments["SignatureFile"];
        message.XmlFormFile = attachments["XmlFormFile"];
        message.PrintFormFile = attachments["PrintFormFile"];
    }
}
