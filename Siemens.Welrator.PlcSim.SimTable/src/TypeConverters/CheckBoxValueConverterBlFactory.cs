/*
 * Declares the business-logic factory for CheckboxValueConverter; all of its behavior comes from
 * the generic SimpleBlFactory base.
 */
namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.PlcSim.Common.Annotations;   
    using Siemens.Welrator.PlcSim.Common;


    [UsedImplicitly]
    class CheckBoxValueConverterBlFactory : SimpleBlFactory<CheckboxValueConverter>
    {
    }
}
