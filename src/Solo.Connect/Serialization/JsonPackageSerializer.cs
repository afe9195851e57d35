/*
 * Writes a Package as UTF-8 JSON into a new MemoryStream at position zero, which can be read at
 * once. It reads a Package back asynchronously from any stream.
 */
using System.Text.Json;

namespace Solo.Connect.Serialization;

public class JsonPackageSerializer : IJsonPackageSerializer
{
    public string FileExtension => ".json";

    public Stream Serialize(Package package) =>
        new MemoryStream(JsonSerializer.SerializeToUtf8Bytes(package));

    public async Task<Package> DeserializeAsync(Stream stream, CancellationToken ct) =>
        (await JsonSerializer.DeserializeAsync<Package>(stream, cancellationToken: ct))!;
}
