/*
 * Declares the business-logic factory for ValueConverterRedesign; all of its behavior comes from
 * the generic SimpleBlFactory base.
 */
namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.PlcSim.Common;

    using System.Windows.Forms;

    class ValueConverterRedesignBlFactory : SimpleBlFactory<ValueConverterRedesign>
    {
    }
}
