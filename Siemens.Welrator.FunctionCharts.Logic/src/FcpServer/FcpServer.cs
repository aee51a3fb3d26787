/*
 * Binds the entry points of the native FcpOptiX.dll library through P/Invoke and exposes each one
 * again as an instance method, so callers work through an FcpServer object. Every wrapper passes
 * its arguments through unchanged and returns the native result. Every call reports its status in
 * an out RESULT that no wrapper inspects, so checking it is left to the caller. The sequence flow
 * calls chain their handles: a context yields an element list, the list yields elements, and pairs
 * of elements yield dependencies. An optimizer is then created and run on an object handle.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Text;
using global::System.Runtime.InteropServices;
#pragma warning disable 1591
namespace Siemens.Welrator.FunctionCharts.FcpServer
{
    /// <summary>
    /// The class has no fields, so its instance methods carry no state of their own and any two
    /// instances reach the same native functions; whatever lasts between calls lives behind the
    /// Handle values. The declarations use the Cdecl convention, in which the caller pops the
    /// arguments, and this must match how the native library exports them or the stack is left
    /// unbalanced. CharSet.Ansi is set and ExactSpelling keeps its default of false, so when
    /// looking up each entry point the runtime may also try a name with an A suffix.
    /// </summary>
    internal class FcpServer
    {
        #region Import C-Functions. 
        #region System
        // get context from Global Handle Table
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Handle FCP_GetContext(out RESULT err, ContextID contextId);

        // get object from Global Handle Table
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Handle FCP_GetObject(out RESULT err, ObjectID objectId);

        // get first context
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Handle FCP_GetFirstContext(out RESULT err, out Iterator iter);

        // get next context
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Handle FCP_GetNextContext(out RESULT err, Iterator iter, out Iterator nextIter);

        // Create  new chart context
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Handle FCP_Context_Create(out RESULT err);

        // Delete  chart context
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Context_Delete(out RESULT err, Handle contextHandle);

        // Get ContextID  of a chart context
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern ContextID FCP_Context_GetId(out RESULT err, Handle contextHandle);

        // Change context id of a chart context
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Context_ChangeId(out RESULT err, Handle contextHandle, NodeID newContextId);


        // Set root object of a chart context
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Context_SetRoot(out RESULT err, Handle contextHandle, Handle objectHandle);

        // Get root object of a chart context
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Handle FCP_Context_GetRoot(out RESULT err, Handle contextHandle);

        // Get object from context
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Handle FCP_Context_GetObject(out RESULT err, Handle contextHandle, NodeID nodeId);

        // Get first object
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Handle FCP_Context_GetFirstObject(out RESULT err, Handle contextHandle, out Iterator iter);

        // Get next object
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Handle FCP_Context_GetNextObject(out RESULT err, Handle contextHandle, Iterator iter, out Iterator nextIter);

        // Get context
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Handle FCP_Object_GetContext(out RESULT err, Handle objectHandle);

        // Get context id
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern ContextID FCP_Object_GetContextId(out RESULT err, Handle objectHandle);

        // Get node id
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern NodeID FCP_Object_GetNodeId(out RESULT err, Handle objectHandle);

        // Get object id
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern ObjectID FCP_Object_GetId(out RESULT err, Handle objectHandle);

        // Change node id
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Object_ChangeNodeId(out RESULT err, Handle objectHandle, NodeID newNodeId);

        // Get parent node
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Handle FCP_Object_GetParent(out RESULT err, Handle objectHandle);

        // Cut parent node
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Object_CutParent(out RESULT err, Handle objectHandle);

        // Reserve n branches
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Object_ReserveBranches(out RESULT err, Handle objectHandle, int no);

        // Get no reserved branches
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int FCP_Object_GetReservedBranches(out RESULT err, Handle objectHandle);

        // Set no of current branches
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Object_SetNoOfBranches(out RESULT err, Handle objectHandle, int no);

        // Get no of current branches
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int FCP_Object_GetNoOfBranches(out RESULT err, Handle objectHandle);

        // Set child of branch n
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Object_SetChild(out RESULT err, Handle objectHandle, int no, Handle childHandle);

        // Add child at rightmost branch 0
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Object_AddChild(out RESULT err, Handle objectHandle, Handle childHandle);

        // Get child at branch n
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Handle FCP_Object_GetChild(out RESULT err, Handle objectHandle, int no);

        // Cut child at branch n
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Object_CutChild(out RESULT err, Handle objectHandle, int no);

        // Cut complete branch n
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Object_CutBranch(out RESULT err, Handle objectHandle, int no);

        // Insert branch at n
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Object_InsertBranch(out RESULT err, Handle objectHandle, int no);

        // Add branch rightmost
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Object_AddBranch(out RESULT err, Handle objectHandle);

        // Set user tag
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Object_SetUserTag(out RESULT err, Handle objectHandle, UserTag userTag);

        // Get user tag
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern UserTag FCP_Object_GetUserTag(out RESULT err, Handle objectHandle);
        #endregion

        #region Mata
        // Class name
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Object_MetaGetClassName(out RESULT err, Handle objectHandle, out StringBuffer className);

        // Get number of facets
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int FCP_Object_MetaGetNoOfAttributes(out RESULT err, Handle objectHandle);

        // Get attribute info
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Object_MetaAttributeInfo(out RESULT err, Handle objectHandle, Int16 attributeIndex, out StringBuffer attrName, out StringBuffer typeName);

        // Get attribute
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Object_AttributeValueAsString(out RESULT err, Handle objectHandle, Int16 attributeIndex, out StringBuffer attrValue);

        // Get information for branch
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Object_MetaBranchInfo(out RESULT err, Handle objectHandle, Int16 branchIndex, out StringBuffer comment);

        // Get auto comment
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_Object_GetAutoComment(out RESULT err, Handle objectHandle, out StringBuffer comment);
        #endregion

        #region FcpSequenceFlow
        //----- FcpSequenceFlow -----//
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Handle FCP_SequenceFlowElements_Create(out RESULT err, Handle contextHandle, StringBuffer name);

        /// <summary>
        /// Takes the handle returned by FCP_SequenceFlowElements_Create rather than a context
        /// handle, so the element list must be created before any of its elements. name, flag,
        /// endPriority and oldPositionInSequence all go by value, so nothing the native side does
        /// to them reaches the caller. A parameter with the same name, oldPositionInSequence,
        /// appears again as the first ref argument of FCP_SequenceFlowElement_GetProperties, next
        /// to positionInSequence.
        /// </summary>
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Handle FCP_SequenceFlowElement_Create(out RESULT err, Handle elementsHandle, StringBuffer name, ElementFlag flag, Int32 endPriority, Int32 oldPositionInSequence);

        /// <summary>
        /// Returns its six values through ref parameters instead of out, so the caller must assign
        /// every variable before the call, and their current values travel to the native side as
        /// well as back. The two bool parameters use the default P/Invoke marshalling for bool, a
        /// four-byte Win32 BOOL. The native side must therefore read and write them as four-byte
        /// integers; a one-byte native bool would need MarshalAs(UnmanagedType.U1) on them.
        /// relatedEndRoot is a Handle passed by reference, so the native call can write a handle
        /// into the caller's variable.
        /// </summary>
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_SequenceFlowElement_GetProperties(out RESULT err, Handle elementHandle, ref Int32 oldPositionInSequence, ref Int32 positionInSequence, ref Int32 flowPhaseFromEnd, ref bool isPartOfCycle, ref bool isEndRoot, ref Handle relatedEndRoot);

        /// <summary>
        /// The two element handles have separate from and to roles in the signature, so their
        /// argument order matters. Both handles are of the kind returned by
        /// FCP_SequenceFlowElement_Create, and the Handle returned here stands for the new
        /// dependency between them.
        /// </summary>
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Handle FCP_SequenceFlowDependency_Create(out RESULT err, Handle fromElementHandle, Handle toElementHandle);

        /// <summary>
        /// Takes no context, list or element handle, so the optimizer is not bound to any chart
        /// data when it is created. In the declarations shown, the optimizer receives chart data
        /// only through the objectHandle argument of FCP_SequenceFlowOptimizer_Optimize.
        /// </summary>
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern Handle FCP_SequenceFlowOptimizer_Create(out RESULT err);

        /// <summary>
        /// Receives the optimizer handle by value, so the caller's Handle variable still holds the
        /// same value after the call. Of the sequence flow entry points, only the optimizer has a
        /// delete call. Element lists, elements and dependencies have none declared here, and the
        /// only other delete in this class is for a context.
        /// </summary>
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_SequenceFlowOptimizer_Delete(out RESULT err, Handle optimizerHandle);

        /// <summary>
        /// Returns nothing, so apart from err the only sequence flow values the declarations here
        /// can read back afterwards are those of FCP_SequenceFlowElement_GetProperties. Both
        /// handles must exist before this call: the optimizer handle comes from
        /// FCP_SequenceFlowOptimizer_Create and the object handle from the chart side.
        /// </summary>
        [DllImport("FcpOptiX.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void FCP_SequenceFlowOptimizer_Optimize(out RESULT err, Handle optimizerHandle, Handle objectHandle);
        #endregion
        #endregion

        #region Wrapper. 
        #region System
        // get context from Global Handle Table
        public Handle GetContext(out RESULT err, ContextID contextId) { return FCP_GetContext(out err, contextId); }

        // get object from Global Handle Table
        public Handle GetObject(out RESULT err, ObjectID objectId) { return FCP_GetObject(out err, objectId); }

        // get first context
        public Handle GetFirstContext(out RESULT err, out Iterator iter) { return FCP_GetFirstContext(out err, out iter); }

        // get next context
        public Handle GetNextContext(out RESULT err, Iterator iter, out Iterator nextIter) { return FCP_GetNextContext(out err, iter, out nextIter); }

        // Create  new chart context
        public Handle Context_Create(out RESULT err) { return FCP_Context_Create(out err); }

        // Delete  chart context
        public void Context_Delete(out RESULT err, Handle contextHandle) { FCP_Context_Delete(out err, contextHandle); }

        // Get ContextID  of a chart context
        public ContextID Context_GetId(out RESULT err, Handle contextHandle) { return FCP_Context_GetId(out err, contextHandle); }

        // Change context id of a chart context
        public void Context_ChangeId(out RESULT err, Handle contextHandle, NodeID newContextId) { FCP_Context_ChangeId(out err, contextHandle, newContextId); }


        // Set root object of a chart context
        public void Context_SetRoot(out RESULT err, Handle contextHandle, Handle objectHandle) { FCP_Context_SetRoot(out err, contextHandle, objectHandle); }

        // Get root object of a chart context
        public Handle Context_GetRoot(out RESULT err, Handle contextHandle) { return FCP_Context_GetRoot(out err, contextHandle); }

        // Get object from context
        public Handle Context_GetObject(out RESULT err, Handle contextHandle, NodeID nodeId) { return FCP_Context_GetObject(out err, contextHandle, nodeId); }

        // Get first object
        public Handle Context_GetFirstObject(out RESULT err, Handle contextHandle, out Iterator iter) { return FCP_Context_GetFirstObject(out err, contextHandle, out iter); }

        // Get next object
        public Handle Context_GetNextObject(out RESULT err, Handle contextHandle, Iterator iter, out Iterator nextIter) { return FCP_Context_GetNextObject(out err, contextHandle, iter, out nextIter); }

        // Get context
        public Handle Object_GetContext(out RESULT err, Handle objectHandle) { return FCP_Object_GetContext(out err, objectHandle); }

        // Get context id
        public ContextID Object_GetContextId(out RESULT err, Handle objectHandle) { return FCP_Object_GetContextId(out err, objectHandle); }

        // Get node id
        public NodeID Object_GetNodeId(out RESULT err, Handle objectHandle) { return FCP_Object_GetNodeId(out err, objectHandle); }

        // Get object id
        public ObjectID Object_GetId(out RESULT err, Handle objectHandle) { return FCP_Object_GetId(out err, objectHandle); }

        // Change node id
        public void Object_ChangeNodeId(out RESULT err, Handle objectHandle, NodeID newNodeId) { FCP_Object_ChangeNodeId(out err, objectHandle, newNodeId); }

        // Get parent node
        public Handle Object_GetParent(out RESULT err, Handle objectHandle) { return FCP_Object_GetParent(out err, objectHandle); }

        // Cut parent node
        public void Object_CutParent(out RESULT err, Handle objectHandle) { FCP_Object_CutParent(out err, objectHandle); }

        // Reserve n branches
        public void Object_ReserveBranches(out RESULT err, Handle objectHandle, int no) { FCP_Object_ReserveBranches(out err, objectHandle, no); }

        // Get no reserved branches
        public int Object_GetReservedBranches(out RESULT err, Handle objectHandle) { return FCP_Object_GetReservedBranches(out err, objectHandle); }

        // Set no of current branches
        public void Object_SetNoOfBranches(out RESULT err, Handle objectHandle, int no) { FCP_Object_SetNoOfBranches(out err, objectHandle, no); }

        // Get no of current branches
        public int Object_GetNoOfBranches(out RESULT err, Handle objectHandle) { return FCP_Object_GetNoOfBranches(out err, objectHandle); }

        // Set child of branch n
        public void Object_SetChild(out RESULT err, Handle objectHandle, int no, Handle childHandle) { FCP_Object_SetChild(out err, objectHandle, no, childHandle); }

        // Add child at rightmost branch 0
        public void Object_AddChild(out RESULT err, Handle objectHandle, Handle childHandle) { FCP_Object_AddChild(out err, objectHandle, childHandle); }

        // Get child at branch n
        public Handle Object_GetChild(out RESULT err, Handle objectHandle, int no) { return FCP_Object_GetChild(out err, objectHandle, no); }

        // Cut child at branch n
        public void Object_CutChild(out RESULT err, Handle objectHandle, int no) { FCP_Object_CutChild(out err, objectHandle, no); }

        // Cut complete branch n
        public void Object_CutBranch(out RESULT err, Handle objectHandle, int no) { FCP_Object_CutBranch(out err, objectHandle, no); }

        // Insert branch at n
        public void Object_InsertBranch(out RESULT err, Handle objectHandle, int no) { FCP_Object_InsertBranch(out err, objectHandle, no); }

        // Add branch rightmost
        public void Object_AddBranch(out RESULT err, Handle objectHandle) { FCP_Object_AddBranch(out err, objectHandle); }

        // Set user tag
        public void Object_SetUserTag(out RESULT err, Handle objectHandle, UserTag userTag) { FCP_Object_SetUserTag(out err, objectHandle, userTag); }

        // Get user tag
        public UserTag Object_GetUserTag(out RESULT err, Handle objectHandle) { return FCP_Object_GetUserTag(out err, objectHandle); }
        #endregion

        #region Mata
        // Class name
        public void Object_MetaGetClassName(out RESULT err, Handle objectHandle, out StringBuffer className) { FCP_Object_MetaGetClassName(out err, objectHandle, out className); }

        // Get number of facets
        public int Object_MetaGetNoOfAttributes(out RESULT err, Handle objectHandle) { return FCP_Object_MetaGetNoOfAttributes(out err, objectHandle); }

        // Get attribute info
        public void Object_MetaAttributeInfo(out RESULT err, Handle objectHandle, Int16 attributeIndex, out StringBuffer attrName, out StringBuffer typeName) { FCP_Object_MetaAttributeInfo(out err, objectHandle, attributeIndex, out attrName, out typeName); }

        // Get attribute
        public void Object_AttributeValueAsString(out RESULT err, Handle objectHandle, Int16 attributeIndex, out StringBuffer attrValue) { FCP_Object_AttributeValueAsString(out err, objectHandle, attributeIndex, out attrValue); }

        // Get information for branch
        public void Object_MetaBranchInfo(out RESULT err, Handle objectHandle, Int16 branchIndex, out StringBuffer comment) { FCP_Object_MetaBranchInfo(out err, objectHandle, branchIndex, out comment); }

        // Get auto comment
        public void Object_GetAutoComment(out RESULT err, Handle objectHandle, out StringBuffer comment) { FCP_Object_GetAutoComment(out err, objectHandle, out comment); }

        #endregion

        #region FcpSequenceFlow
        //----- FcpSequenceFlow -----//
        public Handle SequenceFlowElements_Create(out RESULT err, Handle contextHandle, StringBuffer name) { return FCP_SequenceFlowElements_Create(out err, contextHandle, name); }
        /// <summary>
        /// Forwards all six arguments to the native create in the same order and adds no check. A
        /// handle of the wrong kind in elementsHandle is therefore passed on unchanged, and only
        /// err can show how the native side handled it.
        /// </summary>
        public Handle SequenceFlowElement_Create(out RESULT err, Handle elementsHandle, StringBuffer name, ElementFlag flag, Int32 endPriority, Int32 oldPositionInSequence) { return FCP_SequenceFlowElement_Create(out err, elementsHandle, name, flag, endPriority, oldPositionInSequence); }
        /// <summary>
        /// Passes each ref parameter straight through, so any value the native call writes lands
        /// directly in the caller's variables with no copy held in this class. err is assigned only
        /// by the native call.
        /// </summary>
        public void SequenceFlowElement_GetProperties(out RESULT err, Handle elementHandle, ref Int32 oldPositionInSequence, ref Int32 positionInSequence, ref Int32 flowPhaseFromEnd, ref bool isPartOfCycle, ref bool isEndRoot, ref Handle relatedEndRoot) { FCP_SequenceFlowElement_GetProperties(out err, elementHandle, ref oldPositionInSequence, ref positionInSequence, ref flowPhaseFromEnd, ref isPartOfCycle, ref isEndRoot, ref relatedEndRoot); }
        /// <summary>
        /// Returns the native dependency handle as it is, without looking at err first, so a caller
        /// that uses the handle must check err itself.
        /// </summary>
        public Handle SequenceFlowDependency_Create(out RESULT err, Handle fromElementHandle, Handle toElementHandle) { return FCP_SequenceFlowDependency_Create(out err, fromElementHandle, toElementHandle); }
        /// <summary>
        /// Returns the new optimizer handle without looking at err. That handle is the one later
        /// passed to SequenceFlowOptimizer_Optimize and SequenceFlowOptimizer_Delete.
        /// </summary>
        public Handle SequenceFlowOptimizer_Create(out RESULT err) { return FCP_SequenceFlowOptimizer_Create(out err); }
        /// <summary>
        /// Hands the handle to the native delete by value and leaves the caller's variable
        /// untouched. Code that holds the same handle elsewhere still sees the old value
        /// afterwards.
        /// </summary>
        public void SequenceFlowOptimizer_Delete(out RESULT err, Handle optimizerHandle) { FCP_SequenceFlowOptimizer_Delete(out err, optimizerHandle); }
        /// <summary>
        /// Forwards the optimizer and object handles in that order; swapping them still compiles,
        /// because both parameters have the type Handle.
        /// </summary>
        public void SequenceFlowOptimizer_Optimize(out RESULT err, Handle optimizerHandle, Handle objectHandle) { FCP_SequenceFlowOptimizer_Optimize(out err, optimizerHandle, objectHandle); }
        #endregion

        #endregion
    }

}
#pragma warning restore 1591
