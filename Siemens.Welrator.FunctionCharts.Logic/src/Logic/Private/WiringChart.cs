/*
 * Abstract base for function chart bodies laid out as wiring charts. Its nested attribute bases
 * check the page layout settings (page size, rows, columns, margin mode, margin size and margin
 * lines) when a value is first set, changed or adjusted. Columns and margin size declare a
 * dependency on rows and page size and read those values through the attribute context. The base
 * also hands the chart's IO assignments to deletion, and it creates statements through
 * Invocation.Create, either as a check alone or inside a write context that is committed or rolled
 * back.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.ES.Interfaces;
    using Siemens.Welrator.FunctionCharts.Logic.Common;
    using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
    using Siemens.Welrator.FunctionCharts.MicroModel;
    using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
    using ES = Siemens.Welrator.ES.Interfaces;
    using EsErrorHandling = Siemens.Welrator.ES.ErrorHandling;

    /// <summary>
    /// Concrete charts supply the editor diagram for a partition and prepare partition ids. This
    /// base holds the shared validation, deletion and creation logic.
    /// </summary>
    internal abstract class WiringChart : Body, IWiringChart
    {
        /// <summary>
        /// This is a boxed byte, so on object-typed values compare it with Equals rather than ==.
        /// </summary>
        public static readonly object InvalidPartitionId = (byte)0;

        public abstract IWiringEditorDiagram GetWiringEditorDiagram(object partitionId);

        public abstract object PreparePartitionId(object partitionId);

        protected WiringChart() { }

        protected abstract class WiringChartAttributeBase : DomainAttribute
        {
            /// <summary>
            /// Returning null leaves the value null. Page size, rows, margin mode and margin lines
            /// pass that null on unchanged, while columns and margin size replace it with their
            /// DefaultValue.
            /// </summary>
            protected virtual object GetPreset(DomainObject obj)
            {
                // Derived attributes override this to supply a value for Init when none is given.
                return null; // no preset
            }
        }

        protected abstract class PageSizeAttributeBase : WiringChartAttributeBase
        {
            public override object DefaultValue
            {
                get
                {
                    return PageSize.A4;
                }
            }

            public override EsErrorHandling.IEsResult ValidateValue(AttributeContext context, object value)
            {
                // The preset is asked for only in Init mode and only when no value was given. In
                // other modes a null value goes to the range check as it is.
                if (value == null && (context.Mode == AttributeMode.Init))
                {
                    value = GetPreset(context.Object);
                }
                // Accepted range is PageSize.A0 through PageSize.A6, inclusive.
                return SetValueInRange<PageSize>(context, value, PageSize.A0, PageSize.A6);
            }
        }

        protected abstract class RowsAttributeBase : WiringChartAttributeBase
        {
            public override object DefaultValue
            {
                get
                {
                    return 1;
                }
            }

            public override EsErrorHandling.IEsResult ValidateValue(AttributeContext context, object value)
            {
                if (value == null && (context.Mode == AttributeMode.Init))
                {
                    value = GetPreset(context.Object);
                }
                // Rows is not range-checked here. Columns depends on Rows and checks both.
                return SetValue<int>(context, value);
            }
        }

        protected abstract class ColumnsAttributeBase : WiringChartAttributeBase
        {
            /// <summary>
            /// Declaring Rows as a dependency ties this attribute to the row count, which
            /// ValidateValue reads through GetEffectiveValue instead of from storage.
            /// </summary>
            public override int[] DependsOn()
            {
                return new int[] { DomainObjectIds.WiringChart.Attributes.Rows };
            }

            public override object DefaultValue
            {
                get
                {
                    // WiringChartData.Attributes.Columns
                    return 1;
                }
            }

            public override EsErrorHandling.IEsResult ValidateValue(AttributeContext context, object value)
            {
                // A missing value is filled in by mode: Init uses the preset, Adjust rereads the
                // stored column count, and any other mode does no lookup. Whatever is still null
                // becomes DefaultValue, so a null in Set mode is treated as 1 column.
                if (value == null)
                {
                    switch (context.Mode)
                    {
                        case AttributeMode.Init:
                            value = GetPreset(context.Object);
                            break;

                        case AttributeMode.Adjust:
                            // In Adjust mode the stored value is re-checked against the new
                            // effective row count.
                            value = DataAccess.ReadValue(context.Object);
                            break;
                    }
                    if (value == null)
                    {
                        value = this.DefaultValue;
                    }
                }

                // Rows comes from the context rather than from this attribute's own storage, so
                // the check uses the row count reported for the current operation.
                int rows = (int)context.GetEffectiveValue(DomainObjectIds.WiringChart.Attributes.Rows);
                int cols = (int)value;
                // Both sides must be 1..6 and the page count at most 6: 2x3 passes, 3x3 fails.
                // Every failure reports the range 1..6.
                if (rows < 1 || rows > 6 ||
                    cols < 1 || cols > 6 ||
                    (rows * cols > 6))
                {
                    return new EsResult(ResultCode.ValueOutOfRange, 1, 6);
                }

                if (context.Mode == AttributeMode.Adjust)
                {
                    // Adjust only validates and leaves the stored column count unchanged.
                    return null;
                }
                else
                {
                    return SetValue(context, value);
                }
            }
        }

        protected abstract class MarginModeAttributeBase : WiringChartAttributeBase
        {
            public override object DefaultValue
            {
                get
                {
                    return MarginMode.MarginNone;
                }
            }

            public override EsErrorHandling.IEsResult ValidateValue(AttributeContext context, object value)
            {
                if (value == null && (context.Mode == AttributeMode.Init))
                {
                    value = GetPreset(context.Object);
                }
                // Accepted range is MarginNone through MarginDashedLine, inclusive.
                return SetValueInRange<MarginMode>(context, value, MarginMode.MarginNone, MarginMode.MarginDashedLine);
            }
        }

        protected abstract class MarginSizeAttributeBase : WiringChartAttributeBase
        {
            public override int[] DependsOn()
            {
                // The maximum margin depends on the page size, so this is re-validated when the
                // page size changes.
                return new int[] { DomainObjectIds.WiringChart.Attributes.PageSize };
            }

            public override object DefaultValue
            {
                get
                {
                    // WiringChartData.Attributes.MarginSize
                    return EditorHelper.EditorPage.DefaultMarginSize;
                }
            }

            public override EsErrorHandling.IEsResult ValidateValue(AttributeContext context, object value)
            {
                // The null handling matches Columns: preset in Init, stored value in Adjust, then
                // DefaultValue if still null.
                if (value == null)
                {
                    switch (context.Mode)
                    {
                        case AttributeMode.Init:
                            value = GetPreset(context.Object);
                            break;

                        case AttributeMode.Adjust:
                            value = DataAccess.ReadValue(context.Object);
                            break;
                    }
                    if (value == null)
                    {
                        value = this.DefaultValue;
                    }
                }

                int marginSize = (int)value;
                // The page size is read through the context, so the upper bound below follows the
                // page size used in the current operation.
                PageSize pageSize = (PageSize)context.GetEffectiveValue(DomainObjectIds.WiringChart.Attributes.PageSize);
                // Only the upper bound depends on the page size. The lower bound is the same for
                // every page size.
                int min = EditorHelper.EditorPage.MinMarginSize;
                int max = EditorHelper.EditorPage.GetMaxMarginSize(pageSize);
                if (marginSize < min || marginSize > max)
                {
                    if (context.Mode != AttributeMode.Adjust)
                    {
                        // Outside Adjust mode an out-of-range size fails and reports both bounds.
                        return new EsResult(ResultCode.KeyFigureExceedsAllowedBound, min, max);
                    }

                    // In Adjust mode an out-of-range size is clamped to the nearer bound instead
                    // of failing, for example after switching to a smaller page.
                    value = (marginSize > max) ? max : min;
                }

                // In Adjust mode, unlike Columns, the value is written back, so a clamped size
                // replaces the stored one. If the page's maximum is M and the stored size is M+5,
                // M is saved.
                return SetValue(context, value);
            }
        }

        protected abstract class MarginLinesAttributeBase : WiringChartAttributeBase
        {
            public override object DefaultValue
            {
                get
                {
                    // WiringChartData.Attributes.MarginLines
                    return 1;
                }
            }

            public override EsErrorHandling.IEsResult ValidateValue(AttributeContext context, object value)
            {
                if (value == null && (context.Mode == AttributeMode.Init))
                {
                    value = GetPreset(context.Object);
                }
                // Only 1 or 2 margin lines are accepted.
                return SetValueInRange<int>(context, value, 1, 2);
            }
        }

        /// <summary>
        /// The method only adds to the caller's collection and deletes nothing itself. Assignments
        /// reached through either relation are included.
        /// </summary>
        public override void CollectLinksToDelete(ICollection<DomainObject> objectsToDelete)
        {
            // IO assignments that target this chart as parameter or constant are deleted along
            // with it.
            foreach (IOAssignment ioa in this.EnumerateLinkedObjects(DomainObjectIds.WiringChart.Relations.IOAssignmentsAsSink))
            {
                objectsToDelete.Add(ioa);
            }
            foreach (IOAssignment ioa in this.EnumerateLinkedObjects(DomainObjectIds.WiringChart.Relations.IOAssignmentsAsSource))
            {
                objectsToDelete.Add(ioa);
            }
        }

        #region IWiringChart implementation

        /// <summary>
        /// The first argument true asks Invocation.Create to check only. The object it reports is
        /// returned together with the check result.
        /// </summary>
        ES.ICreationResult IWiringChart.CanCreateStatement(object type, StatementParams initializer)
        {
            ES.IDomainObject result;
            // Check mode only, so no write context is opened.
            Siemens.Welrator.ES.ErrorHandling.IEsResult operationResult = Invocation.Create(true, this, type, initializer, true, out result);
            // CreationResult pairs the object with the operation result, so the caller reads
            // success and object from one value.
            return new CreationResult(result, operationResult);
        }

        ES.ICreationResult IWiringChart.CreateStatement(object type, StatementParams initializer)
        {
            // The write context is opened before creation so the whole change can be rolled back.
            // The using block disposes it after CommitOrAbort returns.
            using (OperationMonitor.WriteContext writeContext = Monitor.EnterWriteContext())
            {
                ES.IDomainObject result;
                // Here the first argument is false, so the statement is actually created.
                Siemens.Welrator.ES.ErrorHandling.IEsResult operationResult = Invocation.Create(false, this, type, initializer, true, out result);
                CreationResult creationResult = new CreationResult(result, operationResult);

                // The creation is committed or rolled back as one unit depending on its result.
                return writeContext.CommitOrAbort(creationResult);
            }
        }
        #endregion
    }
}
