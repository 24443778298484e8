/*
 * Response whose body is a search session, created empty in the constructor so ResultBody starts
 * non-null.
 */
using DraroDex.Plugins.OSS.Domain.Response.Common;
using DraroDex.Plugins.OSS.Domain.Response.Models;


namespace DraroDex.Plugins.OSS.Domain.Response.AlarmResponse
{
	public class SearchSessionResponse: DefaultResponse<SearchSession>
	{
		public SearchSessionResponse()
		{
			ResultBody = new SearchSession();
		}
	}

	
}
