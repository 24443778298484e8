/*
 * Adds no members to BaseResponse, and its constructor is empty.
 */
using DraroDex.Plugins.OSS.Domain.Response.Common;

namespace DraroDex.Plugins.OSS.Domain.Response.MatchingResponse
{
	public class DeleteMatchingResponse : BaseResponse
	{
		public DeleteMatchingResponse()
		{
		}
	}
}
