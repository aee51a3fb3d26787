/*
 * Resolves property names for a program object into property adapters, first through its own
 * static name table and then through the org-unit container it extends. Each table entry is a
 * factory that gets the requested name and the container, so one static table serves every program
 * instance. Some factories build an adapter from the program or from a linked statement, and some
 * hand back another name's adapter by calling the container's indexer again. A factory may also
 * return null, for example when no statement is linked or the program is nested; CreateAdapter
 * then asks the base container.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Program container built on the org-unit container. Its own table is searched first, and any
    /// name it cannot serve goes to the base container.
    /// </summary>
    internal class PropertyContainerProgram : PropertyContainerOrgUnit
    {
        /// <summary>
        /// Holds no state of its own; all adapters are created on demand from the shared table
        /// below.
        /// </summary>
        public PropertyContainerProgram(IDomainObject program) : base(program)
        { }

        /// <summary>
        /// The table is static and readonly, so factories must not capture instance data and
        /// instead read everything through the ctr argument. The Grid entries return null for a
        /// nested program and otherwise reuse the plain ReductionRatio or PhaseOffset adapter. The
        /// ControlFlow aliases for Program, VariableOperand, Statement and ProgramType call ctr
        /// with FunctionCharts.Name or FunctionCharts.Type, which are not in this table, so they
        /// resolve through the base container.
        /// </summary>
        static readonly AdapterDictionary<PropertyContainerProgram> s_Adapters =
          new AdapterDictionary<PropertyContainerProgram>
          {
            { "FunctionCharts.LogicalPath",
              (name, ctr) => new PropertyAdapterLogicalPath(name, ctr.Owner) },
            { "FunctionCharts.EnableChart",
              (name, ctr) => ctr.GetEnableChartAdapter(name) },
            { "FunctionCharts.LabelTextEnableChart",
              (name, ctr) => new PropertyAdapterLabelText(
                name, ctr.Owner, 0, "ControlTextEnableChart")},
            { "FunctionCharts.ReductionRatio",
              (name, ctr) => new PropertyAdapterDomain(name, ctr.Owner,
                                       6002,
                                       typeof(int), "UndoReductionRatio", true) },
            {
                "FunctionCharts.ReductionRatioGrid",
                (name, ctr) => IsNestedProgram(ctr.Owner) ? null : ctr["FunctionCharts.ReductionRatio"]
            },
            { "FunctionCharts.PhaseOffset",
              (name, ctr) => new PropertyAdapterDomain(name, ctr.Owner,
                                 6003,
                                 typeof(int), "UndoPhaseOffset", true) },
            {
                "FunctionCharts.PhaseOffsetGrid",
                (name, ctr) => IsNestedProgram(ctr.Owner) ? null : ctr["FunctionCharts.PhaseOffset"]
            },
            { "FunctionCharts.LabelTextReductionRatio",
              (name, ctr) => new PropertyAdapterLabelText(
                name, ctr.Owner, 6002,
                "ControlTextReductionRatio") },
            { "FunctionCharts.LabelTextPhaseOffset",
              (name, ctr) => new PropertyAdapterLabelText(
                name, ctr.Owner, 6003,
                "ControlTextPhaseOffset") },
            { "FunctionCharts.BlockEnabled",
              (name, ctr) => new PropertyAdapterBlockEnabled(name, ctr.Owner) },
            { "FunctionCharts.Layout",
              (name, ctr) => ctr.GetAdapterFromTargetContainer(name) ??
                             new PropertyAdapterObjectInfo(
                                 name, ctr.Owner, 6801,
                                 typeof(ObjectLayout), null) },
            { "FunctionCharts.Location",
              (name, ctr) => ctr.GetStatement() is IDomainObject statement
                ? new PropertyAdapterDomain(name, statement, 18,
                                            typeof(Point), "UndoLocation")
                : null },
            { "FunctionCharts.Size",
              (name, ctr) => ctr.GetStatement() is IDomainObject statement
                ? new PropertyAdapterDomain(name, statement, 19,
                                            typeof(Size), "UndoSize")
                : null },
            { "FunctionCharts.AutoPos",
              (name, ctr) => PropertyAdapterAutoPos.Create(name, ctr.Owner) },
            { "FunctionCharts.AccessProtectionText",
              (name, ctr) => ctr.Owner.GetService<IAccessProtection>() is IAccessProtection ap
                      ? new PropertyAdapterAccessProtection(name, ap) : null
            },
            { "FunctionCharts.FooterText",
              (name, ctr) => ctr.GetAdapterFromTargetContainer(name) },

            // For Logic System
            { "ControlFlow.Position",
              (name, ctr) => ctr.GetStatement() is IDomainObject statement
                ? new PropertyAdapterStatementPosition(name, statement)
                : null },
            { "ControlFlow.Task",
              (name, ctr) => new PropertyAdapterTask(name, ctr.Owner, typeof(string), ctr.Owner.GetParent().GetObjectType().Id == 6) },
            { "ControlFlow.TaskComment",
              (name, ctr) => new PropertyAdapterTaskComment(name, ctr.Owner) },
            { "ControlFlow.AdditionalTasks",
              (name, ctr) => new PropertyAdapterConstant(name, ctr.Owner, typeof(IList<string>), null) },
            { "ControlFlow.AdditionalTasksString",
              (name, ctr) => new PropertyAdapterConstant(name, ctr.Owner, typeof(string), string.Empty) },
            { "ControlFlow.ProgramReadOnly",
              (name, ctr) => new ReadOnlyPropertyAdapterWrapper(ctr["FunctionCharts.Name"]) },
            { "ControlFlow.Program",
              (name, ctr) => ctr["FunctionCharts.Name"] },
            { "ControlFlow.VariableOperand",
              (name, ctr) => ctr["FunctionCharts.Name"] },
            { "ControlFlow.Statement",
              (name, ctr) => ctr["FunctionCharts.Type"] },
            { "ControlFlow.ProgramType",
              (name, ctr) => ctr["FunctionCharts.Type"] },

            { "ExtraIcon",
              (name, ctr) => ctr.GetAdapterFromTargetContainer(name)},
            { "StatusIcon",
              (name, ctr) => ctr.GetAdapterFromTargetContainer(name)},
            { "Multiuser.IsMarked", GetAdapterFromObjectFrame},
            { "Status",
                GetAdapterFromObjectFrame},
            {
                "Message",
                GetAdapterFromObjectFrame
            }
          };

        /// <summary>
        /// Own names come first, followed by the base names. If a name is in both, it is listed
        /// twice, and the entry in this table is the one CreateAdapter uses.
        /// </summary>
        protected override IEnumerable<string> GetNames()
        { return s_Adapters.Keys.Concat(base.GetNames()); }

        /// <summary>
        /// Called with a single name; the name may come from GetNames or from one factory asking
        /// for another name through the indexer.
        /// </summary>
        protected override IPropertyAdapter CreateAdapter(string name)
        {
            // Any null from the table lookup falls through to the base container. For example,
            // FunctionCharts.Location with no linked statement gives null here, so the base is
            // asked for that name.
            return CreateAdapter(s_Adapters, name, this) ??
                   base.CreateAdapter(name);
        }

        /// <summary>
        /// May return null; every caller tests the result with an is pattern and yields no adapter
        /// in that case.
        /// </summary>
        private IDomainObject GetStatement()
        { return Owner.GetLinkedObject(6503); }

        /// <summary>
        /// Builds the adapter for FunctionCharts.EnableChart; its null result lets CreateAdapter
        /// try the base container.
        /// </summary>
        private IPropertyAdapter GetEnableChartAdapter(string name)
        {
            // A target without ITargetMeta is treated the same as one without the ChartEnable
            // flag.
            var targetMeta = Owner.GetService<ITargetMeta>();
            // EnableChart is null unless the target declares EN connector support and the linked
            // block end has an EN member that is an expression.
            if (targetMeta != null &&
                (targetMeta.Features & TargetFeatures.ChartEnable) !=
                TargetFeatures.None)
            {
                // Only when target supports EN connector
                // we provide EnableChart property.
                IDomainObject enableBlockEnd =
                  Owner.GetLinkedObject(5501);

                // The pattern test also covers the case where the block end or its EN member is
                // missing or not an expression.
                if (ConnectorHelper.GetEnMember(enableBlockEnd)
                      is IExpression enableExpression)
                {
                    // The adapter is bound to the EN expression for its value and to the program
                    // as owner, and uses UndoEnableChart as its undo text.
                    return new PropertyAdapterEnableChart(
                      name, enableExpression, Owner,
                      "UndoEnableChart");
                }
            }

            // Reached when the feature flag is cleared or no expression is found, so the page
            // offers no EnableChart property from this table.
            return null;
        }

        /// <summary>
        /// A program counts as nested when its parent is of type 6.
        /// </summary>
        private static bool IsNestedProgram(IDomainObject program)
        { return program.GetParent().IsTypeOf(6); }
    }
}
