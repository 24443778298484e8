/*
 * Response whose body is a SectionVehicleGetResponseBody, created empty so ResultBody starts
 * non-null.
 */
using DraroDex.Plugins.OSS.Domain.Response.Common;

namespace DraroDex.Plugins.OSS.Domain.Response.MatchingResponse
{
	public class SectionVehicleGetResponse : DefaultResponse<SectionVehicleGetResponseBody>
	{
		public SectionVehicleGetResponse()
		{
			ResultBody = new SectionVehicleGetResponseBody();
		}
	}
}
