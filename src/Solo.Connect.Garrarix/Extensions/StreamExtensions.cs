/*
 * Reads a stream from its current position to the end into a new byte array, synchronously or
 * asynchronously.
 */
namespace Solo.Connect.Garrarix.Extensions;

internal static class StreamExtensions
{
    internal static byte[] ReadFully(this Stream input)
    {
        // Only the temporary buffer is disposed; the input stream stays open and belongs to the
        // caller.
        using var ms = new MemoryStream();
        input.CopyTo(ms);
        return ms.ToArray();
    }

    internal static async Task<byte[]> ReadFullyAsync(this Stream input, CancellationToken ct)
    {
        await using var ms = new MemoryStream();
        await input.CopyToAsync(ms, ct);
        return ms.ToArray();
    }
}
