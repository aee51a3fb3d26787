namespace Siemens.Welrator.Testsuite.Common.Services.Caching
{
    /// <summary>
    /// Lifetime of an item in the cache
    /// </summary>
    public enum CacheLifetime
    {
        /// <summary>
        /// Item expires after a fixed time
        /// </summary>
        Temporary = 0,

        /// <summary>
        /// Item does not expire
        /// </summary>
        Permanent = 1
    }
}
