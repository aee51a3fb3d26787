/*
 * Defines an event carrying a row's object id and a lifecycle component that broadcasts such
 * events to subscribed observers. Attach only stores the working context, and the other lifecycle
 * hooks do nothing. Clone returns null, and unloading never reports a conflict. Subscribe and
 * Notify share the observer list, guarded by a lock on that list.
 */
using System;
using System.Collections.Generic;

using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.Sequence.DomainGrid
{
   public class SequenceGridRowEvent
   {
      public ObjectId Id { get; set; }

      public SequenceGridRowEvent(ObjectId id)
      {
         Id = id;
      }
   }

   [UsedImplicitly]
   public class SequenceGridRowEventSource : IDlc, IObservable<SequenceGridRowEvent>
   {
      public const string DlcId = "PlcSim.SequenceGridRowEventSource";


      private readonly List<IObserver<SequenceGridRowEvent>> Observers = new List<IObserver<SequenceGridRowEvent>>();

      bool IDlc.Attach(IWorkingContext workingContext)
      {
         WorkingContext = workingContext;

         return true;
      }

      void IDlc.PostAttach()
      {
         // Nothing to do
      }

      void IDlc.PreDetach()
      {
         // Nothing to do
      }

      void IDlc.Detach()
      {
         // Nothing to do
      }

      IDlc IDlc.Clone(IWorkingContext workingContext)
      {
         return null;
      }

      PreDetachResults IDlc.CanUnload
      {
         get { return PreDetachResults.NoConflict; }
      }

      string IDlc.ClassName
      {
         get
         {
            return GetType()
               .ToString();
         }
      }

      public IWorkingContext WorkingContext { get; private set; }

      /// <summary>
      /// The list accepts the same observer more than once, and it then receives each event once
      /// per subscription. Disposing the returned wrapper removes one occurrence.
      /// </summary>
      public IDisposable Subscribe(IObserver<SequenceGridRowEvent> observer)
      {
         lock(Observers)
            Observers.Add(observer);

         return new DisposeWrapper(() =>
         {
            lock (Observers)
               Observers.Remove(observer);
         });
      }

      public void Notify(ICoreObject coreObject, object value)
      {
         IObserver<SequenceGridRowEvent>[] observers;
         // Copying under the lock lets observers subscribe or unsubscribe from inside OnNext, and
         // it keeps their callbacks outside the lock.
         lock (Observers)
            observers = Observers.ToArray();

         foreach (var observer in observers)
         {
            // Each observer gets its own event instance, which carries only the row's id.
            observer.OnNext(new SequenceGridRowEvent(coreObject.Id));
         }
      }

      public SequenceGridRowEventSource()
      {
      }
   }
}
