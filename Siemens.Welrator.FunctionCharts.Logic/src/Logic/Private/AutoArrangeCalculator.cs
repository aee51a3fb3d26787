/*
 * Computes an automatic layout for a wiring chart in two stages. First it orders the chart's
 * statements with a sequence-flow optimizer server, then it hands the ordered objects to the
 * target system for placement. Arrange drives the flow. OptimizeChart collects the statements that
 * match the objects to arrange and registers them, and the wires between them, with the server. It
 * then reads the optimized order back into m_ArrangeObjects along with source and sink links.
 * m_ArrangeObjects is allocated and filled only during OptimizeChart, which also removes the
 * matched objects from the list given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.FcpServer;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Calculates the automatic arrangement of the objects of a wiring chart.
    /// </summary>
    internal sealed class AutoArrangeCalculator
    {
        /// <summary>
        /// Editor objects supplied by the caller; GetSortedStatements removes every object it
        /// matches to a chart statement, so afterwards only unmatched objects remain here.
        /// </summary>
        private IList<IWiringEditorArrangeObject> m_ObjectsToArrange;
        /// <summary>
        /// Arrange objects in optimized order; null until OptimizeChart sizes it to the number of
        /// matched statements.
        /// </summary>
        private IArrangeObject[] m_ArrangeObjects;
        private IDomainObject m_Chart;
        /// <summary>
        /// Service resolved from the chart; it supplies per-statement optimizer info and performs
        /// the final arrangement, and Arrange does nothing while it is null.
        /// </summary>
        private TargetSystem m_TargetSystem;

        #region Constructor

        public AutoArrangeCalculator(IDomainObject wiringChart, IList<IWiringEditorArrangeObject> objectsToArrange)
        {
            m_ObjectsToArrange = objectsToArrange;
            m_Chart = wiringChart;
            m_ArrangeObjects = null;
            // The service lookup happens once, here, so a chart without a TargetSystem service
            // makes every later Arrange call return false.
            this.m_TargetSystem = Tools.GetService<TargetSystem>(m_Chart);
        }
        #endregion

        #region Public Methods

        public bool Arrange(ref WiringEditorArrangeInformation arrangeInfo)
        {
            // All three inputs must be present; otherwise no arrangement is attempted and false is
            // returned without feedback.
            if (m_ObjectsToArrange != null && m_Chart != null && m_TargetSystem != null)
            {
                // Ordering must succeed first, because the target system arranges
                // m_ArrangeObjects, which only OptimizeChart fills.
                IEsResult result = OptimizeChart();
                if (result.IsOK == false)
                {
                    EsResultHelper.ShowFeedbackMessage(result, Tools.GetWorkingContext(m_Chart));
                    return false;
                }

                // The caller's arrange information is wrapped so the target system or the default
                // arrangement can write into it; only Columns and Rows are copied back afterwards.
                ArrangeInformationImplementation arrangeInfoTmp = new ArrangeInformationImplementation(arrangeInfo);

                result = m_TargetSystem.ArrangeObjects(m_ArrangeObjects, arrangeInfoTmp);

                // A null result means the target system produced no arrangement, so the
                // subnet-based default arrangement runs instead.
                if (result == null)
                {
                    DefaultArrange(arrangeInfoTmp);
                }

                arrangeInfo.Columns = arrangeInfoTmp.Columns;
                arrangeInfo.Rows = arrangeInfoTmp.Rows;
                // A null result counts as success even though the default arrangement ran, and
                // that arrangement's own result is not inspected.
                return (result == null || result.IsOK);
            }
            return false;
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Builds m_ArrangeObjects in execution order. If there are no statements, or no
        /// dependencies between them, the dictionary order is kept and the optimizer is not
        /// queried. Otherwise the server's optimized positions are read back and the source and
        /// sink links are rebuilt. Every server failure becomes an InvalidArguments result carrying
        /// a code and the chart name.
        /// </summary>
        internal IEsResult OptimizeChart()
        {
            IEsResult retVal;
            Dictionary<Int32, IWiringEditorArrangeObject> statements;
            FcpServer.FcpServer server = null;
            RESULT result;
            Handle contextHdl = new Handle();
            retVal = GetSortedStatements(out statements);
            if (!retVal.IsOK)
                return retVal;

            // The array has one slot per matched statement, and ReadResult or CopyBlocks fill it.
            m_ArrangeObjects = new IArrangeObject[statements.Count];

            // Only objects not claimed by GetSortedStatements are still in the list here, so only
            // they are moved to (-1, -1).
            foreach (IWiringEditorArrangeObject obj in m_ObjectsToArrange)
                obj.SetLocation(new Point(-1, -1));

            try
            {
                Handle rootHdl;
                try
                {
                    server = FCP_ServerFactory.createFcpServerProxy();
                    contextHdl = server.Context_Create(out result);
                }
                catch (System.DllNotFoundException)
                {
                    // A missing native server library is reported as an error result rather than
                    // propagating the exception.
                    return new EsResult(ResultCode.InvalidArguments, "7A43A6D2-E631-4F54-80FD-C10F04CEE0DD " + GetChartName());
                }

                if (!result.IsOK)
                    return new EsResult(ResultCode.InvalidArguments, "C118903B-2588-4B80-A584-94C790DC2E53 " + GetChartName());

                // All sequence-flow elements are created as children of this root, so child
                // indices later line up with the dictionary keys.
                rootHdl = server.SequenceFlowElements_Create(out result, contextHdl, new StringBuffer(GetChartName()));
                if (!result.IsOK)
                    return new EsResult(ResultCode.InvalidArguments, "4E8BF280-1BD3-4064-8B0E-3E29C5DAE538 " + GetChartName());

                retVal = DefineObjects(statements, server, rootHdl);
                // A null result means there were no statements to define, so the current order is
                // kept and the call reports success.
                if (retVal == null)
                {
                    CopyBlocks(statements);
                    return EsResult.OK;
                }
                else if (!retVal.IsOK)
                    return retVal;

                // Wires are registered only after every element exists, because dependencies are
                // looked up by child index.
                retVal = DefineDependencies(statements, server, rootHdl);
                // A null result means no dependency was created, so optimization would not change
                // the order and the dictionary order is used as is.
                if (retVal == null)
                {
                    CopyBlocks(statements);
                    return EsResult.OK;
                }
                else if (!retVal.IsOK)
                    return retVal;

                retVal = ReadResult(statements, server, rootHdl);
                // The source and sink links of the new arrange objects are rebuilt only after
                // ReadResult has placed them.
                if (retVal.IsOK)
                    UpdateDependencies(statements);
            }
            finally
            {
                // Free the context handle
                if (!contextHdl.isNull())
                    server.Context_Delete(out result, contextHdl);
            }
            return retVal;
        }

        /// <summary>
        /// Copies the dependency links collected on the editor objects onto the arrange objects
        /// that wrap them. For each arrange object it finds its editor object in the blocks, then
        /// adds the wrapper of each of that object's sources and sinks. The scan is cubic in the
        /// number of blocks, and editor objects without a wrapper are skipped.
        /// </summary>
        private void UpdateDependencies(Dictionary<Int32, IWiringEditorArrangeObject> blocks)
        {
            foreach (ArrangeObjectImplementation testBlock in m_ArrangeObjects)
            {
                foreach (IWiringEditorArrangeObject object2 in blocks.Values)
                {
                    if (testBlock.WEObject.Equals(object2))
                    {
                        foreach (IWiringEditorArrangeObject wireS in object2.Sources)
                        {
                            foreach (ArrangeObjectImplementation arrayObject in m_ArrangeObjects)
                            {
                                if (arrayObject.WEObject.Equals(wireS))
                                {
                                    testBlock.Sources.Add(arrayObject);
                                    break;
                                }
                            }
                        }

                        foreach (IWiringEditorArrangeObject wireS in object2.Sinks)
                        {
                            foreach (ArrangeObjectImplementation arrayObject in m_ArrangeObjects)
                            {
                                if (arrayObject.WEObject.Equals(wireS))
                                {
                                    testBlock.Sinks.Add(arrayObject);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs the optimizer on the element tree and stores each block at the position the
        /// optimizer assigned. The result is OK only if every child and its properties could be
        /// read. The optimizer handle is released in every case.
        /// </summary>
        private IEsResult ReadResult(Dictionary<Int32, IWiringEditorArrangeObject> blocks, FcpServer.FcpServer fcpServer, Handle elementsRootHandle)
        {
            RESULT res;
            Handle optimizer = new Handle();
            try
            {
                optimizer = fcpServer.SequenceFlowOptimizer_Create(out res);
                if (!res.IsOK)
                    return new EsResult(ResultCode.InvalidArguments, "F36445F2-FA9F-4D4F-ABAB-E48778FD81BB " + GetChartName());

                fcpServer.SequenceFlowOptimizer_Optimize(out res, optimizer, elementsRootHandle);
                FcpServer.ErrorCode errorCode = (ErrorCode)res.Code;
                // Warnings from the optimizer are accepted; any other non-OK outcome aborts with
                // an error.
                if (res.IsOK || res.Category == "WARNING")
                {
                    for (Int32 pos = 0; pos < blocks.Count; pos++)
                    {
                        // Child pos is assumed to be the element created for dictionary key pos,
                        // as DefineObjects creates them in key order.
                        Handle arrayObjectHdl = fcpServer.Object_GetChild(out res, elementsRootHandle, pos);
                        if (!res.IsOK)
                            return new EsResult(ResultCode.InvalidArguments, "82C0328F-6A6D-41E9-882A-CF8340633633 " + GetChartName());

                        // get properties
                        Int32 priority = 0;
                        Int32 pos2 = 0;
                        Int32 fixedPriority = 0;
                        bool transparent = false, isObject = false;
                        Handle statementHndl = new Handle();
                        fcpServer.SequenceFlowElement_GetProperties(out res, arrayObjectHdl, ref priority, ref pos2, ref fixedPriority, ref transparent, ref isObject, ref statementHndl);
                        if (!res.IsOK)
                            return new EsResult(ResultCode.InvalidArguments, "76C70941-6406-4972-8BAD-E8A280232023 " + GetChartName());

                        // pos2 is the optimized 1-based position. For example, child 0 reporting
                        // pos2 = 3 is stored at index 2, so the array ends up in optimized order.
                        m_ArrangeObjects[pos2 - 1] = new ArrangeObjectImplementation(blocks[pos]);
                    }
                }
                else
                {
                    return new EsResult(ResultCode.InvalidArguments, "782FC8C1-2D86-44C3-B8F6-36CD763A8DF5 " + GetChartName());
                }
            }
            finally
            {
                if (!optimizer.isNull())
                    fcpServer.SequenceFlowOptimizer_Delete(out res, optimizer);
            }
            return EsResult.OK;
        }
        /// <summary>
        /// Fills m_ArrangeObjects in the dictionary's enumeration order without optimization; used
        /// when there is nothing to optimize.
        /// </summary>
        private void CopyBlocks(Dictionary<Int32, IWiringEditorArrangeObject> blocks)
        {
            Int32 i = 0;
            foreach (KeyValuePair<Int32, IWiringEditorArrangeObject> block in blocks)
                m_ArrangeObjects[i++] = new ArrangeObjectImplementation(block.Value);
        }
        /// <summary>
        /// Creates one sequence-flow element per block, using the block key as its index. A
        /// variable block takes its statement and its own name. A program-inclusion block takes the
        /// name of its associated program. Any other block is skipped. The result is null only when
        /// the dictionary is empty.
        /// </summary>
        private IEsResult DefineObjects(Dictionary<Int32, IWiringEditorArrangeObject> blocks, FcpServer.FcpServer fcpServer, Handle elementsRootHandle)
        {
            IDomainObject stmt;
            String symInstanceName;

            foreach (KeyValuePair<Int32, IWiringEditorArrangeObject> block in blocks)
            {
                VariableRoot variable = block.Value.BlObject as VariableRoot;
                if (variable != null)
                {
                    stmt = variable.Statement;
                    symInstanceName = variable.Name;
                }
                else
                {
                    stmt = block.Value.BlObject as IDomainObject;

                    if (stmt == null || stmt.GetObjectType().Id != DomainObjectIds.ProgramInclusion.Type)
                        continue;

                    IDomainObject symInstanceObject = stmt.GetLinkedObject(DomainObjectIds.ProgramInclusion.Relations.AssociatedProgram);
                    symInstanceName = symInstanceObject.Name;
                }
                
                Int32 index = block.Key;
                // The target system decides where the statement must run and its priority, which
                // become the element flag and the priority passed to the server.
                OptimizerInfo optimizerInfo = m_TargetSystem.GetChartOptimizerInfo(stmt);
                ElementFlag elementFlag;
                switch (optimizerInfo.Positioning)
                {
                    case FlowPositioning.AtBegin:
                        elementFlag = ElementFlag.ExecuteAtBegin;
                        break;
                    case FlowPositioning.AtEnd:
                        elementFlag = ElementFlag.ExecuteAtEnd;
                        break;
                    case FlowPositioning.AtEndOfCycle:
                        elementFlag = ElementFlag.ExecuteAtEndOfCycle;
                        break;
                    // Fixed positioning maps to the default flag, so the element is ordered only
                    // by priority and dependencies.
                    case FlowPositioning.Fixed:
                        elementFlag = ElementFlag.Default;
                        break;
                    // An unknown positioning value aborts the whole definition with an error.
                    default:
                        return new EsResult(ResultCode.InvalidArguments, "90A8C1DB-D31C-462F-9187-1E9703E749C9 " + GetChartName());
                }

                Handle statementHdl = fcpServer.SequenceFlowElement_Create(out RESULT res, elementsRootHandle, new StringBuffer(symInstanceName), elementFlag, optimizerInfo.Priority, index);
                if (!res.IsOK)
                    return new EsResult(ResultCode.InvalidArguments, "90D9065C-BE17-46B3-AD6B-990171FE8B5D " + GetChartName());
            }

            return blocks.Count > 0 ? EsResult.OK : null;
        }
        /// <summary>
        /// Registers one server dependency per distinct source-to-sink pair of statements joined by
        /// a wire. The same pair is also recorded on the editor objects' Sources and Sinks. The
        /// result is null if wires exist but none produced a dependency. It is OK when there are no
        /// wires at all, so in that case the optimizer still runs.
        /// </summary>
        private IEsResult DefineDependencies(Dictionary<Int32, IWiringEditorArrangeObject> blocks, FcpServer.FcpServer fcpServer, Handle elementsRootHandle)
        {
            int countDependencies = 0;
            using (IDomainObjectCollection wires = m_Chart.GetLinkedObjects(DomainObjectIds.WiringChart.Relations.IOAssignments))
            {
                if (wires == null ||
                    wires.Count == 0)
                    return EsResult.OK;

                Dictionary<UInt64, bool> checkMap = new Dictionary<UInt64, bool>();

                foreach (IDomainObject wire in wires)
                {
                    Int32 source = -1;
                    Int32 sink = -1;
                    IDomainObject sourceObject = null;
                    IDomainObject sinkObject = null;

                    IDomainObject src = wire.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SourceExpression);
                    IDomainObject snk = wire.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SinkExpression);

                    if (snk != null && src != null)
                    {
                        // only wires that are not linked to output parameters are of interest
                        if (wire.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SinkCfc) == null)
                        {
                            // get the statements the wire is connected to
                            // if wire is connected to a data member, take the parent object instead
                            if (src.GetObjectType().IsTypeOf(DomainObjectIds.VariableMember.Type))
                            {
                                sourceObject = src;
                                while (sourceObject.GetObjectType().Id == DomainObjectIds.VariableMember.Type)
                                    sourceObject = sourceObject.GetParent();
                            }
                            else if (src.GetObjectType().IsTypeOf(DomainObjectIds.IOVariable.Type))
                            {
                                sourceObject = src;
                                while (sourceObject != null && sourceObject.GetObjectType().Id != DomainObjectIds.Statement.Type) sourceObject = sourceObject.GetParent();
                            }

                            if (snk.GetObjectType().IsTypeOf(DomainObjectIds.VariableMember.Type))
                            {

                                sinkObject = snk;
                                while (sinkObject.GetObjectType().Id == DomainObjectIds.VariableMember.Type) sinkObject = sinkObject.GetParent();
                            }
                            else if (snk.GetObjectType().IsTypeOf(DomainObjectIds.IOVariable.Type))
                            {
                                sinkObject = snk;
                                while (sinkObject != null && sinkObject.GetObjectType().Id != DomainObjectIds.Statement.Type) sinkObject = sinkObject.GetParent();
                            }

                            // Self-wires are skipped, since a statement cannot depend on itself.
                            if (sourceObject != null &&
                                sinkObject != null &&
                                !sourceObject.Equals(sinkObject))
                            {
                                // Get the statements
                                KeyValuePair<Int32, IWiringEditorArrangeObject> sourceBlock = FindBlock(blocks, sourceObject);
                                KeyValuePair<Int32, IWiringEditorArrangeObject> sinkBlock = FindBlock(blocks, sinkObject);

                                if (sourceBlock.Value != null && sinkBlock.Value != null)
                                {
                                    source = sourceBlock.Key;
                                    sink = sinkBlock.Key;

                                    Boolean check;
                                    // The two keys are combined into one dedupe key. For example,
                                    // source 2 and sink 5 give 2 * 4294967295 + 5 = 8589934595, so
                                    // a second wire between the same statements is counted once.
                                    UInt64 hash = ((UInt64)source) * 0xffffffff + ((UInt64)sink);
                                    if (!checkMap.TryGetValue(hash, out check))
                                    {
                                        checkMap.Add(hash, true);

                                        // The key doubles as the child index because elements were
                                        // created under the root in key order.
                                        Handle statement1 = fcpServer.Object_GetChild(out RESULT res, elementsRootHandle, source);
                                        if (!res.IsOK)
                                            return new EsResult(ResultCode.InvalidArguments, "4373E2B2-372F-480A-AD5F-4D538936DF07 " + GetChartName());
                                        Handle statement2 = fcpServer.Object_GetChild(out res, elementsRootHandle, sink);
                                        if (!res.IsOK)
                                            return new EsResult(ResultCode.InvalidArguments, "3C4A95BA-0D91-4B5C-AF32-2F5568DD3930 " + GetChartName());

                                        fcpServer.SequenceFlowDependency_Create(out res, statement1, statement2);
                                        if (!res.IsOK)
                                            return new EsResult(ResultCode.InvalidArguments, "22B26330-3E8D-4433-AB31-F75B783A14D4 " + GetChartName());

                                        ++countDependencies;
                                        sinkBlock.Value.Sources.Add(sourceBlock.Value);
                                        sourceBlock.Value.Sinks.Add(sinkBlock.Value);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A wire missing either its source or sink expression fails the whole
                        // call.
                        return new EsResult(ResultCode.InvalidArguments, "EEC26054-3A8B-4631-A48B-785938ACA7AA " + GetChartName());
                    }

                }// foreach (IDomainObject wire in wires)
            }

            return countDependencies > 0 ? EsResult.OK : null;
        }
        /// <summary>
        /// Finds the block whose business object is the given variable root, or the statement
        /// associated with the given program. It returns a pair with key -1 and a null value when
        /// no link or no match exists, and callers test the value for null.
        /// </summary>
        private KeyValuePair<Int32, IWiringEditorArrangeObject> FindBlock(Dictionary<Int32, IWiringEditorArrangeObject> blocks, IDomainObject block)
        {
            IDomainObject stmt = block as VariableRoot;
            if (stmt == null)
                stmt = block.GetLinkedObject(DomainObjectIds.Program.Relations.AssociatedStatement);

            KeyValuePair<Int32, IWiringEditorArrangeObject> retVal = new KeyValuePair<Int32, IWiringEditorArrangeObject>(-1, null);

            if (stmt == null)
                return retVal;

            foreach (KeyValuePair<Int32, IWiringEditorArrangeObject> arrangeObject in blocks)
            {
                if (arrangeObject.Value.BlObject.Equals(stmt))
                {
                    retVal = arrangeObject;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Collects the chart's statements in chart order, keyed 0, 1, 2 and so on. Program
        /// inclusions are matched directly and other statements through their associated variable,
        /// against the objects to arrange. Each matched object is removed from that list so it can
        /// match only once. This always returns OK, with an empty dictionary when the chart has no
        /// statements.
        /// </summary>
        private IEsResult GetSortedStatements(out Dictionary<Int32, IWiringEditorArrangeObject> blocks)
        {
            Int32 pos = 0;

            blocks = new Dictionary<Int32, IWiringEditorArrangeObject>();

            using (IDomainObjectCollection children = m_Chart.GetLinkedObjects(DomainObjectIds.WiringChart.Relations.Statements))
            {
                if (children == null || children.Count == 0)
                    return EsResult.OK;

                IDomainObject object2;

                foreach (IDomainObject statement in children)
                {
                    if (statement.GetObjectType().Id == DomainObjectIds.ProgramInclusion.Type)
                    {
                        object2 = statement;
                    }
                    else
                    {
                        object2 = statement.GetLinkedObject(DomainObjectIds.Invocation.Relations.AssociatedVariable);
                    }

                    if (object2 != null)
                    {
                        // Find the statement in the list of objects to arrange
                        for (Int32 i = 0; i < m_ObjectsToArrange.Count; i++)
                        {
                            if (m_ObjectsToArrange[i].BlObject.Equals(object2))
                            {
                                // Keys come from a counter that grows only on a match, so they
                                // stay consecutive even when statements are skipped.
                                blocks.Add(pos++, m_ObjectsToArrange[i]);
                                m_ObjectsToArrange.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
            }

            return EsResult.OK;
        }

        /// <summary>
        /// The chart representative's name is appended to every error code so the feedback message
        /// identifies the chart.
        /// </summary>
        private String GetChartName()
        {
            return m_Chart.GetRepresentative().Name;
        }

        /// <summary>
        /// Fallback layout through SubnetManager over the already ordered m_ArrangeObjects, writing
        /// into the given arrange information.
        /// </summary>
        private IEsResult DefaultArrange(IArrangeInformation arrangeInformation)
        {
            IEsResult retVal;
            SubnetManager manager = new SubnetManager();
            retVal = manager.Arrange(m_ArrangeObjects, arrangeInformation);
            return retVal;

        }

        #endregion Private Methods
    }//End of AutoArrangeCalculator class

}//End of namespace
