/*
 * Plain settable pair of a video analytics class Id and its Title.
 */
namespace Garvanex.Shell.Data.VideoAnalytics
{
	internal class Class
	{
		public string Id { get; set; }

		public string Title { get; set; }
	}
}
