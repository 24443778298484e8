/*
 * Tells a line from an area zone; EventId tags each event with one.
 */
namespace Garvanex.Shell.Data.VideoAnalytics;
internal enum ZoneType
{
    Line,
    Zone
}
