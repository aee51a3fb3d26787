/*
 * Lazily attains an object, caches it, and falls back to a substitute.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// A simple base to handle availability.
    /// </summary>
    public abstract class GenericAvailabilityProxy<TProxiedType>
    {
        #region Private members
        TProxiedType m_ActualObject = default;
        #endregion

        protected abstract bool TryAttainingActualObject(
            out TProxiedType accessedObject);

        protected abstract bool IsFunctionalObject(TProxiedType objectToCheck);

        protected abstract TProxiedType SubstituteObject { get; }

        /// <summary>
        /// Uses the cache if it passes the functional check, else retries attaining it; the out
        /// argument overwrites the cache even on failure, when the substitute is returned.
        /// </summary>
        protected TProxiedType FunctionalObject => 
            IsActualObjectFunctional() || TryAttainingActualObject(out m_ActualObject)
            ? m_ActualObject
            : SubstituteObject;

        private bool IsActualObjectFunctional() => IsFunctionalObject(m_ActualObject);
    }
}
