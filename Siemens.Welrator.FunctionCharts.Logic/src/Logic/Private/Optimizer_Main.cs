/*
 * Reorders either the statements of a chart or the static chart-variable section of a declarations
 * object using a native sequence-flow optimizer reached through an FCP server proxy, then applies
 * the positions it returns. Both entry points make the same calls in the same order: create the
 * proxy and a context, create a sequence container, add one flow element per item with a 1-based
 * index, and add one dependency per distinct source/sink index pair taken from IO assignments.
 * They then create and run the optimizer, read each element's new position into a permutation
 * array, and pass it to ChangeSequence. The helper methods map an assignment endpoint to the
 * owning statement or root chart, which is how each endpoint gets its index. A finally block
 * deletes whichever optimizer and context handles were created.
 */
using Siemens.Automation.AdvancedProtection;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices.Factories;
using Siemens.Automation.DomainServices.Interfaces;
using Siemens.Automation.ReleaseManagement.Factory;
using Siemens.Automation.Utilities;
using Siemens.Welrator.Dcs.Common.Tracing.Managed.API;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.TIAInterfaces;
using Siemens.Welrator.Fupla.EsHelper;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.FcpServer;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.STDataElementPool;
using Siemens.Welrator.STDataElementPool.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using TiaHmiPlcIndependentBase;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal static class Optimizer_Main
    {
        /// <summary>
        /// Byte size of one packed ObjectDefinition: three 4-byte ints (12), three 1-byte flags (3)
        /// and one 2-byte short (2) add up to 17, which matches the struct only because Pack = 1
        /// removes all padding.
        /// </summary>
        internal const int ObjectStructLength = 3 * 4 + 3 * 1 + 2;

        /// <summary>
        /// Sequential layout with Pack = 1 fixes field order and byte offsets for marshalling;
        /// changing any field's type or order also changes ObjectStructLength.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct ObjectDefinition
        {
            public int objectId;
            public int originalPosition;
            public byte setRoot; //actually bool, but we have problems to marshal it on x64
            public byte setBegin;
            public byte setEnd;
            /// <summary>
            /// The single 2-byte field; it is the "+ 2" term of ObjectStructLength.
            /// </summary>
            public short rootPriority;
            public int errorId;
        }

        /// <summary>
        /// Byte size of one packed Dependency: three 4-byte ints, 12 bytes.
        /// </summary>
        internal const int DependencyStructLength = 3 * 4;

        /// <summary>
        /// Packed the same way as ObjectDefinition, so its size is exactly DependencyStructLength.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct Dependency
        {
            public int objectIdSource;
            public int objectIdSink;
            public int errorId;
        }

        /// <summary>
        /// Byte size of a record of three 4-byte values, 12 bytes.
        /// </summary>
        internal const int ResultStructLength = 3 * 4;

        /// <summary>
        /// Reorders the Statements relation of a CFC chart so that each statement feeding another
        /// through an IO assignment runs before it, while respecting the target system's start/end
        /// placement and priority. Failures come back as an error result tagged with a fixed
        /// identifier and usually the chart name. A chart with fewer than two statements is left
        /// unchanged and returns OK.
        /// </summary>
        internal static IEsResult Optimize_Chart(ISequenceControl chart)
        {
            using (EsLog.FunctionTracer2 tracer = new EsLog.FunctionTracer2("Optimize_Chart '" + chart.GetRepresentative().Name + "'", TraceHelper.tracer_FCP_OPT_MAIN))
            {
                // This type check runs before the try block, so returning here needs no cleanup.
                if(!DomainObjectTools.IsTypeOf(chart, DomainObjectIds.Cfc.Type))
                {
                    return new EsResult(ResultCode.EncounteredError, "9C786CAE-CEBB-42D2-B737-33B164F2FED2");
                }

                // The handles start empty and are replaced only by a successful create call, so
                // the finally block can tell which ones to delete.
                FcpServer.FcpServer server = null;
                Handle hContext = new Handle();
                Handle hSequence = new Handle();
                Handle hOptimizer = new Handle();
                RESULT ret;
                int count;
                Dictionary<IDomainObject, int> dics;

                try
                {
                    // The proxy and context are created inside this inner try so that a missing
                    // native library becomes an error result rather than an exception; hContext
                    // then stays empty and the finally block does not use the null server.
                    try
                    {
                        server = FCP_ServerFactory.createFcpServerProxy();
                        hContext = server.Context_Create(out ret);
                    }
                    catch (DllNotFoundException)
                    {
                        return new EsResult(ResultCode.EncounteredError,
                                            "F661A410-4E46-429A-98D8-FB941930FF20 " + chart.GetRepresentative().Name);
                    }

                    if (!ret.IsOK)
                    {
                        return new EsResult(ResultCode.EncounteredError,
                                            "2C115B73-B391-406F-BDDF-04A0B47839C4 " + chart.GetRepresentative().Name);
                    }

                    // The container is named after the chart; elements are added to it in
                    // statement order and are later fetched back by zero-based child index.
                    hSequence = server.SequenceFlowElements_Create(out ret, hContext,
                                                                   new StringBuffer(chart.GetRepresentative().Name));
                    if (!ret.IsOK)
                    {
                        return new EsResult(ResultCode.EncounteredError,
                                            "56F734FE-5021-4397-BAE0-A5930174C31C " + chart.GetRepresentative().Name);
                    }

                    using (IDomainObjectCollection statements = chart.GetLinkedObjects(DomainObjectIds.WiringChart.Relations.Statements))
                    {
                        // With zero or one statement there is nothing to reorder; this return
                        // still passes through the finally block, which deletes the context.
                        if ((statements == null) || (statements.Count < 2))
                        {
                            return EsResult.OK;
                        }

                        count = statements.Count;

                        // The chart's target system supplies the per-statement positioning and
                        // priority used below.
                        TargetBroker broker = TargetBroker.Load(Tools.GetWorkingContext((IServiceProvider)chart));
                        TargetSystem tarSys = broker.GetTargetSystem(chart);
                        dics = new Dictionary<IDomainObject, int>();
                        // i is 1-based. It is both the value stored in dics and the last argument
                        // of SequenceFlowElement_Create, so the element for statements[i - 1]
                        // becomes child i - 1 of hSequence.
                        for (int i = 1; i <= count; i++)
                        {
                            IDomainObject statement;

                            // The dictionary key is the associated program for a program inclusion
                            // and the associated variable for every other statement.
                            if (DomainObjectTools.IsTypeOf(statements[i - 1], DomainObjectIds.ProgramInclusion.Type))
                            {
                                statement = statements[i - 1].GetLinkedObject(DomainObjectIds.ProgramInclusion.Relations.AssociatedProgram);
                            }
                            else
                            {
                                statement = statements[i - 1].GetLinkedObject(DomainObjectIds.Invocation.Relations.AssociatedVariable);
                            }
                            // Dictionary.Add throws ArgumentException when two statements resolve
                            // to the same object.
                            dics.Add(statement, i);
                            string id = statement.Name;
                            OptimizerInfo info = tarSys.GetChartOptimizerInfo(statements[i - 1]);

                            ElementFlag flag;

                            // Each known positioning maps to one element flag. Any other value
                            // returns an error before the element is created.
                            switch (info.Positioning)
                            {
                                case FlowPositioning.AtStart:
                                    flag = ElementFlag.ExecuteAtBegin;
                                    break;
                                case FlowPositioning.AtEnd:
                                    flag = ElementFlag.ExecuteAtEnd;
                                    break;
                                case FlowPositioning.AtEndOfCycle:
                                    flag = ElementFlag.ExecuteAtEndOfCycle;
                                    break;
                                case FlowPositioning.Normal:
                                    flag = ElementFlag.Default;
                                    break;
                                default:
                                    return new EsResult(ResultCode.EncounteredError, "8720D28A-9647-46C5-A1A7-3E21F8935874 " + chart.GetRepresentative().Name);
                            }

                            // The returned handle is not kept, because elements are looked up
                            // again by index when dependencies are added.
                            Handle statementHandle = server.SequenceFlowElement_Create(out ret, hSequence, new StringBuffer(id), flag, info.Priority, i);
                            if (!ret.IsOK)
                            {
                                return new EsResult(ResultCode.EncounteredError,
                                                    "EF231780-54F4-424E-82DC-A2D18FA010A3 " + chart.GetRepresentative().Name);
                            }
                        }
                    }


                     // Second pass: each IO assignment of the chart becomes an ordering dependency
                     // between the statements that own its source and its sink.
                     using (IDomainObjectCollection expressions = chart.GetLinkedObjects(DomainObjectIds.WiringChart.Relations.IOAssignments))
                     {
                         if ((expressions != null) && (expressions.Count != 0))
                         {

                             // Records each (source, sink) index pair already turned into a
                             // dependency, so several assignments between the same two statements
                             // create only one.
                             HashSet<ulong> crossChartReferenceStatementPairSet = new HashSet<ulong>();


                             IDomainObject parent = chart.GetParent();

                             foreach (IDomainObject expression in expressions)
                             {
                                 // Text blocks in this relation carry no connection and are
                                 // skipped.
                                 if (!DomainObjectTools.IsTypeOf(expression, DomainObjectIds.TextBlock.Type))
                                 {

                                     // Both indexes stay -1 unless the endpoint resolves to a
                                     // statement that is a key of dics.
                                     int sourceIdx = -1, sinkIdx = -1;
                                     IDomainObject sourceStatementInSameChart = null, sinkStatementInSameChart = null;


                                     // A null source or sink ends the whole method with an error
                                     // result, not just this assignment.
                                     IDomainObject varSource = expression.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SourceExpression);
                                     IDomainObject varSink = expression.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SinkExpression);

                                     //here we need either a statement or the chart with the reference chart inside
                                     if ((varSource == null) || (varSink == null))
                                     {
                                         return new EsResult(ResultCode.EncounteredError,
                                                             "C0866349-E53A-410B-972F-AB3A82FD880C " + chart.GetRepresentative().Name);
                                     }

                                     // Assignments whose source is an IO variable, external
                                     // variable, symbolic reference, or a hard reference whose
                                     // representative is the chart's parent are skipped without a
                                     // dependency, and their sink is never examined.
                                     if (   DomainObjectTools.IsTypeOf(varSource, DomainObjectIds.IOVariable.Type)
                                         || DomainObjectTools.IsTypeOf(varSource, DomainObjectIds.ExternalVariable.Type)
                                         || DomainObjectTools.IsTypeOf(varSource, DomainObjectIds.SymbolicReference.Type)
                                         || (DomainObjectTools.IsTypeOf(varSource, DomainObjectIds.HardReference.Type) && (varSource.GetRepresentative().Equals(parent))))
                                     {
                                         //this is not supported right now.
                                         continue;
                                     }


                                     // An endpoint that IsMemberInReferenceChart places in the
                                     // parent is resolved upward: a variable member to its
                                     // VariableRoot, otherwise (a hard reference) to its
                                     // Statement. Any other endpoint goes through
                                     // GetProxyChartInReferenceChart, which finds the statement
                                     // sitting directly under the parent.
                                     if (IsMemberInReferenceChart(varSource, parent))
                                     {
                                         if (DomainObjectTools.IsTypeOf(varSource, DomainObjectIds.VariableMember.Type))
                                         {
                                             sourceStatementInSameChart = DomainObjectTools.FindParent(varSource, DomainObjectIds.VariableRoot.Type, false);
                                         }
                                         else
                                         {
                                             sourceStatementInSameChart = DomainObjectTools.FindParent(varSource, DomainObjectIds.Statement.Type, false);
                                         }
                                     }
                                     else
                                     {
                                         sourceStatementInSameChart = GetProxyChartInReferenceChart(varSource, parent);


                                     }

                                     // On a miss, TryGetValue writes 0 into sourceIdx. Resetting
                                     // it to -1 is what lets the check below catch a resolved
                                     // object that is not one of this chart's statements.
                                     if ((sourceStatementInSameChart != null) && (!dics.TryGetValue(sourceStatementInSameChart, out sourceIdx)))
                                     {
                                         sourceIdx = -1;
                                     }


                                     if (IsMemberInReferenceChart(varSink, parent))
                                     {
                                         if (DomainObjectTools.IsTypeOf(varSink, DomainObjectIds.VariableMember.Type))
                                         {
                                             sinkStatementInSameChart = DomainObjectTools.FindParent(varSink, DomainObjectIds.VariableRoot.Type, false);
                                         }
                                         else
                                         {
                                             sinkStatementInSameChart = DomainObjectTools.FindParent(varSink, DomainObjectIds.Statement.Type, false);
                                         }
                                     }
                                     else
                                     {
                                         sinkStatementInSameChart = GetProxyChartInReferenceChart(varSink, parent);

                                     }

                                     // Same reset as for the source, so a sink that is not in dics
                                     // cannot pass as index 0.
                                     if ((sinkStatementInSameChart != null) && (!dics.TryGetValue(sinkStatementInSameChart, out sinkIdx)))
                                     {
                                         sinkIdx = -1;
                                     }


                                     // Any endpoint that cannot be tied to a statement of this
                                     // chart fails the whole optimization instead of being
                                     // skipped.
                                     if ((sourceIdx == -1) || (sinkIdx == -1))
                                     {
                                         return new EsResult(ResultCode.EncounteredError,
                                                             "46AD1B26-A93F-4375-8285-25A4AE2A2C92 " + chart.GetRepresentative().Name);
                                     }


                                     // An assignment between two members of the same statement
                                     // adds no dependency.
                                     if (sourceIdx != sinkIdx)
                                     {
                                         // the are both in the same chart, so we add a dependency.
                                         ulong shiftedSourceIdx = ((ulong) sourceIdx) << 32;

                                         ulong major = shiftedSourceIdx | (ulong) sinkIdx;

                                         // HashSet.Add returns false for a pair already present,
                                         // so repeated pairs skip the server calls.
                                         if (crossChartReferenceStatementPairSet.Add(major))
                                         {
                                             // Children of hSequence are zero-based, so the
                                             // 1-based index is reduced by one.
                                             Handle statementHandleSource = server.Object_GetChild(out ret, hSequence, sourceIdx - 1);
                                             if (!ret.IsOK)
                                             {
                                                 return new EsResult(ResultCode.EncounteredError,
                                                                     "057D1346-39E1-4C30-A9DC-EBBAAA032E49 " +
                                                                     chart.GetRepresentative().Name);
                                             }

                                             Handle statementHandleSink = server.Object_GetChild(out ret, hSequence, sinkIdx - 1);
                                             if (!ret.IsOK)
                                             {
                                                 return new EsResult(ResultCode.EncounteredError,
                                                                     "884D9B2A-DA1C-45A3-B3E4-E445876B7C60 " +
                                                                     chart.GetRepresentative().Name);
                                             }

                                             // The first handle is the source and the second the
                                             // sink, so the dependency states that the source
                                             // statement comes first.
                                             server.SequenceFlowDependency_Create(out ret, statementHandleSource,
                                                                                  statementHandleSink);
                                             if (!ret.IsOK)
                                             {
                                                 return new EsResult(ResultCode.EncounteredError,
                                                                     "40768B8D-E996-4321-A51E-AD7F82338FDD " +
                                                                     chart.GetRepresentative().Name);
                                             }
                                         }
                                     }
                                 }

                             }
                         }
                     }


                    // The optimizer is created only after every element and dependency has been
                    // added to hSequence.
                    hOptimizer = server.SequenceFlowOptimizer_Create(out ret);
                    if (!ret.IsOK)
                    {
                        return new EsResult(ResultCode.EncounteredError, "A82591E0-5766-4AB7-B567-C6700B86A84D " + chart.GetRepresentative().Name);
                    }

                    // The code cast from ret selects the branch below. OK leads to reading new
                    // positions, Warning_FlowPositionsNotChanged is treated as success without
                    // reordering, and every other code is an error.
                    server.SequenceFlowOptimizer_Optimize(out ret, hOptimizer, hSequence);

                    FcpServer.ErrorCode result1 = (FcpServer.ErrorCode)ret.Code;

                    switch (result1)
                    {
                        case FcpServer.ErrorCode.OK:
                            {
                                // positionArray[newSlot] holds the element's old zero-based index.
                                // Example: three elements reading back positions 2, 3, 1 give {2,
                                // 0, 1}, so slot 0 takes old statement 2.
                                int[] positionArray = new int[count];

                                for (int uCounter = 0; uCounter < count; uCounter++)
                                {

                                    // uCounter is the creation order, so child uCounter is the
                                    // element for statements[uCounter].
                                    Handle pointer = server.Object_GetChild(out ret, hSequence, uCounter);
                                    if (!ret.IsOK)
                                    {
                                        return new EsResult(ResultCode.EncounteredError, "4954006A-3BAE-4667-9E6A-A9810B0159C2 " + chart.GetRepresentative().Name);
                                    }

                                    int objId = 0;
                                    int position = 0;
                                    int priority = 0;
                                    bool setBegin = false;
                                    bool setEnd = false;
                                    Handle execSequenceHandle = default(Handle);
                                    server.SequenceFlowElement_GetProperties(out ret, pointer, ref objId, ref position, ref priority, ref setBegin, ref setEnd, ref execSequenceHandle);
                                    if (!ret.IsOK)
                                    {
                                        return new EsResult(ResultCode.EncounteredError, "DD4B8890-29BA-4DF7-8E31-FDD10AC7104D " + chart.GetRepresentative().Name);
                                    }

                                    // position is the 1-based place the optimizer assigned; a
                                    // value outside 1..count would throw IndexOutOfRangeException
                                    // here.
                                    positionArray[position - 1] = uCounter; // shift start from 1 to 0 for later usage
                                }

                                // Applies the permutation to the Statements relation starting at
                                // index 0, which matches the whole-chart indexes built above.
                                IEsResult newRes = chart.ChangeSequence(DomainObjectIds.WiringChart.Relations.Statements, positionArray, 0, true);
                                if (newRes.IsOK)
                                {
                                    // After a successful reorder, control jumps into the warning
                                    // case so the loupe-chart step runs in both outcomes.
                                    goto case FcpServer.ErrorCode.Warning_FlowPositionsNotChanged;
                                }
                                return newRes;
                            }

                        default:
                            return new EsResult(ResultCode.EncounteredError, "7EE50640-209D-4FB6-A4CA-417BE847AB2E " + chart.GetRepresentative().Name);

                        case FcpServer.ErrorCode.Warning_FlowPositionsNotChanged:
                            // Only for loupe charts, the statement now last in the list is made
                            // the insert position.
                            if (DomainObjectTools.IsTypeOf(chart, DomainObjectIds.LoupeChart.Type))
                            {
                                //according to documentation:
                                //the "hen-ei" case - trying to give a solution in all cases.
                                //Both statements are at the start, so there remains nothing to do.
                                //But the found nature of the problem was NoInsertPos at Start/End combination.
                                //But the code loops now recognize the need of an InsertPos. The usual situation where
                                //this happens is a chart which call procedures, but has no insert position because all statements
                                //are bound to the start.
                                using (IDomainObjectCollection stats = chart.GetLinkedObjects(DomainObjectIds.WiringChart.Relations.Statements))
                                {
                                    // The collection is read again after ChangeSequence, so it
                                    // reflects the new order.
                                    int statementsCount = stats.Count;

                                    // firstStat is the last entry of the collection. It is null
                                    // when the list is empty or that entry is not an IStatement,
                                    // and then nothing is changed.
                                    IStatement firstStat = statementsCount > 0 ? stats[statementsCount - 1] as IStatement : null;

                                    if (firstStat != null)
                                    {
                                        // A failure here is returned as is, although the reorder
                                        // has already been applied.
                                        var esResult = firstStat.SetAsInsertPosition();
                                        if (!esResult.IsOK)
                                        {
                                            return esResult;
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
                finally
                {
                    // Runs on every exit from the try block, including the early OK returns. Only
                    // handles that were created are deleted, the optimizer before the context.
                    if (!hOptimizer.isNull())
                    {
                        server.SequenceFlowOptimizer_Delete(out ret, hOptimizer);
                    }

                    if (!hContext.isNull())
                    {
                        server.Context_Delete(out ret, hContext);
                    }
                }
                // Reached after the OK path, the warning path or the loupe-chart step has finished
                // without an error.
                return EsResult.OK;
            }
        }

        /// <summary>
        /// Reorders the chart variables in the static section of a Declarations object's
        /// OrderedPrograms relation, using the same optimizer sequence as Optimize_Chart.
        /// Dependencies come from the IO assignments of the declaration's parent, each endpoint
        /// mapped to its outermost statement. It returns OK without running the optimizer when the
        /// section holds fewer than two entries, the parent has no assignments, or no dependency
        /// was created.
        /// </summary>
        internal static IEsResult Optimize_ChartSequence(ISequenceControl declaration)
        {
            using (EsLog.FunctionTracer2 tracer = new EsLog.FunctionTracer2("Optimize_ChartSequence", TraceHelper.tracer_FCP_OPT_MAIN))
            {

                FcpServer.FcpServer server = null;
                Handle hContext = new Handle();
                Handle hSequence = new Handle();
                Handle hOptimizer = new Handle();
                RESULT ret;
                int startIdx;
                int count;
                Dictionary<IDomainObject, int> chartVarIndexMap;

                try
                {
                    // This check sits inside the try; server is still null and all handles are
                    // empty, so the finally block does nothing on this path.
                    if ((declaration == null) || (declaration.GetObjectType().Id != DomainObjectIds.Declarations.Type))
                    {
                        return new EsResult(ResultCode.EncounteredError, "EF815F68-7973-49C5-80F5-F1CF0D0A873A");
                    }

                    using (IDomainObjectCollection chartVars = declaration.GetLinkedObjects(DomainObjectIds.Declarations.Relations.OrderedPrograms))
                    {
                        //here we should find out where chart vars start and where the end
                        int startPos = Declarations.GetSectionPos(OrgUnitKind.Static);

                        // count is the distance between the two indexes FindSection returns, and
                        // the entries processed are chartVars[startIdx] through chartVars[startIdx
                        // + count - 1]. Example: startIdx 4 and endIdx 7 give three entries at 4,
                        // 5 and 6.
                        startIdx = Declarations.FindSection(chartVars, startPos);
                        int endIdx = Declarations.FindSection(chartVars, startPos + 1);

                        count = endIdx - startIdx;

                        // Fewer than two entries, including a negative difference, means nothing
                        // to reorder; this return happens before the server proxy is created.
                        if (count < 2)
                        {
                            return EsResult.OK;
                        }

                        try
                        {
                            server = FCP_ServerFactory.createFcpServerProxy();
                            hContext = server.Context_Create(out ret);
                        }
                        catch (DllNotFoundException)
                        {
                            return new EsResult(ResultCode.EncounteredError,
                                                "F46C33E0-9DEF-4FB8-B56C-747B86C17BE6");
                        }

                        if (!ret.IsOK)
                        {
                            return new EsResult(ResultCode.EncounteredError,
                                                "DB05280D-27EE-44C4-8647-4D84FC6176F3");
                        }

                        // One container for the whole section; its name is the fixed string
                        // "Resource" rather than an object name.
                        hSequence = server.SequenceFlowElements_Create(out ret, hContext, new StringBuffer("Resource"));
                        if (!ret.IsOK)
                        {
                            return new EsResult(ResultCode.EncounteredError,
                                                "AB94C379-F2F4-4566-AE57-AA08477C77E2");
                        }

                        chartVarIndexMap = new Dictionary<IDomainObject, int>(count);

                        // Element i (1-based) stands for chartVars[startIdx + i - 1] and becomes
                        // child i - 1 of hSequence.
                        for (int i = 1; i <= count; i++)
                        {
                            IDomainObject chartVar = chartVars[startIdx + i - 1];

                            // Add throws if the same object appears twice in the section.
                            chartVarIndexMap.Add(chartVar, i);

                            string id = chartVar.Name;


                            // Every chart variable gets the default flag and priority 0, so only
                            // the dependencies below shape the order.
                            ElementFlag flag = ElementFlag.Default;
                            int printPriority = 0;

                            Handle varHandle = server.SequenceFlowElement_Create(out ret, hSequence, new StringBuffer(id), flag, printPriority, i);
                            if (!ret.IsOK)
                            {
                                return new EsResult(ResultCode.EncounteredError,
                                                    "2DF42057-B220-474C-A474-928A4DA84011");
                            }
                        }
                    }

                    // The assignments are read from the declaration's parent, not from the
                    // declaration itself.
                    IDomainObject parent = declaration.GetParent();

                    using (IDomainObjectCollection dependency = parent.GetLinkedObjects(DomainObjectIds.WiringChart.Relations.IOAssignments))
                    {
                        if ((dependency != null) && (dependency.Count != 0))
                        {

                            // Counts dependencies actually created; zero means the method returns
                            // OK without creating the optimizer.
                            int count2 = 0;

                            HashSet<ulong> englobedPairSet = new HashSet<ulong>();


                            foreach (IDomainObject root in dependency)
                            {
                                ulong major;

                                if (DomainObjectTools.IsTypeOf(root, DomainObjectIds.TextBlock.Type))
                                {
                                    continue;
                                }


                                IDomainObject sourceObj = root.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SourceExpression);
                                IDomainObject sinkObj = root.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SinkExpression);

                                IDomainObject sourceVader = null;
                                IDomainObject sinkVader = null;



                                // Each endpoint's representative is mapped by GetRootChart to its
                                // outermost enclosing Statement. A missing endpoint, or a null
                                // representative, makes the root null and ends the method with an
                                // error.
                                sourceVader = (sourceObj != null) ? GetRootChart(sourceObj.GetRepresentative()) : null;
                                sinkVader = (sinkObj != null) ? GetRootChart(sinkObj.GetRepresentative()) : null;

                                if ((sourceVader == null) || (sinkVader == null))
                                {
                                    return new EsResult(ResultCode.EncounteredError,
                                                        "36E5421D-0CB8-4840-8648-4D24DBE77FFA");
                                }

                                int souceIdx;
                                int sinkIdx;



                                // Unlike Optimize_Chart, endpoints whose root is not one of this
                                // section's chart variables, or that share one root, are skipped
                                // silently.
                                if (chartVarIndexMap.TryGetValue(sourceVader, out souceIdx) && (chartVarIndexMap.TryGetValue(sinkVader, out sinkIdx)) && (souceIdx != sinkIdx))
                                {
                                    {
                                        // Same key packing as in Optimize_Chart: source index in
                                        // the high 32 bits, sink index in the low 32, so each
                                        // ordered pair is counted once.
                                        ulong shiftedSourceIdx = ((ulong)souceIdx) << 32;

                                        major = shiftedSourceIdx | (ulong)sinkIdx;

                                        if (englobedPairSet.Add(major))
                                        {
                                            count2++;
                                            // The 1-based indexes map to zero-based children of
                                            // hSequence.
                                            Handle varChildHandle = server.Object_GetChild(out ret, hSequence, souceIdx - 1);
                                            if (!ret.IsOK)
                                            {
                                                return new EsResult(ResultCode.EncounteredError,
                                                                    "28CFEA93-0DB5-44B6-9B7F-F4981C96E964");
                                            }

                                            Handle varChildHandle2 = server.Object_GetChild(out ret, hSequence, sinkIdx - 1);
                                            if (!ret.IsOK)
                                            {
                                                return new EsResult(ResultCode.EncounteredError,
                                                                    "09F2D96B-2927-40EE-AB1A-1117E3424943");
                                            }

                                            // The source element is passed first, so it is ordered
                                            // before the sink.
                                            server.SequenceFlowDependency_Create(out ret, varChildHandle,
                                                                                 varChildHandle2);
                                            if (!ret.IsOK)
                                            {
                                                return new EsResult(ResultCode.EncounteredError,
                                                                    "A05EBD19-72FD-4C02-93BB-386699E4A1B0");
                                            }


                                        }
                                    }

                                }

                            }




                            if (count2 == 0)
                            {
                                return EsResult.OK;
                            }

                        }
                        else
                        {
                            return EsResult.OK;
                        }
                    }

                    // Reached only when at least one dependency exists.
                    hOptimizer = server.SequenceFlowOptimizer_Create(out ret);
                    if (!ret.IsOK)
                    {
                        return new EsResult(ResultCode.EncounteredError,
                                           "15354DB6-DF0E-4D6D-AB66-9173021792AE");
                    }

                    server.SequenceFlowOptimizer_Optimize(out ret, hOptimizer, hSequence);

                    FcpServer.ErrorCode result1 = (FcpServer.ErrorCode)ret.Code;

                    switch (result1)
                    {
                        case FcpServer.ErrorCode.OK:
                            {
                                // positionArray holds absolute OrderedPrograms indexes rather than
                                // offsets within the section. Example: startIdx 4 and read
                                // positions 3, 1, 2 for elements 0, 1, 2 give {5, 6, 4}.
                                int[] positionArray = new int[count];

                                for (int uCounter = 0; uCounter < count; uCounter++)
                                {

                                    Handle pointer = server.Object_GetChild(out ret, hSequence, uCounter);
                                    if (!ret.IsOK)
                                    {
                                        return new EsResult(ResultCode.EncounteredError,
                                                           "4FC2EA46-5971-4241-8CEA-D8A8A8FEC049");
                                    }

                                    int objId = 0;
                                    int position = 0;
                                    int priority = 0;
                                    bool setBegin = false;
                                    bool setEnd = false;
                                    Handle execSequenceHandle = default(Handle);
                                    server.SequenceFlowElement_GetProperties(out ret, pointer, ref objId, ref position, ref priority, ref setBegin, ref setEnd,
                                        ref execSequenceHandle);
                                    if (!ret.IsOK)
                                    {
                                        return new EsResult(ResultCode.EncounteredError,
                                                           "B1E9D66C-B33C-4733-9EB7-74B0FD266B34");
                                    }

                                    // The optimizer's position is 1-based, hence position - 1; a
                                    // value outside 1..count would throw here.
                                    positionArray[position - 1] = startIdx + uCounter; // statement + start based
                                }

                                // The permutation starts at startIdx, so entries outside the
                                // static section keep their places.
                                IEsResult esResult = declaration.ChangeSequence(DomainObjectIds.Declarations.Relations.OrderedPrograms, positionArray, startIdx, true);
                                if (esResult.IsOK)
                                {
                                    // The warning case does nothing here, so the jump simply ends
                                    // in the final OK.
                                    goto case FcpServer.ErrorCode.Warning_FlowPositionsNotChanged;
                                }
                                return esResult;
                            }

                        default:
                            return new EsResult(ResultCode.EncounteredError,
                                               "3C0BB3AE-C030-46DB-9F46-1C7491AB05F7");

                        case FcpServer.ErrorCode.Warning_FlowPositionsNotChanged:

                            break;
                    }
                }
                finally
                {
                    // Same cleanup as Optimize_Chart: only created handles are deleted, the
                    // optimizer before the context.
                    if (!hOptimizer.isNull())
                    {
                        server.SequenceFlowOptimizer_Delete(out ret, hOptimizer);
                    }

                    if (!hContext.isNull())
                    {
                        server.Context_Delete(out ret, hContext);
                    }
                }
                return EsResult.OK;
            }
        }


        /// <summary>
        /// Starts at the expression's representative and moves to each parent while the current
        /// object is a Statement whose parent is not referenceChart. The result is the Statement
        /// directly under referenceChart, or null when the walk meets a non-Statement first,
        /// including a representative that is not a Statement. Example: statement S1 inside
        /// statement S2 inside the reference chart gives S2.
        /// </summary>
        internal static IDomainObject GetProxyChartInReferenceChart(IDomainObject expression,
                                                                  IDomainObject referenceChart)
        {
            IDomainObject result = null;

            result = expression.GetRepresentative();

            while (DomainObjectTools.IsTypeOf(result, DomainObjectIds.Statement.Type) && (!result.GetParent().Equals(referenceChart)))
            {
                result = result.GetParent();
            }


            return DomainObjectTools.IsTypeOf(result, DomainObjectIds.Statement.Type) ? result : null;
        }

        /// <summary>
        /// Returns true only for a VariableMember whose representative equals referenceChart, or a
        /// HardReference whose representative's parent equals it. Every other type, and a null
        /// referenceChart, gives false.
        /// </summary>
        internal static bool IsMemberInReferenceChart(IDomainObject member, IDomainObject referenceChart)
        {
            if (DomainObjectTools.IsTypeOf(member, DomainObjectIds.VariableMember.Type))
            {
                IDomainObject chart = member.GetRepresentative();
                if ((chart != null) && (referenceChart != null) && chart.Equals(referenceChart))
                {
                    return true;
                }
            }
            else if (DomainObjectTools.IsTypeOf(member, DomainObjectIds.HardReference.Type))
            {
                // For a hard reference the comparison is one level higher than for a variable
                // member: the representative's parent, not the representative itself.
                IDomainObject cp = member.GetRepresentative();

                IDomainObject parentProveider = cp.GetParent();

                if ((parentProveider != null) && (referenceChart != null) && parentProveider.Equals(referenceChart))
                {
                    return true;
                }
            }


            return false;
        }


        /// <summary>
        /// Takes the member's representative and hands it to GetRootChart; a null representative
        /// returns null.
        /// </summary>
        internal static IDomainObject GetRootChartOfVarMember(IDomainObject variableMember)
        {
            IDomainObject varChart = variableMember.GetRepresentative();

            if (varChart != null)
            {

                return GetRootChart(varChart);
            }

            return null;
        }

        /// <summary>
        /// Walks up from chart while each object is a Statement and returns the last Statement
        /// seen, which is the outermost one in an unbroken chain of Statement parents. A
        /// non-Statement input comes back unchanged and null gives null. Example: statement S1
        /// inside statement S2 inside non-statement C gives S2.
        /// </summary>
        internal static IDomainObject GetRootChart(IDomainObject chart)
        {
            IDomainObject result = chart;

            if (chart != null)
            {

                for (IDomainObject curChart = chart; (curChart != null) && DomainObjectTools.IsTypeOf(curChart, DomainObjectIds.Statement.Type); curChart = curChart.GetParent())
                {
                    result = curChart;
                }
            }

            return result;
        }

    }
}
