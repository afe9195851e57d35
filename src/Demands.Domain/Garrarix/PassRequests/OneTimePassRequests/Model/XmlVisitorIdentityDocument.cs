/*
 * Holds a visitor's identity document and turns it into a display line: the document type's
 * Display name followed by the number, with Russian passport numbers split into series and number
 * parts.
 */
using System.ComponentModel.DataAnnotations;
using Solo.Connect.Garrarix.Extensions;

namespace Demands.Domain.Garrarix.PassRequests.OneTimePassRequests.Model;

public class XmlVisitorIdentityDocument
{
    public XmlIdentityDocumentType Type { get; set; }
    public string Number { get; set; } = string.Empty;

    public override string ToString()
    {
        // A Russian passport number of at least four characters is split as two characters, two
        // characters, "№" and the rest, so "1234567890" becomes "12 34 № 567890". Shorter numbers
        // and every other type are shown as stored.
        string formattedNumber = Type == XmlIdentityDocumentType.RussianPassport && Number.Length >= 4
            ? $"{Number[..2]} {Number.Substring(2, 2)} № {Number[4..]}"
            : Number;

        // If the enum value has no Display attribute, GetDisplayName returns null and the string
        // starts with a space.
        return $"{Type.GetDisplayName()} {formattedNumber}";
    }
}

public enum XmlIdentityDocumentType
{
    [Display(Name = "Паспорт РФ")]
    RussianPassport,

    [Display(Name = "Другой документ")]
    Other,

    [Display(Name = "Военный билет")]
    MilitaryId,

    [Display(Name = "Удостоверение действующего военнослужащего")]
    MilitaryCertificate,

    [Display(Name = "Пропуск ПАО Вектор")]
    PassRALVITRO,
}
