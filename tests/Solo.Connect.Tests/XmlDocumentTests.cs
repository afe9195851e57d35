/*
 * Checks that DocumentXmlSerializer round-trips a full pass-request document with attachments.
 * Also checks how an identity document renders as text for each document type.
 */
using Demands.Domain.Garrarix.PassRequests.OneTimePassRequests.Model;
using Solo.Connect.Garrarix.Xml;
using Solo.Connect.Garrarix.Xml.Model;

namespace Solo.Connect.Tests;

public class XmlDocumentTests
{
    [Fact]
    public void WritesAndReadsPassRequestDocument()
    {
        var serializer = new DocumentXmlSerializer();
        // Every property is filled, including Cyrillic text, lists and an attachment, so the round
        // trip covers each field.
        var documentInfo = new XmlDocumentInfo
        {
            Document = new XmlPassRequest
            {
                Id = Guid.NewGuid(),
                VisitDate = new DateTime(2026, 12, 14),
                Visitor = new XmlVisitor
                {
                    LastName = "Иванов",
                    FirstName = "Иван",
                    IdentityDocument = new() { Type = XmlIdentityDocumentType.MilitaryId, Number = "АБ 1234567" }
                },
                VisitEscorts = ["Петров П. П.", "Сидоров С. С."],
                Reason = "Совещание",
                From = "ООО Ромашка",
                Destination = "Корпус 2"
            },
            Attachments = [new XmlAttachment { File = "form.pdf", Size = 10, Annotation = "Печатная форма", Extension = "pdf" }]
        };

        var restored = serializer.Deserialize(serializer.Serialize(documentInfo));

        // The document comes back as its concrete type rather than only the base type.
        Assert.IsType<XmlPassRequest>(restored!.Document);
        // Strict equivalence fails if any property is lost or added in the XML round trip.
        Assert.Equivalent(documentInfo, restored, strict: true);
    }

    [Fact]
    public void ShowsIdentityDocumentTypeAndNumber()
    {
        var passport = new XmlVisitorIdentityDocument { Type = XmlIdentityDocumentType.RussianPassport, Number = "4506123456" };
        var militaryId = new XmlVisitorIdentityDocument { Type = XmlIdentityDocumentType.MilitaryId, Number = "АБ 1234567" };

        // A ten-digit passport number is split into two pairs of series digits, then "№" and the
        // remaining six digits.
        Assert.Equal("Паспорт РФ 45 06 № 123456", passport.ToString());
        // Military ID numbers are shown as given after their label.
        Assert.Equal("Военный билет АБ 1234567", militaryId.ToString());
        // With no Type set, the passport label is used. A three-digit number is left unsplit.
        Assert.Equal("Паспорт РФ 450", new XmlVisitorIdentityDocument { Number = "450" }.ToString());
    }
}
