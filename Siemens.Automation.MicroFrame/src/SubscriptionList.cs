using System.Collections.Generic;
using Siemens.Automation.Basics.Collections.Generic;

namespace Siemens.Automation.MicroFrame
{
    #region SubscriptionList

    /// <summary>
    /// Liste der Subscriptions zu einem Schlüssel, die zusätzlich die Vereinigung der
    /// interessierenden Änderungen aller enthaltenen Subscriptions führt.
    /// </summary>
    internal sealed class SubscriptionList : List<Subscription>
    {

        #region construction

        /// <summary>
        /// Private, so lists are created only through AddSubscription, which keeps the interest
        /// union in step.
        /// </summary>
        private SubscriptionList()
        {
        }

        #endregion

        #region public static methods

        public static bool IsEmpty<TKey>( PEDictionary<TKey, SubscriptionList> dictionary )
        {
            return dictionary == null || dictionary.Count == 0;
        }

        /// <summary>
        /// Fügt die Subscription zum Schlüssel hinzu; das Dictionary wird bei Bedarf erzeugt.
        /// </summary>
        /// <returns>
        /// <c>true</c> wenn für den Schlüssel eine neue Liste angelegt wurde.
        /// </returns>
        public static bool AddSubscription<TKey>( ref PEDictionary<TKey, SubscriptionList> dictionary, TKey key, Subscription subscription )
        {
            // The dictionary is passed by ref because it is created here on first use and set back
            // to null when it becomes empty.
            bool added = false;
            if ( dictionary == null )
            {
                dictionary = new PEDictionary<TKey, SubscriptionList>();
            }
            SubscriptionList list = Tools.GetValue( dictionary, key );
            if ( list == null )
            {
                list = new SubscriptionList();
                dictionary.Add( key, list );
                added = true;
            }
            // The same subscription may be added twice, and each occurrence is stored.
            list.Add( subscription );
            // Example: adding a subscription for A to a list interested in B makes the list
            // interested in A|B.
            list.m_ChangesOfInterest |= subscription.ChangesOfInterest;
            return added;
        }

        /// <summary>
        /// Entfernt die Subscription vom Schlüssel; leere Listen und ein leeres Dictionary werden freigegeben.
        /// </summary>
        /// <returns>
        /// <c>true</c> wenn der Schlüssel entfernt wurde.
        /// </returns>
        public static bool RemoveSubscription<TKey>( ref PEDictionary<TKey, SubscriptionList> dictionary, TKey key, Subscription subscription )
        {
            bool removed = false;
            if ( dictionary != null )
            {
                SubscriptionList list = Tools.GetValue( dictionary, key );
                if ( list != null )
                {
                    // The union is rebuilt from the remaining entries. Example: with S1 on A|B and
                    // S2 on B, removing S1 leaves B.
                    list.m_ChangesOfInterest = MicroChangeTypes.None;
                    // Iterates backwards so RemoveAt does not skip elements. Every reference-equal
                    // occurrence is removed.
                    for ( int i = list.Count - 1; i >= 0; i-- )
                    {
                        if ( ReferenceEquals( list[ i ], subscription ) )
                        {
                            list.RemoveAt( i );
                        }
                        else
                        {
                            list.m_ChangesOfInterest |= list[ i ].ChangesOfInterest;
                        }
                    }
                    if ( list.Count == 0 )
                    {
                        dictionary.Remove( key );
                        removed = true;
                        if ( dictionary.Count == 0 )
                        {
                            // Callers must pass the owning field itself, so that an empty
                            // dictionary is released to null.
                            dictionary = null;
                        }
                    }
                }
            }
            return removed;
        }

        public static bool IsInterested( SubscriptionList list, MicroChangeTypes changes )
        {
            return list != null && ( list.m_ChangesOfInterest & changes ) != 0;
        }

        #endregion

        #region private fields

        private MicroChangeTypes m_ChangesOfInterest;

        #endregion

    }

    #endregion

}
