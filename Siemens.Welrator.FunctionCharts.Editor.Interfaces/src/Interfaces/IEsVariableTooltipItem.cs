using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    /// <summary>
    /// Receives the item whose value changed.
    /// </summary>
    public delegate void ValueChangedCallback(IEsVariableTooltipItem item);

    /// <summary>
    /// Describes an item in a watch.
    /// </summary>
    /// <see cref="IOnlineServices.GetWatchItem(ICoreElement)"/>
    public interface IEsVariableTooltipItem : IDisposable
    {
        /// <summary>
        /// May be null if the item represents an entry in an array without name, hence
        /// without name, "[index]" can be displayed.
        /// </summary>
        string Name { get; }
        string Value { get; }
        IErrorInfo ErrorInfo { get; }
        string Unit { get; }
        bool HasChildren { get; }
        /// <summary>
        /// Sets the single callback rather than adding one, so a new call replaces the previous
        /// handler.
        /// </summary>
        void SetValueChangedHandler(ValueChangedCallback callback);

        /// <summary>
        /// Only meaningful when HasChildren is true. Each child is itself an IEsVariableTooltipItem
        /// and IDisposable.
        /// </summary>
        IList<IEsVariableTooltipItem> GetChildren();

        IEsVariableTooltipItem GetWatchItem();

        /// <summary>
        /// The value is passed as text. The returned IErrorInfo reports whether writing it failed.
        /// </summary>
        IErrorInfo SetValue(string value);
    }
}
