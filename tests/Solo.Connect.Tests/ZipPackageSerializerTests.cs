/*
 * Checks the zip package layout: package.json comes first, followed by one attachments/ entry per
 * file property, with an extension chosen per property. It also checks that package.json omits the
 * file bytes, that the caller's message is left untouched, and that deserializing restores
 * everything. Each test runs against both zip serializers through shared theory data, so both must
 * produce the same layout.
 */
using System.IO.Compression;
using Microsoft.Extensions.Logging.Abstractions;
using Solo.Connect.Garrarix;
using Solo.Connect.Garrarix.Contracts;
using Solo.Connect.Serialization;

namespace Solo.Connect.Tests;

public class ZipPackageSerializerTests
{
    /// <summary>
    /// Both implementations are fed to every theory, so either one breaking the layout fails the
    /// tests.
    /// </summary>
    public static TheoryData<IPackageSerializer> Serializers => new()
    {
        new ZipPackageSerializer(new JsonPackageSerializer(), NullLogger<ZipPackageSerializer>.Instance),
        new GarrarixZipPackageSerializer(new JsonPackageSerializer(), NullLogger<GarrarixZipPackageSerializer>.Instance)
    };

    [Theory]
    [MemberData(nameof(Serializers))]
    public async Task PacksPassRequestFilesAsAttachmentsAndRestoresThem(IPackageSerializer serializer)
    {
        var message = new PassRequestMessageDTO
        {
            SignatureFile = [1, 2],
            XmlFormFile = [3, 4, 5],
            PrintFormFile = [6]
        };
        var package = new Package { Id = Guid.NewGuid(), Message = message };

        using var zip = serializer.Serialize(package);

        // leaveOpen is true so the zip stream survives disposal of the archive and can be rewound
        // and deserialized below.
        using (var archive = new ZipArchive(zip, ZipArchiveMode.Read, true))
        {
            // Entry order and names are asserted exactly: package.json first, then signature
            // (.sig), XML form (.xml) and print form (.pdf).
            Assert.Equal(
                new[] { "package.json", "attachments/SignatureFile.sig", "attachments/XmlFormFile.xml", "attachments/PrintFormFile.pdf" },
                archive.Entries.Select(x => x.FullName));
            Assert.Equal(new byte[] { 1, 2 }, Read(archive, "attachments/SignatureFile.sig"));
            Assert.Equal(new byte[] { 3, 4, 5 }, Read(archive, "attachments/XmlFormFile.xml"));
            Assert.Equal(new byte[] { 6 }, Read(archive, "attachments/PrintFormFile.pdf"));
            // package.json must stay readable by the plain JSON serializer, with the file bytes
            // removed from the message.
            var packageInfo = await new JsonPackageSerializer().DeserializeAsync(
                archive.GetEntry("package.json")!.Open(), CancellationToken.None);
            Assert.Null(((PassRequestMessageDTO)packageInfo.Message).SignatureFile);
        }
        // Serializing must not clear the arrays on the caller's message, even though they are left
        // out of package.json.
        Assert.Equal(new byte[] { 1, 2 }, message.SignatureFile);
        Assert.Equal(new byte[] { 3, 4, 5 }, message.XmlFormFile);
        Assert.Equal(new byte[] { 6 }, message.PrintFormFile);

        // Reading the archive moved the stream position, so it is rewound before deserializing.
        zip.Seek(0, SeekOrigin.Begin);
        var restored = await serializer.DeserializeAsync(zip, CancellationToken.None);

        Assert.Equal(package.Id, restored.Id);
        var restoredMessage = Assert.IsType<PassRequestMessageDTO>(restored.Message);
        Assert.Equal(new byte[] { 1, 2 }, restoredMessage.SignatureFile);
        Assert.Equal(new byte[] { 3, 4, 5 }, restoredMessage.XmlFormFile);
        Assert.Equal(new byte[] { 6 }, restoredMessage.PrintFormFile);
    }

    [Theory]
    [MemberData(nameof(Serializers))]
    public async Task PacksMessageWithoutFilesInPackageJsonAlone(IPackageSerializer serializer)
    {
        var package = new Package
        {
            Id = Guid.NewGuid(),
            Message = new PassRequestStatusMessageDTO { RequestId = "42", Status = PassRequestStatus.Refused }
        };

        using var zip = serializer.Serialize(package);

        using (var archive = new ZipArchive(zip, ZipArchiveMode.Read, true))
        {
            Assert.Equal("package.json", Assert.Single(archive.Entries).FullName);
        }
        zip.Seek(0, SeekOrigin.Begin);
        var restored = await serializer.DeserializeAsync(zip, CancellationToken.None);

        var message = Assert.IsType<PassRequestStatusMessageDTO>(restored.Message);
        Assert.Equal("42", message.RequestId);
        Assert.Equal(PassRequestStatus.Refused, message.Status);
    }

    /// <summary>
    /// Copies one entry's bytes into memory. It throws on a missing entry because of the
    /// null-forgiving operator.
    /// </summary>
    private static byte[] Read(ZipArchive archive, string entryName)
    {
        using var ms = new MemoryStream();
        archive.GetEntry(entryName)!.Open().CopyTo(ms);
        return ms.ToArray();
    }
}
