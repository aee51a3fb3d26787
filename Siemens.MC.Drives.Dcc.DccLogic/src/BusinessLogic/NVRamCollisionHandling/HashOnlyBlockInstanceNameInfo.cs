/*
 * Identifies a block instance only by its name hash. The hash is either computed from a full
 * record or read from the NVRAM block hash lists stored in the DCC chart data of each drive
 * object. Conflicts with it are found only through the base class's hash comparison.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.NVRamCollisionHandling
{
    internal class HashOnlyBlockInstanceNameInfo : BlockInstanceNameInfoBase
    {
        private readonly string m_InstanceNameHash;

        public HashOnlyBlockInstanceNameInfo(FullBlockInstanceNameInfo fullInfo)
        {
            this.m_InstanceNameHash = fullInfo.GetHash();
        }

        public HashOnlyBlockInstanceNameInfo(string hash)
        {
            this.m_InstanceNameHash = hash;
        }

        internal static IEnumerable<HashOnlyBlockInstanceNameInfo>
            EnumerateKhpChartRetainBlockInfos(UDevice uDevice)
        {
            // Drive objects without chart container data and chart data objects without a hash
            // list are skipped, so such a device yields an empty sequence.
            return
                (from driveObj in uDevice.DriveObjects
                 select driveObj.DccChartContainerData
                into chartContData where chartContData != null
                 from chartDataObj in new UDccChartContainerData(chartContData).UDccChartDataObjects
                 where chartDataObj.NVRamBlockHashes != null
                 from blockHash in chartDataObj.NVRamBlockHashes
                 select new HashOnlyBlockInstanceNameInfo(blockHash));
        }

        /// <summary>
        /// The start argument is ignored, so every hash-only record stays a possible conflict.
        /// </summary>
        public override bool CanConflictBeRuledOut(string start)
        {
            // can't be ruled out without the full name
            return false;
        }

        public override string GetHash()
        {
            return this.m_InstanceNameHash;
        }
    }
}
