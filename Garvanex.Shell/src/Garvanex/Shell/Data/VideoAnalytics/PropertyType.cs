namespace Garvanex.Shell.Data.VideoAnalytics;

/// <summary>
/// Тип ключа
/// </summary>
internal enum PropertyType
{
    /// <summary>
    /// The value is kept as a string.
    /// </summary>
    Text,
    /// <summary>
    /// Integer value.
    /// </summary>
    Int,
    /// <summary>
    /// Floating-point value.
    /// </summary>
    Double
}
