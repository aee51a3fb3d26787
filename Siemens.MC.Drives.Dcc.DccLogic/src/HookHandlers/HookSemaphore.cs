using System;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    /// <summary>
    /// A semaphore enabling nested locks for implementing an onion model.
    /// Each call of "AcquireToken" returns a token that holds one lock of its category and must be disposed by the caller.
    /// The gc safety mechanism frees the lock if a token is forgotten.
    /// </summary>
    internal class HookSemaphore
    {
        /// <summary>
        /// One shared instance. All hooks see the same lock counts, so a token acquired anywhere
        /// affects every handler.
        /// </summary>
        public static readonly HookSemaphore Instance = new HookSemaphore();
        private readonly Dictionary<HookSemaphoreCategory, int> m_ActiveLocksPerCategory;

        /// <summary>
        /// Private constructor to prevent external instantiation.
        /// </summary>
        private HookSemaphore()
        {
            // Every category is seeded with zero, so IsLocked and the increment never meet a
            // missing key.
            m_ActiveLocksPerCategory = new Dictionary<HookSemaphoreCategory, int>();
            foreach (HookSemaphoreCategory category in Enum.GetValues(typeof(HookSemaphoreCategory)))
            {
                m_ActiveLocksPerCategory[category] = 0;
            }
        }

        /// <summary>
        /// Returns true if any token is held for a category
        /// </summary>
        public bool IsLocked(HookSemaphoreCategory category)
        {
            // Tokens of one category stack. Acquiring two and disposing one leaves the count at 1,
            // so the category stays locked until the last token is gone.
            return m_ActiveLocksPerCategory[category] > 0;
        }

        /// <summary>
        /// Returns a specific token for a category.
        /// </summary>
        public HookSemaphoreToken AcquireToken(HookSemaphoreCategory category)
        {
            HookSemaphoreToken token = new HookSemaphoreToken(category);
            m_ActiveLocksPerCategory[category]++;
            token.OnDisposed += RemoveToken;
            return token;
        }

        private void RemoveToken(HookSemaphoreCategory category)
        {
            m_ActiveLocksPerCategory[category]--;
        }

        internal sealed class HookSemaphoreToken : IDisposable
        {
            private readonly HookSemaphoreCategory m_Category;
            public event Action<HookSemaphoreCategory> OnDisposed;
            private bool m_Disposed;

            public HookSemaphoreToken(HookSemaphoreCategory category)
            {
                m_Category = category;
            }

            /// <summary>
            /// Disposing a token releases one lock of its category.
            /// </summary>
            public void Dispose()
            {
                Dispose(isDisposing: true);
                // Stops the finalizer from releasing the same lock a second time after an explicit
                // Dispose.
                GC.SuppressFinalize(this);
            }

            ~HookSemaphoreToken()
            {
                // Runs only for tokens never disposed. A forgotten token keeps its category locked
                // until the GC collects it.
                if (m_Disposed == false)
                {
                    Dispose();
                }
            }

            private void Dispose(bool isDisposing)
            {
                if (m_Disposed == false)
                {
                    // The subscriber is the semaphore's RemoveToken, which lowers the category
                    // count by one.
                    OnDisposed?.Invoke(m_Category);
                    m_Disposed = true;
                }
            }
        }
    }
}
