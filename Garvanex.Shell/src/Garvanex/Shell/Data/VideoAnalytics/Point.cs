/*
 * Holds one point as a pair of double coordinates, X and Y.
 */
namespace Garvanex.Shell.Data.VideoAnalytics;

/// <summary>
/// Точка
/// </summary>
public class Point
{
    public double X { get; set; }

    public double Y { get; set; }
}
