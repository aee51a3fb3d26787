/*
 * Keeps a BrowsableCollection supplied by the caller in step with the check boxes of an object
 * selector control. The constructor subscribes to CheckedStateChanged. Each event first applies
 * the list that matches its reason, adding on Add and removing otherwise. It then passes the
 * opposite list to UpdateBrowsableCollection, which applies that list in reverse. The collection
 * is shared with its owner and is only referenced here, never disposed; Dispose detaches the
 * handler so later checks no longer change it.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.FrameApplication.ObjectSelector;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.ScopeSelector
{
   /// <summary>
   /// This class handles CheckedStateChanged event from control.
   /// Adds or removes browsables to BrowsableCollection.
   /// </summary>
   class ScopeSelectorCheckedStateChangedHandler : IDisposable
   {
      IObjectSelectorControl m_ObjectSelectorControl;
      BrowsableCollection m_CheckedBrowsableCollection;
      private bool m_Dispose;

      internal ScopeSelectorCheckedStateChangedHandler(IObjectSelectorControl objectSelectorControl, BrowsableCollection selectedBrowsableCollection)
      {
         if (objectSelectorControl == null)
         {
            throw new ArgumentNullException("objectSelectorControl");
         }

         if (selectedBrowsableCollection == null)
         {
            throw new ArgumentNullException("selectedBrowsableCollection");
         }

         // Both fields are assigned before subscribing, because the handler reads them as soon as
         // the first event arrives.
         m_ObjectSelectorControl = objectSelectorControl;
         m_CheckedBrowsableCollection = selectedBrowsableCollection;
         m_ObjectSelectorControl.CheckedStateChanged += ObjectSelectorControlCheckedStateChanged;
      }

      private void ObjectSelectorControlCheckedStateChanged(object sender, CheckedStateChangedEventArgs e)
      {
         IEnumerable<IBrowsable> browsablesToBeUpdated = null;
         if (e.CheckedStateChangedReason == CheckedStateChangedReason.Add)
         {
            if (e.BrowsablesToBeAdded != null)
            {
               foreach (IBrowsable browsable in e.BrowsablesToBeAdded)
               {
                  m_CheckedBrowsableCollection.Add(browsable);
               }
            }

            // On Add, the event's removal list is copied with ToList before
            // UpdateBrowsableCollection walks it; a null list stays null, and the update then does
            // nothing.
            browsablesToBeUpdated = e.BrowsablesToBeRemoved?.ToList();
         }
         else
         {
            // Any reason other than Add lands here, but UpdateBrowsableCollection acts only on Add
            // and Remove, so for any other reason the added list is not applied.
            if (e.BrowsablesToBeRemoved != null)
            {
               foreach (IBrowsable browsable in e.BrowsablesToBeRemoved)
               {
                  m_CheckedBrowsableCollection.Remove(browsable);
               }
            }

            browsablesToBeUpdated = e.BrowsablesToBeAdded?.ToList();
         }

         UpdateBrowsableCollection(browsablesToBeUpdated, e.CheckedStateChangedReason);
      }

      /// <summary>
      /// Will update the browsablesCollection with all child browsables which should be activated or deactivated.
      /// </summary>
      private void UpdateBrowsableCollection(IEnumerable<IBrowsable> adjustList, CheckedStateChangedReason stateChangedReason)
      {
         if (adjustList == null)
         {
            return;
         }
         foreach (IBrowsable browsable in adjustList)
         {
            // Example: reason Add with BrowsablesToBeAdded {P} and BrowsablesToBeRemoved {C1, C2}
            // leaves P in the collection and C1 and C2 out of it.
            switch (stateChangedReason)
            {
               case CheckedStateChangedReason.Add:
                  m_CheckedBrowsableCollection.Remove(browsable);
                  break;
               case CheckedStateChangedReason.Remove:
                  m_CheckedBrowsableCollection.Add(browsable);
                  break;
            }
         }
      }

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      protected virtual void Dispose(bool shouldDispose)
      {
         // The flag makes repeated Dispose calls harmless; after the first call the fields are
         // already null.
         if (m_Dispose == true)
         {
            return;
         }

         if (shouldDispose)
         {
            m_ObjectSelectorControl.CheckedStateChanged -= ObjectSelectorControlCheckedStateChanged;
            m_ObjectSelectorControl = null;
            m_CheckedBrowsableCollection = null;
         }

         m_Dispose = true;
      }
   }
}
