/*
 * Read-only property container over a fixed set of adapters, looked up by each adapter's
 * PropertyName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tags
{
    internal class SimpleContainer : IPropertyContainer
    {
        private readonly Dictionary<string, IPropertyAdapter> Dic;

        public SimpleContainer(IEnumerable<IPropertyAdapter> properties)
        {
            // ToDictionary throws ArgumentException if two adapters share a PropertyName, so names
            // must be unique.
            Dic = properties.ToDictionary(p => p.PropertyName, p => p);
        }

        /// <summary>
        ///     <see cref="IPropertyContainer" />
        /// </summary>
        public event EventHandler ObjectChanged = (sender, args) => { };

        /// <summary>
        ///     <see cref="IPropertyContainer" />
        /// </summary>
        public IPropertyAdapter this[string name] => Dic[name];

        /// <summary>
        ///     <see cref="IPropertyContainer" />
        /// </summary>
        public IList<string> Properties => Dic.Keys.ToList();
    }
}
