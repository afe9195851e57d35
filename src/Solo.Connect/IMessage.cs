/*
 * Marks package messages. The derived-type attributes let JSON store a discriminator and restore
 * the concrete DTO.
 */
using System.Text.Json.Serialization;
using Solo.Connect.Garrarix.Contracts;

namespace Solo.Connect;

[JsonDerivedType(typeof(PassRequestMessageDTO), nameof(PassRequestMessageDTO))]
[JsonDerivedType(typeof(PassRequestStatusMessageDTO), nameof(PassRequestStatusMessageDTO))]
public interface IMessage
{
}
