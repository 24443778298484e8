namespace Garvanex.Shell.Data.VideoAnalytics;

/// <summary>
/// Прямоугольник
/// <para>
/// Экземпляр <see cref="Rectangle"/> является типом значения. Благодаря этому объект копируется при присваивании и
/// при передаче аргументов в качестве параметров методов.
/// </para>
/// </summary>
internal struct Rectangle
{
    /// <summary>
    /// Values are doubles, so fractional sizes survive a round trip through the UI cache.
    /// </summary>
    public double X { get; set; }

    public double Y { get; set; }

    public double Width { get; set; }

    public double Height { get; set; }
}
