/*
 * Packs a Package into a zip and unpacks it again. For a pass request message, the three file byte
 * arrays are moved out of the message into "attachments" entries, the rest is written as JSON in
 * "package.json", and the arrays are then put back. Reading reverses this: it parses package.json,
 * reads every attachments entry and assigns the files back to the message by name.
 */
using System.IO.Compression;
using Microsoft.Extensions.Logging;
using Solo.Connect.Serialization;
using Solo.Connect.Garrarix.Contracts;
using Solo.Connect.Garrarix.Extensions;

namespace Solo.Connect.Garrarix;

public class ZipPackageSerializer : IPackageSerializer
{
    private readonly IJsonPackageSerializer _jsonPackageSerializer;
    private readonly ILogger _logger;

    public string FileExtension => ".zip";

    public Stream Serialize(Package package)
    {
        // When MakeArchive returns, its archive is disposed, which writes the zip central
        // directory into the stream. The stream is then rewound for the caller.
        var archiveStream = MakeArchive(package);
        archiveStream.Seek(0, SeekOrigin.Begin);
        return archiveStream;
    }

    public async Task<Package> DeserializeAsync(Stream stream, CancellationToken ct) =>
        await ParseArchive(stream, ct);

    private MemoryStream MakeArchive(Package package)
    {
        var ms = new MemoryStream();
        // leaveOpen is true so that disposing the archive does not close the memory stream that is
        // returned.
        using var archive = new ZipArchive(ms, ZipArchiveMode.Create, true);

        // Extraction sets the message's file properties to null, so the JSON written next does not
        // hold the file bytes.
        var attachments = ExtractAttachments(package.Message);

        var packageInfo = _jsonPackageSerializer.Serialize(package).ReadFully();
        AddEntry("package.json", packageInfo, archive);

        foreach (var file in attachments)
        {
            AddEntry(file.FileName, file.FileBody, archive, "attachments");
        }

        // Puts the byte arrays back so the caller's message is unchanged after serializing.
        RestoreAttachments(package.Message, attachments);
        return ms;
    }

    private async Task<Package> ParseArchive(Stream archiveStream, CancellationToken ct)
    {
        // Without leaveOpen, disposing the archive also disposes the incoming stream.
        using var archive = new ZipArchive(archiveStream, ZipArchiveMode.Read);

        // Single throws if no entry, or more than one entry, is named "package.json", in any
        // folder.
        var packageStream = archive.Entries.Single(x => x.Name == "package.json").Open();
        var package = await _jsonPackageSerializer.DeserializeAsync(packageStream, ct);

        _logger.LogDebug("Parsing archive with id {PackageId}", package.Id);

        // Entries are chosen by a full-path prefix, and only their short names are kept. So
        // "attachments/SignatureFile.sig" becomes "SignatureFile.sig".
        var attachmentEntries =
            archive.Entries.Where(x => x.FullName.StartsWith("attachments")).ToList();

        _logger.LogDebug(
            "Found {AttachmentCount} attachments entries",
            attachmentEntries.Count);

        var attachments = new List<FileDTO>();
        foreach (var attachmentEntry in attachmentEntries)
        {
            var file = await attachmentEntry.Open().ReadFullyAsync(ct);
            attachments.Add(new FileDTO { FileName = attachmentEntry.Name, FileBody = file });
            _logger.LogDebug("Parsed {AttachmentName} attachment", attachmentEntry.FullName);
        }

        // For a pass request, all three named files must be present among the parsed attachments,
        // or the restore throws.
        RestoreAttachments(package.Message, attachments);

        return package;
    }

    /// <summary>
    /// Overridable dispatch: a pass request gives its three files, and any other message type gives
    /// an empty list, so only package.json is written.
    /// </summary>
    protected virtual List<FileDTO> ExtractAttachments(object message) => message switch
    {
        PassRequestMessageDTO passRequestMessageDTO => ExtractAttachments(passRequestMessageDTO),
        _ => new List<FileDTO>()
    };

    /// <summary>
    /// Any message type other than a pass request is left untouched.
    /// </summary>
    protected virtual void RestoreAttachments(object message, IReadOnlyCollection<FileDTO> files)
    {
        switch (message)
        {
            case PassRequestMessageDTO passRequestMessageDTO:
                RestoreAttachments(passRequestMessageDTO, files);
                break;
        }
    }

    /// <summary>
    /// Files are taken in the order signature, XML form, print form, and each property is cleared
    /// once its file is captured.
    /// </summary>
    private List<FileDTO> ExtractAttachments(PassRequestMessageDTO message)
    {
        List<FileDTO> result = new()
        {
            new FileDTO
            {
                FileName = "SignatureFile.sig",
                FileBody = message.SignatureFile
            }
        };
        message.SignatureFile = null;
        result.Add(
            new FileDTO
            {
                FileName = "XmlFormFile.xml",
                FileBody = message.XmlFormFile
            });
        message.XmlFormFile = null;
        result.Add(
            new FileDTO
            {
                FileName = "PrintFormFile.pdf",
                FileBody = message.PrintFormFile
            });
        message.PrintFormFile = null;
        return result;
    }

    private void RestoreAttachments(
        PassRequestMessageDTO message,
        IReadOnlyCollection<FileDTO> files)
    {
        // Keys are file names without their extension, so "XmlFormFile.xml" becomes "XmlFormFile".
        // Two files with the same base name make ToDictionary throw.
        var result = files.ToDictionary(
            x => Path.GetFileNameWithoutExtension(x.FileName),
            x => x.FileBody);

        _logger.LogDebug(
            "Attachment keys: {AttachmentsKeys}",
            string.Join(", ", result.Keys));

        // The indexer throws KeyNotFoundException if any of the three files is missing from the
        // archive.
        message.SignatureFile = result["SignatureFile"];
        message.XmlFormFile = result["XmlFormFile"];
        message.PrintFormFile = result["PrintFormFile"];
    }

    private static void AddEntry(string fileName, byte[] fileBody, ZipArchive archive, string? folderPath = null)
    {
        // Without a folder the entry sits at the archive root, which is how package.json is
        // written.
        string entryPath = folderPath is null ? fileName : Path.Combine(folderPath, fileName);
        var entry = archive.CreateEntry(entryPath, CompressionLevel.Fastest);
        using var stream = entry.Open();

        // A null array converts to an empty span here, so a message file that was null is written
        // as an empty entry and read back as an empty array.
        stream.Write(fileBody);
    }

    public ZipPackageSerializer(
        IJsonPackageSerializer jsonPackageSerializer,
        ILogger<ZipPackageSerializer> logger)
    {
        _jsonPackageSerializer = jsonPackageSerializer;
        _logger = logger;
    }

    /// <summary>
    /// Holds one archive entry's short name and its bytes, moving them between the message and the
    /// zip.
    /// </summary>
    protected class FileDTO
    {
        public string FileName { get; init; } = null!;
        public byte[] FileBody { get; init; } = null!;
    }
}
