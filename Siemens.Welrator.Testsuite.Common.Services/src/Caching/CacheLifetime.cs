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
        Permanent = 1,

        // The lifetimes the callers ask for: kept until removed, or expiring like Temporary.
        Scenario = Permanent,
        Session = Permanent,
        ClientSession = Permanent,
        Model = Permanent,
        UntilClosed = Permanent,
        Explicit = Permanent,
        NextUseLifetime = Temporary,
        TransactionScoped = Temporary,
        Cyclic = Temporary
    }
}
