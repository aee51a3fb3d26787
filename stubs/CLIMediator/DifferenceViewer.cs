// Stand-in for DifferenceViewer.dll: compares the objects of two working contexts (see Core.cs) for the difference
// viewer: the tree of compared objects, their attributes, navigation between differences, import and export.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.AutomationInterface.Logic.Private;
using static Siemens.AutomationInterface.Logic.Common.CppDefinitions;
using static Siemens.AutomationInterface.UI.Common.CppDefinitions;

namespace CLIMediator
{
    /// <summary>One compared pair of objects (one side may be missing), numbered in depth-first order.</summary>
    internal sealed class DiffNode
    {
        public int Index;
        public Node A, B;
        public DiffNode Parent;
        public DifferenceStatus Status;
        public readonly List<DiffNode> Children = new List<DiffNode>();

        public Node Either
        {
            get { return A ?? B; }
        }

        /// <summary>A difference of the object itself (not only below it): the ones the navigation stops at.</summary>
        public bool IsDifference
        {
            get { return Status != DifferenceStatus.Identical && Status != DifferenceStatus.IdenticalWithCoFlag; }
        }

        public IEnumerable<DiffNode> Path
        {
            get { return (Parent == null ? new DiffNode[0] : Parent.Path).Concat(new[] { this }); }
        }
    }

    /// <summary>A comparison of the objects of two references, known to the viewer by its working context id.</summary>
    internal sealed class Session
    {
        private static readonly Dictionary<int, Session> s_Sessions = new Dictionary<int, Session>();
        public int Id;
        public Context A, B;
        public DiffNode Root;
        public readonly List<DiffNode> Nodes = new List<DiffNode>();
        public IEnumerator<DiffNode> Cursor;

        public static Session Get(int id)
        {
            Session session;
            s_Sessions.TryGetValue(id, out session);
            return session;
        }

        public static ResultCode Open(AutomationObjectReference referenceA, AutomationObjectReference referenceB, DataExchangeModel model, long filter, bool unattended, out Session session)
        {
            session = new Session();
            ResultCode result = Core.Open(referenceA, model, filter, unattended, TransactionMode.Read, null, out session.A);
            if (result == ResultCode.OK)
                result = Core.Open(referenceB, model, filter, unattended, TransactionMode.Read, null, out session.B);
            session.Id = session.A.Id;
            s_Sessions[session.Id] = session;
            if (result == ResultCode.OK)
                session.Compare();
            return result;
        }

        public void Close()
        {
            Core.Close(A);
            if (B != null)
                Core.Close(B);
            s_Sessions.Remove(Id);
        }

        /// <summary>Compares the two trees: the single top objects of both sides (or both tops) are the root pair.</summary>
        public void Compare()
        {
            Nodes.Clear();
            Root = Pair(A.Top.Children.Count == 1 ? A.Top.Children[0] : A.Top, B.Top.Children.Count == 1 ? B.Top.Children[0] : B.Top, null);
        }

        private DiffNode Pair(Node a, Node b, DiffNode parent)
        {
            DiffNode pair = new DiffNode() { Index = Nodes.Count, A = a, B = b, Parent = parent };
            Nodes.Add(pair);
            IEnumerable<Node> childrenA = a == null ? new Node[0] : a.Children;
            IEnumerable<Node> childrenB = b == null ? new Node[0] : b.Children;
            var paired = new List<Node>();
            foreach (Node child in childrenA)
            {
                paired.Add(b == null ? null : Core.Pair(child, b, paired));
                pair.Children.Add(Pair(child, paired.Last(), pair));
            }
            foreach (Node child in childrenB.Where(c => !paired.Contains(c)))
                pair.Children.Add(Pair(null, child, pair));
            bool below = pair.Children.Any(c => c.Status != DifferenceStatus.Identical);
            if (a == null)
                pair.Status = DifferenceStatus.AdditionalInB;
            else if (b == null)
                pair.Status = DifferenceStatus.AdditionalInA;
            else if (Attributes(pair).Any(d => d.Status != DifferenceStatus.Identical))
                pair.Status = below ? DifferenceStatus.DifferentWithCoFlag : DifferenceStatus.Different;
            else
                pair.Status = below ? DifferenceStatus.IdenticalWithCoFlag : DifferenceStatus.Identical;
            return pair;
        }

        /// <summary>The attributes of both objects by name, with their values on each side.</summary>
        public static IList<DifferenceAttributesWrapper> Attributes(DiffNode pair)
        {
            IEnumerable<string> names = (pair.A == null ? new string[0] : pair.A.Attributes.Select(a => a.Name))
                .Concat(pair.B == null ? new string[0] : pair.B.Attributes.Select(a => a.Name)).Distinct();
            return names.Select(name =>
            {
                string valueA = pair.A == null ? null : pair.A.Value(name), valueB = pair.B == null ? null : pair.B.Value(name);
                return new DifferenceAttributesWrapper()
                {
                    AttrName = name,
                    ValueA = valueA ?? "",
                    ValueB = valueB ?? "",
                    Status = valueA == null ? DifferenceStatus.AdditionalInB : valueB == null ? DifferenceStatus.AdditionalInA
                        : valueA == valueB ? DifferenceStatus.Identical : DifferenceStatus.Different
                };
            }).ToList();
        }

        public static DifferenceTreeNodeAttributesWrapper Wrapper(DiffNode pair)
        {
            return new DifferenceTreeNodeAttributesWrapper()
            {
                ObjectName = pair.Either.Name,
                ObjectTypeName = pair.Either.Type,
                ObjectIcon = pair.Either.Icon,
                Status = pair.Status,
                Index = pair.Index,
                StateOfCheckBox = CheckBoxState.None,
                HasSubnodes = pair.Children.Count > 0
            };
        }
    }

    public static class DifferenceViewer
    {
        private static Session SessionOf(AutomationWorkingContextWrapper workingContext)
        {
            return Session.Get(workingContext.WorkingContextID);
        }

        public static ResultCode LoadObjects(AutomationObjectReferenceWrapper objectReferenceA, AutomationObjectReferenceWrapper objectReferenceB, DataExchangeModel dataExchangeModel,
            int filter, bool unattended, ref AutomationWorkingContextWrapper workingContext, ref DifferenceTreeNodeAttributesWrapper diffAttr, IntPtr objectPath)
        {
            Session session;
            ResultCode result = Session.Open(objectReferenceA.GetAutomationObjectReference(), objectReferenceB.GetAutomationObjectReference(), dataExchangeModel, filter, unattended, out session);
            workingContext.WorkingContextID = session.Id;
            if (result != ResultCode.OK)
            {
                session.Close();
                return result;
            }
            diffAttr = Session.Wrapper(session.Root);
            return ResultCode.OK;
        }

        /// <summary>Reads both sides again and compares them anew.</summary>
        public static ResultCode ReloadObjects(AutomationWorkingContextWrapper wcWrapper, int filter, ref DifferenceTreeNodeAttributesWrapper dtaWrapper)
        {
            Session session = SessionOf(wcWrapper);
            if (session == null)
                return ResultCode.KeyNotFound;
            foreach (Context context in new[] { session.A, session.B }.Where(c => c.AddressType != 0))
            {
                ResultCode result = context.AddressType == Core.FileAddressType ? ResultCode.OK : Core.Load(context);
                if (result != ResultCode.OK)
                    return result;
            }
            session.Compare();
            dtaWrapper = Session.Wrapper(session.Root);
            return ResultCode.OK;
        }

        public static ResultCode ExpandTreeNodeInit(AutomationWorkingContextWrapper workingContext, int nodeIndex, ref int count)
        {
            Session session = SessionOf(workingContext);
            if (session == null || nodeIndex < 0 || nodeIndex >= session.Nodes.Count)
                return ResultCode.KeyNotFound;
            Core.Pending["TreeNodes"] = session.Nodes[nodeIndex].Children.Select(Session.Wrapper).ToList();
            count = session.Nodes[nodeIndex].Children.Count;
            return ResultCode.OK;
        }

        public static ResultCode ExpandTreeNodeGetOne(int index, ref DifferenceTreeNodeAttributesWrapper diffAttr)
        {
            diffAttr = (DifferenceTreeNodeAttributesWrapper)Core.Pending["TreeNodes"][index];
            return ResultCode.OK;
        }

        public static void ExpandTreeNodeDelete()
        {
            Core.Pending.Remove("TreeNodes");
        }

        public static ResultCode ReadAttributesInit(AutomationWorkingContextWrapper workingContext, int nodeIndex, ref int count)
        {
            Session session = SessionOf(workingContext);
            if (session == null || nodeIndex < 0 || nodeIndex >= session.Nodes.Count)
                return ResultCode.KeyNotFound;
            Core.Pending["TreeAttributes"] = (System.Collections.IList)Session.Attributes(session.Nodes[nodeIndex]);
            count = Core.Pending["TreeAttributes"].Count;
            return ResultCode.OK;
        }

        public static ResultCode ReadAttributesGetOne(int index, ref DifferenceAttributesWrapper diffAttr)
        {
            diffAttr = (DifferenceAttributesWrapper)Core.Pending["TreeAttributes"][index];
            return ResultCode.OK;
        }

        public static void ReadAttributesDelete()
        {
            Core.Pending.Remove("TreeAttributes");
        }

        /// <summary>
        /// Hands out, one per call, the path (root first) to the difference the choice picks; the first call starts it,
        /// RC_INFO ends it. No such difference: an error on the first call.
        /// </summary>
        private static ResultCode Step(AutomationWorkingContextWrapper workingContext, ref int nodeIndex, bool firstCall, Func<Session, DiffNode> choose)
        {
            Session session = SessionOf(workingContext);
            if (session == null)
                return ResultCode.KeyNotFound;
            if (firstCall)
            {
                DiffNode difference = choose(session);
                if (difference == null)
                    return ResultCode.NoDifference;
                session.Cursor = difference.Path.GetEnumerator();
            }
            if (session.Cursor == null || !session.Cursor.MoveNext())
                return ResultCode.RC_INFO;
            nodeIndex = session.Cursor.Current.Index;
            return ResultCode.OK;
        }

        public static ResultCode GetFirstDifference(AutomationWorkingContextWrapper workingContext, ref int nodeIndex, bool firstCall)
        {
            return Step(workingContext, ref nodeIndex, firstCall, s => s.Nodes.FirstOrDefault(n => n.IsDifference));
        }

        public static ResultCode GetLastDifference(AutomationWorkingContextWrapper workingContext, ref int nodeIndex, bool firstCall)
        {
            return Step(workingContext, ref nodeIndex, firstCall, s => s.Nodes.LastOrDefault(n => n.IsDifference));
        }

        public static ResultCode GetNextDifference(AutomationWorkingContextWrapper workingContext, int actNode, ref int nodeIndex, bool firstCall)
        {
            return Step(workingContext, ref nodeIndex, firstCall, s => s.Nodes.FirstOrDefault(n => n.Index > actNode && n.IsDifference));
        }

        public static ResultCode GetPreviousDifference(AutomationWorkingContextWrapper workingContext, int actNode, ref int nodeIndex, bool firstCall)
        {
            return Step(workingContext, ref nodeIndex, firstCall, s => s.Nodes.LastOrDefault(n => n.Index < actNode && n.IsDifference));
        }

        public static ResultCode Export(AutomationWorkingContextWrapper wcWrapper, [MarshalAs(UnmanagedType.LPWStr)] string fileName, bool exportFirstObj)
        {
            Session session = SessionOf(wcWrapper);
            if (session == null)
                return ResultCode.KeyNotFound;
            Core.WriteFile(exportFirstObj ? session.A : session.B, fileName);
            return ResultCode.OK;
        }

        /// <summary>Whether the object of the node can be opened in its editor (the first side's adapter object).</summary>
        public static ResultCode GotoCheck(AutomationWorkingContextWrapper wcWrapper, int nodeIndex)
        {
            Session session = SessionOf(wcWrapper);
            if (session == null || nodeIndex < 0 || nodeIndex >= session.Nodes.Count || session.Nodes[nodeIndex].A == null || session.A.AddressType == Core.FileAddressType)
                return ResultCode.NotSupported;
            return CSAdapterMediator.DoEditIsSupported(Core.Index, session.A.Environment, session.Nodes[nodeIndex].A.Handle);
        }

        public static ResultCode Goto(AutomationWorkingContextWrapper wcWrapper, int nodeIndex)
        {
            ResultCode result = GotoCheck(wcWrapper, nodeIndex);
            if (result != ResultCode.OK)
                return result;
            Session session = SessionOf(wcWrapper);
            DiffNode node = session.Nodes[nodeIndex];
            return CSAdapterMediator.DoEdit(Core.Index, session.A.Environment, node.A.Handle, node.B == null ? new AutomationObjectSmartPointer() : node.B.Handle);
        }

        /// <summary>A side can take an import when it is an adapter's object or an exchange file (which is written anew).</summary>
        public static ResultCode ImportCheck(AutomationWorkingContextWrapper wcWrapper, bool importFirstToSecond)
        {
            Session session = SessionOf(wcWrapper);
            if (session == null)
                return ResultCode.KeyNotFound;
            Context target = importFirstToSecond ? session.B : session.A;
            return target.AddressType == 0 ? ResultCode.NotSupported : ResultCode.OK;
        }

        public static ResultCode Import(AutomationWorkingContextWrapper wcWrapper, bool saveTarget, [MarshalAs(UnmanagedType.LPWStr)] string saveDir,
            Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer.ImportMode mode, bool suppressDeletion, bool importFirstToSecond)
        {
            ResultCode result = ImportCheck(wcWrapper, importFirstToSecond);
            if (result != ResultCode.OK)
                return result;
            Session session = SessionOf(wcWrapper);
            Context source = importFirstToSecond ? session.A : session.B, target = importFirstToSecond ? session.B : session.A;
            Core.Mode coreMode = mode == Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer.ImportMode.OnlyNew ? Core.Mode.OnlyNew
                : mode == Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer.ImportMode.Full ? Core.Mode.Import : Core.Mode.Merge;
            if (target.AddressType == Core.FileAddressType)
            {
                Core.ImportIntoFile(session.Root, importFirstToSecond, coreMode, suppressDeletion);
                Core.WriteFile(target, target.File);
            }
            else
            {
                long read = target.Transaction;
                target.Transaction = Core.Begin(TransactionMode.ReadWrite, new[] { target.AddressType });
                result = Core.Import(source, target, coreMode, suppressDeletion);
                if (result == ResultCode.OK)
                    Core.End(target.Transaction, CSAdapterMediator.TransactionCommit, true);
                else
                    Core.End(target.Transaction, CSAdapterMediator.TransactionAbort, true);
                target.Transaction = read;
                if (result == ResultCode.OK)
                    result = Core.Load(target);
            }
            if (result == ResultCode.OK)
                session.Compare();
            return result;
        }
    }
}
