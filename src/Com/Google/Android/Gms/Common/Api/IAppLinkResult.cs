/*
 * Defines result contracts; callbacks accept only types implementing Result.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }
    
    public interface ResultCallback<R> where R : Result
    {
        void onResult(R arg_Result_1);
    }
}
