/*
 * Enum helpers: reading a member's Display attribute name through reflection, and testing whether
 * a value, or a nullable value, is one of a given list.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Solo.Connect.Garrarix.Extensions;

internal static class EnumExtension
{
    /// <summary>
    /// Returns null when the value has no Display attribute, or when its ToString text names no
    /// single member, as happens for an undefined numeric value.
    /// </summary>
    internal static string? GetDisplayName<T>(this T self) where T : Enum =>
        self
            .GetType()
            .GetMember(self.ToString())
            .SingleOrDefault()
            ?.GetCustomAttribute<DisplayAttribute>()
            ?.Name;

    internal static bool In<T>(this T self, params T[] values) where T : Enum =>
        values.Contains(self);

    /// <summary>
    /// A null value never matches, even if the list is empty.
    /// </summary>
    internal static bool In<T>(this T? self, params T[] values) where T : struct, Enum =>
        self is not null && values.Contains(self.Value);
}
