/*
 * Grid cell assembled through a nested Builder, since the constructor is private. A cell holds its
 * row and column ids, factories for its painter and editor, and a property adapter. The adapter's
 * PropertyChanged notifications are turned into ValueChanged events that carry the adapter's
 * current value, and handlers passed to WithChangeHandler subscribe to that event.
 */
using System;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid
{
    public class StandardGridCell : IGridCell
    {
        /// <summary>
        /// Both factories default to returning null, so a cell built without a painter or editor
        /// reports null for it.
        /// </summary>
        public Func<CellPainter> PainterCreator { get; private set; } = () => null;
        public Func<CellEditor> EditorCreator { get; private set; } = () => null;
        public event Action<IGridCell, object> ValueChanged;
        public string RowId { get; private set; }
        public string ColumnId { get; private set; }

        private IPropertyAdapter _PropertyAdapter;
        public IPropertyAdapter PropertyAdapter
        {
            get => _PropertyAdapter;
            private set
            {
                // A null adapter is ignored and leaves any earlier adapter in place.
                if (value == null)
                {
                    return;
                }

                _PropertyAdapter = value;
                // The handler reads PropertyAdapter when the change fires, so it reports the value
                // of the adapter assigned at that moment.
                _PropertyAdapter.PropertyChanged += (sender, args) => ValueChanged?.Invoke(this, PropertyAdapter.PropertyValue);
            }
        }

        private StandardGridCell()
        {
        }

        public static Builder GetBuilder(string rowId, string columnId)
        {
            return new Builder(rowId, columnId);
        }

        public class Builder
        {
            private readonly StandardGridCell Cell;

            internal Builder(string rowId, string columnId)
            {
                Cell = new StandardGridCell
                {
                    RowId = rowId,
                    ColumnId = columnId
                };
            }

            public Builder WithPropertyAdapter(IPropertyAdapter adapter)
            {
                Cell.PropertyAdapter = adapter;
                return this;
            }

            public Builder WithPainterCreator(Func<CellPainter> painterCreator)
            {
                Cell.PainterCreator = painterCreator;
                return this;
            }

            public Builder WithEditorCreator(Func<CellEditor> editorCreator)
            {
                Cell.EditorCreator = editorCreator;
                return this;
            }

            public Builder WithChangeHandler(Action<IGridCell, object> handler)
            {
                // Handlers accumulate, so calling this several times subscribes each handler.
                Cell.ValueChanged += handler;
                return this;
            }

            /// <summary>
            /// Returns the same instance on every call, so With calls made after Build still change
            /// that cell.
            /// </summary>
            public StandardGridCell Build()
            {
                return Cell;
            }
        }
    }
}
