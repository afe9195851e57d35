/*
 * Sets JSON implementations apart as their own type and adds no members.
 */
namespace Solo.Connect.Serialization;

public interface IJsonPackageSerializer : IPackageSerializer
{
}
