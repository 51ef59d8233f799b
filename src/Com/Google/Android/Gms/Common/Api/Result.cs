/*
 * Any API result exposes its completion status through getStatus.
 */
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		global::Com.Google.Android.Gms.Common.Api.Status getStatus();
	}
}
