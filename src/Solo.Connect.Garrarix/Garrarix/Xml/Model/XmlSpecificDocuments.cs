/*
 * Person, employee and visitor records for the document XML; an employee adds a job title, a
 * visitor adds an identity document.
 */
using System.ComponentModel.DataAnnotations;
using Demands.Domain.Garrarix.PassRequests.OneTimePassRequests.Model;

namespace Solo.Connect.Garrarix.Xml.Model;

public class XmlPerson
{
    public string? LastName { get; set; }
    public string? FirstName { get; set; }
    public string? MiddleName { get; set; }
}

public class XmlEmployee : XmlPerson
{
    public string? JobTitle { get; set; }
}

public class XmlVisitor : XmlPerson
{
    /// <summary>
    /// The document starts non-null, with type RussianPassport (the first enum member) and an empty
    /// number.
    /// </summary>
    public XmlVisitorIdentityDocument IdentityDocument { get; set; } = new();
}
