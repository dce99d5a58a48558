// Stand-in for the Google Play services Java bindings (Com.Google.Android.Gms.Common.Api) that the
// fragments in src/Com build on: declarations only, there is no Play services runtime here. (Result
// and ResultCallback are declared by src itself, so nothing here can name them.)
namespace Com.Google.Android.Gms.Common.Api
{
	public abstract class GoogleApiClient
	{
	}

	public sealed class Status
	{
		public Status(int statusCode) { StatusCode = statusCode; }

		public int StatusCode { get; private set; }
	}

	/// <summary>A result that arrives later.</summary>
	public interface PendingResult<R>
	{
	}
}
