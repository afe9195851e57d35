/*
 * Contract for turning a Package into a stream and back, with a format extension.
 */
namespace Solo.Connect.Serialization;

public interface IPackageSerializer
{
    string FileExtension { get; }

    Stream Serialize(Package package);

    Task<Package> DeserializeAsync(Stream stream, CancellationToken ct);
}
