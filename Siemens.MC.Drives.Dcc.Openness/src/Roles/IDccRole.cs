/*
 * Public role contract for browsable DCC objects: it gives property adapters by name and a search
 * along relations.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Openness.ObjectModel;
using Siemens.MC.Drives.Dcc.Openness.PropertyAdapters;

namespace Siemens.MC.Drives.Dcc.Openness.Roles 
{
    public interface IDccRole : IBrowsable
    {
        #region Declarations

        /// <summary>
        /// Each returned adapter also offers an EqualityComparer for comparing its values.
        /// </summary>
        IDccPropertyAdapter this[string propertyName] { get; }

        IEnumerable<IDccRole> Find(string relationName, IDictionary<IAttribute, object> attributeConstraints);

        #endregion Declarations
    }
}
