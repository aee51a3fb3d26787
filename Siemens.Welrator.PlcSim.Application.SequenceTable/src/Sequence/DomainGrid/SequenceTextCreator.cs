/*
 * Supplies the localizable error texts of the sequence table as static properties. Each read
 * creates a new MultiLanguageString from a fixed key, "Time" or "StepsToCloseConflict", plus the
 * same two further strings, so the two texts differ only in that key.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.PlcSim.BL.Common.Helpers;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Sequence;
using Siemens.Welrator.PlcSim.Sequence.DomainGrid;

namespace Siemens.Welrator.PlcSim.Sequence.DomainGrid
{
   public class SequenceTextCreator
   {

      public static MultiLanguageString TimeErrorText
      {
         get
         {
            return new MultiLanguageString(
               "Time",
               "Siemens.Welrator.PlcSim.Application.SequenceTable",
               "Siemens.Welrator.PlcSim.Sequence.Errors");
         }
      }

      public static MultiLanguageString ConflictingStepTooCloseErrorText
      {
         get
         {
            return new MultiLanguageString(
               "StepsToCloseConflict",
               "Siemens.Welrator.PlcSim.Application.SequenceTable",
               "Siemens.Welrator.PlcSim.Sequence.Errors");
         }
      }
   }
}
