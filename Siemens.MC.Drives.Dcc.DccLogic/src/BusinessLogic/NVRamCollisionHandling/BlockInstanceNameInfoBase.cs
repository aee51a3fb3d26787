/*
 * Decides whether two block instance name records for NVRAM collision handling clash by comparing
 * their hash strings, with subclasses supplying the hash and a prefix test. It also gathers one
 * device's retain-block records into a single lazy sequence, taking full names from plain charts
 * and stored hashes from know-how protected charts.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.NVRamCollisionHandling
{
    internal abstract class BlockInstanceNameInfoBase : IBlockInstanceNameInfo
    {
        public virtual bool ConflictsWith(IBlockInstanceNameInfo other)
        {
            // A null other makes other?.GetHash() null, so Equals returns false and null never
            // conflicts.
            return this.GetHash().Equals(other?.GetHash());
        }

        public abstract bool CanConflictBeRuledOut(string start);

        public abstract string GetHash();

        internal static IEnumerable<IBlockInstanceNameInfo> EnumerateRetainBlockInfosUnderDevice(
            IWorkingContext workingContext,
            UDevice uDevice,
            UBlock exceptThisBlock = null)
        {
            IEnumerable<FullBlockInstanceNameInfo> plainRetainBlockInfos =
                FullBlockInstanceNameInfo.EnumeratePlainChartRetainBlockInfos(
                    workingContext, uDevice, exceptThisBlock);

            IEnumerable<IBlockInstanceNameInfo> khpRetainBlockHashes =
                HashOnlyBlockInstanceNameInfo.EnumerateKhpChartRetainBlockInfos(uDevice);

            // Union compares items by reference, since none of these classes override Equals, so
            // two records with equal hashes are both kept.
            return plainRetainBlockInfos.Union(khpRetainBlockHashes);
        }
    }
}
