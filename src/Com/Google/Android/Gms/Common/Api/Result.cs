using GooglePlayGames.Native.PInvoke;

namespace Com.Google.Android.Gms.Common.Api
{
    /**
     * The result of an API call.
     */
    public interface Result
    {
        /**
         * Returns the status for this result
         * @return the status.
         */
        Status getStatus();
    }
}
