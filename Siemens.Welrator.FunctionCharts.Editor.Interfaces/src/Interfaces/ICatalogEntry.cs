using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    /// <summary>
    /// Extra services for an entry are resolved through IServiceProvider.
    /// </summary>
    public interface ICatalogEntry : IServiceProvider
    {
        string Id { get; }
        string TargetName { get; }
        MultiLanguageString Name { get; }
        string ToolTipText { get; }
        string HelpReference { get; }
        string HelpId { get; }
        ImageResource Icon { get; }
        string IconName { get; }

        /// <summary>
        /// Raised if something in the entry data changes. This has no influence to GetSubEntries,
        /// i.e. no new ICatalogEntry instances are created in this case.
        /// You should not use the Changed event of the sub catalog collection!
        /// </summary>
        event EventHandler<EventArgs> EntryChangedEvent;
        
        /// <summary>
        /// EntryChangedEvent creates no new sub entries, so instances taken from this collection
        /// stay in use after a change.
        /// </summary>
        ICollection<ICatalogEntry> GetSubEntries();
    }
}
