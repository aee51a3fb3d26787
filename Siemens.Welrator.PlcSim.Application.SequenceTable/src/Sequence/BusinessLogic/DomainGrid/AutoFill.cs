/*
 * Copies one cell value from a single source sequence row during auto-fill and decides whether
 * such a fill may start. The constructor gives one setAttribute delegate to five helpers, one per
 * fillable column, so every write goes to the same target. FillAttributes picks one helper by the
 * first matching column id. Address and Name fills also carry the Time column along. After each
 * fill, the parent's SequenceRows logic is updated with the original repetition count.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.DomainServices;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;
using Siemens.Welrator.PlcSim.BL.VariableService;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.DomainGrid
{
	public class AutoFill 
	{
		private readonly AutoFillAddress FillAddress;
		private readonly AutoFillName FillName;
		private readonly AutoFillDisplayFormat AutoFillDisplayFormat;
		private readonly AutoFillTime FillTime;
        private readonly AutoFillActionParameters AutoFillActionParameters;

		/// <summary>
		/// Static, so a single flag is shared by every AutoFill instance.
		/// </summary>
		public static bool IsAutoFilling { get; set; }

		public AutoFill(Action<string, object> setAttribute, AddressAndTagParser tagParser) 
		{
			FillAddress = new AutoFillAddress(setAttribute, tagParser);
			FillName = new AutoFillName(setAttribute);
			FillTime = new AutoFillTime(setAttribute);
            AutoFillDisplayFormat = new AutoFillDisplayFormat(setAttribute);
		    AutoFillActionParameters = new AutoFillActionParameters(setAttribute);
		}

		/// <summary>
		/// Upper-cases the tag, then removes every ":P" wherever it appears. Because upper-casing
		/// runs first, ":p" is removed too: "Motor.run:p" becomes "MOTOR.RUN". Address.Tag must not
		/// be null.
		/// </summary>
		public static string NormalizeTagName(ConcreteAddress address) 
        {
            string tag = address.Tag.ToUpperInvariant();

            tag.EndsWith(":P", StringComparison.OrdinalIgnoreCase);

            return tag.Replace(":P", "");
		}

		/// <summary>
		/// Only the first matching id is handled, in the order Address, Name, Time, Format,
		/// ActionParameter, so ids {"Time","Format"} fill only Time. An id that matches none of
		/// them fills nothing but still reaches the update below.
		/// </summary>
		public void FillAttributes(IDomainGridObject sourceForAttributeValues, int repetitionCount,
            int originalRepetitionCount, IList<string> attributeIds) 
        {
			if (attributeIds.Contains("Address")) 
			{
				FillAddress.Fill(sourceForAttributeValues, repetitionCount);
			    FillTime.Fill(sourceForAttributeValues, repetitionCount);
			}
			else if (attributeIds.Contains("Name")) 
			{
				FillName.Fill(sourceForAttributeValues);
                FillTime.Fill(sourceForAttributeValues, repetitionCount);
			}
            else if (attributeIds.Contains("Time"))
			{
                FillTime.Fill(sourceForAttributeValues, repetitionCount);
			}
            else if (attributeIds.Contains("Format"))
			{
                AutoFillDisplayFormat.Fill(sourceForAttributeValues);
			}
            else if (attributeIds.Contains("ActionParameter"))
			{
                AutoFillActionParameters.Fill(sourceForAttributeValues);
			}
		    // The source must be a SequenceGridRow, because the as-cast gives null for anything
		    // else and the next line dereferences it. The update is skipped when the parent has no
		    // SequenceRows logic.
		    var sequenceGridRow = sourceForAttributeValues as SequenceGridRow;
		    var parentCo = sequenceGridRow.CoreObject.GetParent();
		    SequenceRows.GetBl(parentCo)?.Update(originalRepetitionCount);
        }

		/// <summary>
		/// Allows a fill only from exactly one source row and for exactly one column, never from a
		/// start or end row. The Action, Format and ActionParameter columns are refused when
		/// rowCountMarginGrid is positive or insertMode is set. Example: one source, ids
		/// ["Format"], margin 0 and insertMode false give true; with insertMode true the result is
		/// false.
		/// </summary>
		public static bool IsAutoFillAllowed(IList<IDomainGridObject> sourceObjects,
            IList<IDomainGridObject> targetObjects, IList<string> attributeIds, int rowCountMarginGrid, bool insertMode) 
        {
			if (sourceObjects == null || targetObjects == null || attributeIds == null 
				|| attributeIds.Count == 0 || targetObjects.Count == 0 || sourceObjects.Count == 0) 
			{
				return false;
			}

			if (sourceObjects.Count > 1) 
			{
				return false;
			}

			if (attributeIds.Count > 1) 
			{
				return false;
			}

			if (IsInvalidRow(sourceObjects)) 
			{
				return false;
			}

            if (rowCountMarginGrid > 0 && IsParticularRow(attributeIds))
			{
				return false;
			}

			return !insertMode || !IsParticularRow(attributeIds);
		}

		private static bool IsParticularRow(ICollection<string> attributesIds) 
		{
			if (attributesIds.Contains("Action"))
            {
				return true;
			}

            if (attributesIds.Contains("Format"))
			{
				return true;
			}

            if (attributesIds.Contains("ActionParameter"))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Receives the source rows. Returns true at the first start or end row and skips entries
		/// that are not SequenceGridRow objects.
		/// </summary>
		private static bool IsInvalidRow(IList<IDomainGridObject> targetObjects) 
		{
			int count = targetObjects.Count;
			for (int i = 0; i < count; i++) 
			{
				var row = targetObjects[i] as SequenceGridRow;
				if (row != null) 
                {
					if (row.IsStartRow || row.IsEndRow) 
                    {
						return true;
					}
				}
			}

			return false;
		}
	}
}
