/*
 * Declares a named collection of property adapters that can be built, looked up by name through a
 * string-keyed dictionary, or listed as adapters or as names.
 */
namespace Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid
{
    using System.Collections.Generic;
    using Automation.Basics.DataBinding;

    public interface ISequenceAdapters
    {
        Dictionary<string, IPropertyAdapter> PropertyAdaptersDictionary { get; }

        IPropertyAdapter GetAdapterByName(string name);

        List<IPropertyAdapter> ListAllPropertyAdapters();

        List<string> ListAllPropertyAdapterNames();

        void CreateAdapters();
    }
}
