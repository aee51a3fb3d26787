/*
 * Gives each top-level node of the logic tree a location hash derived from its position and node
 * type, and keeps two lookup tables so a node UId and its hash can be turned into each other.
 * Initialize must run first: it clears both tables and rebuilds them by walking the root's
 * non-whitespace children in order. Both getters only read the tables and return -1 for an unknown
 * key. The hash depends on position, so the tables have to be rebuilt whenever the order or set of
 * nodes changes.
 */
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using System;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Folding
{
    internal class SystemTestLocationHashProvider
    {
        /// <summary>
        /// Maps a node UId to its location hash; this table and m_LocationHashUidMap are filled
        /// together in Initialize, so each holds the inverse of the other.
        /// </summary>
        private readonly PEDictionary<int, int> m_UidLocationHashMap;
        /// <summary>
        /// Maps a location hash back to the node UId; Initialize rejects a duplicate hash here so
        /// the reverse lookup stays one-to-one.
        /// </summary>
        private readonly PEDictionary<int, int> m_LocationHashUidMap;
        /// <summary>
        /// Supplies the tree root that Initialize walks.
        /// </summary>
        private readonly IPLLogic m_Logic;

        internal SystemTestLocationHashProvider(IPLLogic plLogic)
        {
            m_UidLocationHashMap = new PEDictionary<int, int>();
            m_LocationHashUidMap = new PEDictionary<int, int>();
            m_Logic = plLogic;
        }

        /// <summary>
        /// Returns -1 when the UId was not seen by the last Initialize, including when Initialize
        /// has not run yet.
        /// </summary>
        internal int GetLocationHashFromUid(int uid)
        {
            int locationHash;
            if (m_UidLocationHashMap.TryGetValue(uid, out locationHash))
            {
                return locationHash;
            }
            return -1;
        }

        /// <summary>
        /// Returns -1 for an unknown hash, the same sentinel GetLocationHashFromUid uses.
        /// </summary>
        internal int GetUidFromLocationMap(int locationHash)
        {
            int uid;
            if (m_LocationHashUidMap.TryGetValue(locationHash, out uid))
            {
                return uid;
            }
            return -1;
        }

        /// <summary>
        /// Rebuilds both tables from scratch, so hashes from an earlier call do not carry over.
        /// </summary>
        internal void Initialize()
        {
            m_LocationHashUidMap.Clear();
            m_UidLocationHashMap.Clear();

            var current = m_Logic.LogicalRoot.FirstChild as PLINode;
            var offSet = 0;
            while (current != null)
            {
                // Nodes with UId 0 get no entry, but they still take up an offset slot below, so
                // the hashes of the nodes after them do not change.
                if (current.UId != 0)
                {
                    var locationHash = CalculateHash(offSet, (int)((BaseNode)current).ClassType);

                    m_UidLocationHashMap.Add(current.UId, locationHash);

                    // Two nodes that produce the same hash would make the reverse lookup
                    // ambiguous, so this throws instead of overwriting the entry.
                    if (m_LocationHashUidMap.ContainsKey(locationHash))
                    {
                        throw new InvalidOperationException("Location already exist");
                    }

                    m_LocationHashUidMap.Add(locationHash, current.UId);
                }

                // The offset grows by CompileResultLength for each non-whitespace sibling visited,
                // giving 0, 5, 10 and so on in sibling order.
                offSet += CompileResultLength;
                current = (PLINode)current.NextNonWhitespaceSib;
            }
        }

        #region Basic Copy of the Tia Logic

        /// <summary>
        /// Computes offSet * 33 XOR classType, because shifting left by 5 and adding the value once
        /// more is the same as multiplying by 33. For example, offset 10 with class type 2 gives
        /// (320 + 10) ^ 2 = 330 ^ 2 = 328.
        /// </summary>
        private int CalculateHash(int offSet, int classType)
        {
            return ((offSet << LocationShiftBits) + offSet) ^ classType;
        }

        /// <summary>
        /// The compile result length.
        /// </summary>
        private const int CompileResultLength = 5;

        /// <summary>
        /// The location shift bits.
        /// </summary>
        private const int LocationShiftBits = 5;

        #endregion
    }
}
