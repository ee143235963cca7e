namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Defines where a result may be retrieved from for calls
    /// that support both network and cache results.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Return cached data if possible otherwise fetch from the network.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Force retrieval of data from the network.
        /// </summary>
        ReadNetworkOnly
    }
}
