/*
 * Disposes by asking the remote deleter to remove the remote objects, guarded by a lock and a flag
 * so repeated or concurrent Dispose calls delete only once.
 */
using System;

namespace Siemens.Welrator.PlcSim.VariableService.Oms
{
   public class RemoteObjectManager : IDisposable
   {
      private readonly RemoteDeleter RemoteDeleter;
      private bool Deleted;
      private readonly object RemoteLock = new object();

      internal RemoteObjectManager(RemoteDeleter remoteDeleter)
      {
         RemoteDeleter = remoteDeleter;
      }

      public void Dispose()
      {
         lock (RemoteLock)
         {
            if (Deleted) return;
            RemoteDeleter.Delete();
            Deleted = true;
         }
         GC.SuppressFinalize(this);
      }
   }
}
