/*
 * Returns the display text of the default value format for an address. It uses the member tag's
 * format when the tag service finds the tag, and otherwise a default derived from the address
 * itself.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using System.ComponentModel;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.BusinessLogic
{
  public static class SequenceTypeConverters
  {
    public static string GetDefaultTypeForAddress(ICoreObject coreRow, IAddress address)
    {
      TypeConverter bl = coreRow.GetBl<TypeConverter>("PlcSim.Sequence.TypeConverters.Format");

      var tagInstance = Siemens.Welrator.PlcSim.Common.Ioc.Resolve<Siemens.Welrator.PlcSim.VariableService.Tags.TagService>().FindMemberTag(address.Tag);
      var defaultFormat = (tagInstance != null ? tagInstance.Format : Siemens.Welrator.PlcSim.SimTable.Variable.BusinessLogic.DefaultFormat.GetDefaultTypeForAddress(address)).DefaultFormat;

      Automation.Basics.MultiLanguageString candidate;
        // The display name comes first from the format support's table. If the format is not
        // there, the row's TypeConverter business logic converts the format to a string instead,
        // and a null candidate ends as an empty string.
        PlcSim.Common.Ioc.Resolve<PlcSim.VariableService.FormatSupport>().GetAllFormats().TryGetValue(defaultFormat, out candidate);

        if (candidate == null)
        {
            candidate = (Automation.Basics.MultiLanguageString)(bl.ConvertTo(null,null,defaultFormat, typeof(string)) as string);
        }

      return candidate?.ToString() ?? "";
    }
  }
}
