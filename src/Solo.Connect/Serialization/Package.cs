/*
 * Envelope pairing a Guid identifier with one polymorphic IMessage for serialization.
 */
namespace Solo.Connect.Serialization;

public class Package
{
    public Guid Id { get; set; }
    public IMessage Message { get; set; } = null!;
}
