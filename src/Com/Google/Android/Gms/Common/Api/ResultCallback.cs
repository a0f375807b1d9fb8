using GooglePlayGames.Native;

namespace Com.Google.Android.Gms.Common.Api
{
    /**
     * Callback type for asynchronous API calls that yield results.
     *
     * @param <R> type of the result
     */
    public interface ResultCallback<R> where R : Result
    {
        /**
         * Called once the API call resolves to a result.
         *
         * @param result the result from an API call
         */
        void onResult(R result);
    }
}
