/*
 * Builds a pass-request message and packs it into a zip file with GarrarixZipPackageSerializer. It
 * then reads that file back and prints the restored contents. The arguments are used by position:
 * 0 is the signature file, 1 is the print form, 2 is the identity document type name, 3 is its
 * number and 4 is the output path. The XML form is built in memory from arguments 2 and 3, not
 * read from disk.
 */
using Demands.Domain.Garrarix.PassRequests.OneTimePassRequests.Model;
using Microsoft.Extensions.Logging.Abstractions;
using Solo.Connect.Garrarix;
using Solo.Connect.Garrarix.Contracts;
using Solo.Connect.Garrarix.Xml;
using Solo.Connect.Garrarix.Xml.Model;
using Solo.Connect.Serialization;

var documentXmlSerializer = new DocumentXmlSerializer();
var documentInfo = new XmlDocumentInfo
{
    Document = new XmlPassRequest
    {
        Visitor = new XmlVisitor
        {
            IdentityDocument = new XmlVisitorIdentityDocument
            {
                Type = Enum.Parse<XmlIdentityDocumentType>(args[2]),
                Number = args[3]
            }
        }
    }
};

var message = new PassRequestMessageDTO
{
    SignatureFile = File.ReadAllBytes(args[0]),
    XmlFormFile = documentXmlSerializer.Serialize(documentInfo).ToArray(),
    PrintFormFile = File.ReadAllBytes(args[1])
};

var serializer = new GarrarixZipPackageSerializer(
    new JsonPackageSerializer(),
    NullLogger<GarrarixZipPackageSerializer>.Instance);

// The using blocks close the output file before it is reopened for reading below, so all zip bytes
// are written first.
using (var zip = serializer.Serialize(new Package { Id = Guid.NewGuid(), Message = message }))
using (var file = File.Create(args[4]))
{
    zip.CopyTo(file);
}

using var stream = File.OpenRead(args[4]);
var package = await serializer.DeserializeAsync(stream, CancellationToken.None);
var restored = (PassRequestMessageDTO)package.Message;
// The XML form only comes back as bytes inside the message, so it is parsed again to reach the
// visitor's identity document.
var passRequest = (XmlPassRequest)documentXmlSerializer.Deserialize(new MemoryStream(restored.XmlFormFile))!.Document!;

Console.WriteLine($"SignatureFile: {restored.SignatureFile.Length} bytes");
Console.WriteLine($"XmlFormFile: {restored.XmlFormFile.Length} bytes");
Console.WriteLine($"PrintFormFile: {restored.PrintFormFile.Length} bytes");
// The identity document is printed through its ToString, which formats it by type.
Console.WriteLine($"Identity document: {passRequest.Visitor!.IdentityDocument}");
