/*
 * Narrows the format choices offered for a sequence row: a row whose action is Set_to_Frequency
 * may only use Float, and every other row gets the list from FormatTypeConverter.
 */
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.SimTable.TypeConverters;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable.TypeConverters
{
    internal class SequenceFormatSelectionConverter : FormatTypeConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var sequenceRow = base.CoreObject.GetAttributes<ISequenceRow>();
            // The row is read from the converter's CoreObject on each call, so the list follows
            // the row's current action.
            if (sequenceRow.Action == ActionType.Set_to_Frequency)
            {
                return new StandardValuesCollection(new List<Format>
                {
                    Format.Float
                });
            }

            return base.GetStandardValues(context);
        }
    }
}
