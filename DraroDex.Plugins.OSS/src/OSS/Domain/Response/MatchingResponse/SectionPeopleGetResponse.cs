/*
 * Response whose body is a SectionPeopleGetResponseBody, created empty so ResultBody starts
 * non-null.
 */
using DraroDex.Plugins.OSS.Domain.Response.Common;

namespace DraroDex.Plugins.OSS.Domain.Response.MatchingResponse
{
	public class SectionPeopleGetResponse : DefaultResponse<SectionPeopleGetResponseBody>
	{
		public SectionPeopleGetResponse()
		{
			ResultBody = new SectionPeopleGetResponseBody();
		}
	}
}
