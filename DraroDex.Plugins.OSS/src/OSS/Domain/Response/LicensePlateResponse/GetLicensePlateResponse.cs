/*
 * Response carrying license plate information, whose body is created empty so ResultBody starts
 * non-null.
 */
using DraroDex.Plugins.OSS.Domain.Response.Common;

namespace DraroDex.Plugins.OSS.Domain.Response.LicensePlateResponse
{
	public class GetLicensePlateResponse : DefaultResponse<LicensePlateInforResponse>
	{
		public GetLicensePlateResponse()
		{
			ResultBody = new LicensePlateInforResponse();
		}
	}
}
