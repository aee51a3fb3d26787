namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Invalidates the volatile caches in every registered model service
    /// </summary>
    internal interface IVolatileCacher
    {
        /// <summary>
        /// Invalidates the cache.
        /// </summary>
        /// <param name="optionalNewCacheProposal">an optional/ignorable/skippable new cache proposal - could potentially boost performance if used</param>
        void InvalidateCache(params object[] optionalNewCacheProposal);
    }
}
