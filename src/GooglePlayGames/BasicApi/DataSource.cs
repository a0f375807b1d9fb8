using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// What data to preferentially fetch.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Use local data (from cache), if available. Otherwise, fetch from network.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Always get data from the network, ignoring the cache.
        /// </summary>
        ReadNetworkOnly = 1,
    }
}
