/*
 * Wraps a ReaderWriterLockSlim in disposable guards so that a read or write section can be held by
 * a using block. Read or Write enters the lock when the guard is built, and the first Dispose of
 * that guard exits it.
 */
using System;
using System.Threading;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid
{
    public static class ReaderWriterLockSlimExtension
    {
        public static ReadLock Read(this ReaderWriterLockSlim rwLock)
        {
            return new ReadLock(rwLock);
        }

        public static WriteLock Write(this ReaderWriterLockSlim rwLock)
        {
            return new WriteLock(rwLock);
        }
    }

    public class ReadLock : IDisposable
    {
        private readonly ReaderWriterLockSlim RwLock;

        private int DisposeCount;

        public ReadLock(ReaderWriterLockSlim rwLock)
        {
            this.RwLock = rwLock;
            this.RwLock.EnterReadLock();
        }

        public void Dispose()
        {
            // Interlocked.Increment lets only the first Dispose exit the lock, even when two
            // threads dispose at once, and later calls do nothing. ReaderWriterLockSlim ties a
            // held lock to the thread that entered it, so that first Dispose must run on that
            // thread.
            if (Interlocked.Increment(ref DisposeCount) == 1)
            {
                this.RwLock.ExitReadLock();
            }
        }
    }

    public class WriteLock : IDisposable
    {
        private readonly ReaderWriterLockSlim RwLock;

        private int DisposeCount;

        public WriteLock(ReaderWriterLockSlim rwLock)
        {
            this.RwLock = rwLock;
            this.RwLock.EnterWriteLock();
        }

        public void Dispose()
        {
            // This follows the same once-only rule as ReadLock, and exiting a write lock that the
            // thread does not hold throws.
            if (Interlocked.Increment(ref DisposeCount) == 1)
            {
                this.RwLock.ExitWriteLock();
            }
        }
    }
}
