/*
 * Identifies a block instance by its full path string. Against another full record it compares
 * names directly, and against any other record it falls back to the hash comparison. It can rule
 * out a conflict by prefix. Its enumerator yields one record for each instance of every
 * NVRAM-using block type in a device's chart containers, optionally leaving one block out.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.Interfaces;
using System.Security.Cryptography;
using System.Text;
using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.NVRamCollisionHandling
{
    internal class FullBlockInstanceNameInfo : BlockInstanceNameInfoBase
    {
        private readonly string m_InstanceName;

        public FullBlockInstanceNameInfo(string instanceName)
        {
            this.m_InstanceName = instanceName;
        }

        public override bool ConflictsWith(IBlockInstanceNameInfo other)
        {
            if (other is FullBlockInstanceNameInfo fullInfo)
            {
                // Two full records compare exact names, case-sensitively, without hashing either
                // side.
                return this.m_InstanceName.Equals(fullInfo.m_InstanceName);
            }

            return base.ConflictsWith(other);
        }

        public override bool CanConflictBeRuledOut(string start)
        {
            // Example: name "ChartA/Block1" with start "ChartB" gives true, so the conflict is
            // ruled out.
            return !this.m_InstanceName.StartsWith(start);
        }

        public override string GetHash()
        {
            // Produces the SHA-256 of the UTF-8 name as 64 uppercase hex characters without
            // dashes; equality with a stored hash holds only if that hash uses this same format.
            return BitConverter.ToString(
                SHA256.Create().ComputeHash(
                    Encoding.UTF8.GetBytes(this.m_InstanceName)))
                .Replace("-", "");
        }

        internal static IEnumerable<FullBlockInstanceNameInfo> EnumeratePlainChartRetainBlockInfos(
            IWorkingContext workingContext,
            UDevice uDevice,
            UBlock exceptThisBlock = null)
        {
            IEnumerable<UBlock> uBlocks =
                from chartContainer in uDevice.GetChartContainers(workingContext)
                from blockType in chartContainer.UBlockTypes
                where blockType.UsesNVRam
                from block in blockType.BlockInstances
                select block;

            if (exceptThisBlock != null)
            {
                IDomainObject excludedBlockDomainObject = exceptThisBlock.VariableRoot;
                // Blocks whose VariableRoot equals the excluded block's VariableRoot are dropped,
                // so that block yields no record.
                uBlocks = uBlocks.Where(block => !block.VariableRoot.Equals(excludedBlockDomainObject));
            }

            // The query is lazy, so the device's charts are read again on each enumeration.
            return from block in uBlocks select new FullBlockInstanceNameInfo(block.GetPathString());
        }
    }
}
