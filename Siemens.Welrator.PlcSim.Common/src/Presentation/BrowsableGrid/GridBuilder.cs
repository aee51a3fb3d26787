/*
 * Collects factories for the grid's support objects and then builds a grid from them. The
 * constructor registers browsing, column and custom view data creators; each Provide method adds
 * one more creator, sets its flag in RequiredSupports and returns the builder for chaining. Build
 * passes the builder itself as the service provider, together with the flags, to
 * BrowsableGridCreator.CreateGrid, which can then look up creators through GetService. Support
 * objects are created lazily, because each creator runs its delegate only when Create is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid.Support;

namespace Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid
{
    public sealed class GridBuilder : IServiceProvider
    {
        /// <summary>
        /// Flags of the supports the grid should use; starts at the enum's default value and only
        /// grows through |=.
        /// </summary>
        private Supports RequiredSupports;

        /// <summary>
        /// Kept in registration order, which GetService relies on because it returns the first
        /// match.
        /// </summary>
        private readonly List<object> SupportCreators = new List<object>();

        public GridBuilder(IBrowsableCollection rows, IBrowsableProvider browsableProvider, IEnumerable<BrowsableGridColumnInfo> columnInfos)
        {
            SupportCreators.Add(new SupportCreator<IBrowsingSupport>(() => new BrowsingSupport(rows, browsableProvider)));
            SupportCreators.Add(new SupportCreator<IColumnSupport>(() => new ColumnSupport(columnInfos)));

            // Deferred LINQ query: the column names are read from columnInfos when the query is
            // enumerated, not here.
            var columnIds = columnInfos.Select(col => col.ColumnName);
            SupportCreators.Add(new SupportCreator<ICustomViewDataSupport>(() => new CustomViewDataSupport(columnIds)));

            // Only the custom view data flag is set here; the browsing and column creators are
            // registered without a flag.
            RequiredSupports |= Supports.CustomViewData;
        }

        public GridBuilder ProvideAutoFillSupport(Func<IAutoFillSupport> createSupport)
        {
            SupportCreators.Add(new SupportCreator<IAutoFillSupport>(createSupport));
            RequiredSupports |= Supports.AutoFill;
            return this;
        }

        public GridBuilder ProvideContextMenuSupport(Func<IContextMenuSupport> createSupport)
        {
            SupportCreators.Add(new SupportCreator<IContextMenuSupport>(createSupport));
            RequiredSupports |= Supports.ContextMenu;
            return this;
        }

        public GridBuilder ProvideInitializationSupport(Action<Grid> initialize)
        {
            SupportCreators.Add(new SupportCreator<IInitializationSupport>(() => new InitializationSupport(initialize)));
            RequiredSupports |= Supports.Initialize;
            return this;
        }

        public GridBuilder ProvideToolTipSupport(Func<IToolTipSupport> createSupport)
        {
            SupportCreators.Add(new SupportCreator<IToolTipSupport>(createSupport));
            RequiredSupports |= Supports.ToolTip;
            return this;
        }

        public GridBuilder ProvideRowReorderSupport(Func<IRowReorderSupport> createSupport)
        {
            SupportCreators.Add(new SupportCreator<IRowReorderSupport>(createSupport));
            RequiredSupports |= Supports.RowReorder;
            return this;
        }

        public GridBuilder ProvideFilteringSupport(Func<IFilteringSupport> createSupport)
        {
            SupportCreators.Add(new SupportCreator<IFilteringSupport>(createSupport));
            RequiredSupports |= Supports.Filtering;
            return this;
        }

        public GridBuilder ProvideSortingSupport(Func<ISortingSupport> createSupport)
        {
            SupportCreators.Add(new SupportCreator<ISortingSupport>(createSupport));
            RequiredSupports |= Supports.Sorting;
            return this;
        }

        public Grid Build(IWorkingContext context)
        {
            return BrowsableGridCreator.CreateGrid(context, this, RequiredSupports);
        }

        public object GetService(Type serviceType)
        {
            // Matches by runtime type, so asking for ISupportCreator<IToolTipSupport> returns the
            // SupportCreator<IToolTipSupport> added by ProvideToolTipSupport; if a Provide method
            // was called twice the earlier creator wins, and an unregistered type gives null.
            return SupportCreators.FirstOrDefault(sc => serviceType.IsAssignableFrom(sc.GetType()));
        }

        private class SupportCreator<T> : ISupportCreator<T>
        {
            private readonly Func<T> CreateSupport;

            public SupportCreator(Func<T> createSupport)
            {
                CreateSupport = createSupport;
            }

            public T Create()
            {
                return CreateSupport();
            }
        }
    }
}
