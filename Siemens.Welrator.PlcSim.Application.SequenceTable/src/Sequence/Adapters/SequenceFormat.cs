/*
 * Format-column adapter for a sequence row. It passes the transaction, undo description, row
 * identity and localized property name to the shared format adapter base, and supplies its own
 * type converter. GetBl resolves the adapter registered for a core object.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.SimTable.Adapters.Common;
using System.ComponentModel;

namespace Siemens.Welrator.PlcSim.Sequence.Adapters
{
   class SequenceFormat : FormatAdapterBase
   {
      public SequenceFormat (ObjectFrameTransaction inTransaction
                          , UndoDescription undoDescription
                          , SequenceRowIdentity rowIdentity
                          , FormatPropertyName propertyName) : base (inTransaction
                                                 , undoDescription
                                                 , rowIdentity
                                                 , propertyName)
      {
      }

      /// <summary>
      /// Resolved afresh on every read from the bound CoreObject, so CoreObject must be set before
      /// this converter is requested.
      /// </summary>
      public override TypeConverter TypeConverter => CoreObject.GetBl<TypeConverter>("PlcSim.Sequence.TypeConverters.Format");

      public static new SequenceFormat GetBl (ICoreObject co)
      {
         return co.GetBl<SequenceFormat>("PlcSim.Sequence.Adapter.Format");
      }
   }
}
