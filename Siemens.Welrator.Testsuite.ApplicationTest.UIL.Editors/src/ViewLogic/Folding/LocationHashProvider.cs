/*
 * Maps editor node ids to hashes of their position among the logical root's top-level nodes, and
 * back again, so folds can be matched across reloads. Initialize must run before either getter,
 * and each call clears both maps and rebuilds them; an unknown key returns -1.
 */
using System;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Api.View.Model;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UIL;
using Siemens.Welrator.Testsuite.Common.Services.UIL;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Folding
{
    internal class LocationHashProvider
    {
        private readonly Siemens.Automation.Basics.Collections.Generic.PEDictionary<int, int> m_UidLocationHashMap;
        private readonly Siemens.Automation.Basics.Collections.Generic.PEDictionary<int, int> m_LocationHashUidMap;
        private readonly IPLLogic m_Logic;

        internal LocationHashProvider(IPLLogic plLogic)
        {
            m_UidLocationHashMap = new Siemens.Automation.Basics.Collections.Generic.PEDictionary<int, int>();
            m_LocationHashUidMap = new Siemens.Automation.Basics.Collections.Generic.PEDictionary<int, int>();
            this.m_Logic = plLogic;
        }

        internal int GetLocationHashFromUid(int uid)
        {
            return m_UidLocationHashMap.TryGetValue(uid, out int locationHash) ? locationHash : -1;
        }

        internal int GetUidFromLocationMap(int locationHash)
        {
            return m_LocationHashUidMap.TryGetValue(locationHash, out int uid) ? uid : -1;
        }

        internal void Initialize()
        {
            m_LocationHashUidMap.Clear();
            m_UidLocationHashMap.Clear();

            Siemens.Automation.CommonServices.TextEditor.Tree.PLINode root = this.m_Logic.LogicalRoot.FirstChild as Siemens.Automation.CommonServices.TextEditor.Tree.PLINode;
            int offset = 0;

            // The offset advances by 5 for every non-whitespace top-level node, including nodes
            // with id 0, which get no entry.
            for (; root != null; root = root.NextNonWhitespaceSib)
            {
                if (root.UId != 0)
                {
                    int hash = CalculateHash(offset, (int)((BaseNode)root).ClassType);
                    m_UidLocationHashMap.Add(root.UId, hash);

                    // Two nodes with the same hash would make the reverse map ambiguous, so this
                    // throws; by then the forward entry has already been added.
                    if (m_LocationHashUidMap.ContainsKey(hash))
                    {
                        throw new InvalidOperationException("Location already exist");
                    }

                    m_LocationHashUidMap.Add(hash, root.UId);
                }

                offset += 5;
            }
        }

        private int CalculateHash(int offSet, int classType)
        {
            // Addition binds tighter than XOR, so this computes offset * 33 XOR classType. For the
            // second node, at offset 5, it is 165 XOR its class type.
            return (offSet << 5) + offSet ^ classType;
        }
    }
}
