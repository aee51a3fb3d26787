/*
 * Builds the localized undo text for a change made through an event adapter. Get fills the
 * ChangeParameterDescription format with a display name for the property, the display name of the
 * model type and the new value as text. Property names come from a fixed table keyed by type and
 * property. Comment properties fall back to the name of the property they annotate, and a generic
 * name is used when nothing matches.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
	internal class EventUndoDescriptions
	{
		/// <summary>
		/// Keyed by model type. Get indexes this table directly, so a type that is missing here
		/// makes Get throw KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<Type, MultiLanguageString> EventTypes = new Dictionary<Type, MultiLanguageString>
		{
			{typeof(EventRow), MultiLanguage.Load(() => Resources.EventText)},
			{typeof(DiagnosticErrorInterrupt), MultiLanguage.Load(() => Resources.DiagnosticErrorInterruptOptionText)},
			{typeof(ModuleState), MultiLanguage.Load(() => Resources.ModuleStateParameterName)},
			{typeof(ChannelEvent), MultiLanguage.Load(() => Resources.ChannelText)},
			{typeof(HardwareInterrupt), MultiLanguage.Load(() => Resources.HardwareInterruptOptionText)},
			{typeof(PullOrPlugEvent), MultiLanguage.Load(() => Resources.PullOrPlugOptionText)},
			{typeof(RackOrStationFaultEvent), MultiLanguage.Load(() => Resources.RackOrStationFaultOptionText)}
		};

		/// <summary>
		/// Keyed by model type and the exact property name string that the adapters observe. The
		/// comment properties of ModuleState are listed directly and share the text of their flag
		/// property.
		/// </summary>
		private static readonly Dictionary<Tuple<Type, string>, MultiLanguageString> PropertyNames = new Dictionary<Tuple<Type, string>, MultiLanguageString>
		{
			{Tuple.Create(typeof(EventRow), "EventCase"), MultiLanguage.Load(() => Resources.EventTypeParameterName)},
			{Tuple.Create(typeof(EventRow), "IsTriggerChecked"), MultiLanguage.Load(() => Resources.ColumnHeader_TriggerText)},
			{Tuple.Create(typeof(DiagnosticErrorInterrupt), "Laddr"), MultiLanguage.Load(() => Resources.LaddrParameterName)},
			{Tuple.Create(typeof(DiagnosticErrorInterrupt), "ModuleState"), MultiLanguage.Load(() => Resources.ModuleStateParameterName)},
			{Tuple.Create(typeof(DiagnosticErrorInterrupt), "Channels"), MultiLanguage.Load(() => Resources.ChannelsParameterName)},
			{Tuple.Create(typeof(ModuleState), "IsError"), MultiLanguage.Load(() => Resources.ErrorText)},
			{Tuple.Create(typeof(ModuleState), "ErrorComment"), MultiLanguage.Load(() => Resources.ErrorText)},
			{Tuple.Create(typeof(ModuleState), "IsMaintenanceRequired"), MultiLanguage.Load(() => Resources.MaintenanceRequiredText)},
			{Tuple.Create(typeof(ModuleState), "MaintenanceRequiredComment"), MultiLanguage.Load(() => Resources.MaintenanceRequiredText)},
			{Tuple.Create(typeof(ModuleState), "IsMaintenanceDemanded"), MultiLanguage.Load(() => Resources.MaintenanceDemandedText)},
			{Tuple.Create(typeof(ModuleState), "MaintenanceDemandedComment"), MultiLanguage.Load(() => Resources.MaintenanceDemandedText)},
			{Tuple.Create(typeof(ChannelEvent), "ChannelNumber"), MultiLanguage.Load(() => Resources.ChannelNumberParameterName)},
			{Tuple.Create(typeof(ChannelEvent), "ErrorType"), MultiLanguage.Load(() => Resources.ErrorTypeParameterName)},
			{Tuple.Create(typeof(ChannelEvent), "ExtendedErrorType"), MultiLanguage.Load(() => Resources.ExtendedErrorTypeParameterName)},
			{Tuple.Create(typeof(ChannelEvent), "Severity"), MultiLanguage.Load(() => Resources.SeverityParameterName)},
			{Tuple.Create(typeof(ChannelEvent), "Direction"), MultiLanguage.Load(() => Resources.DirectionParameterName)},
			{Tuple.Create(typeof(HardwareInterrupt), "Laddr"), MultiLanguage.Load(() => Resources.LaddrParameterName)},
			{Tuple.Create(typeof(HardwareInterrupt), "IChannel"), MultiLanguage.Load(() => Resources.IChannelParameterName)},
			{Tuple.Create(typeof(HardwareInterrupt), "Type"), MultiLanguage.Load(() => Resources.HwInterruptTypeParameterName)},
			{Tuple.Create(typeof(PullOrPlugEvent), "Laddr"), MultiLanguage.Load(() => Resources.LaddrParameterName)},
			{Tuple.Create(typeof(PullOrPlugEvent), "Action"), MultiLanguage.Load(() => Resources.EventTypeParameterName)},
			{Tuple.Create(typeof(RackOrStationFaultEvent), "Laddr"), MultiLanguage.Load(() => Resources.LaddrParameterName)},
			{Tuple.Create(typeof(RackOrStationFaultEvent), "FaultType"), MultiLanguage.Load(() => Resources.FaultTypeParameterName)}
		};

		private static readonly MultiLanguageString CommentText = MultiLanguage.Load(() => Resources.ColumnHeader_Comment);

		public static MultiLanguageString Get(Type eventType, string propertyName, string convertedValue)
		{
			var eventName = EventTypes[eventType];
			var propertyNameId = GetPropertyName(eventType, propertyName);

			// Comment properties without their own entry reuse the name of the property they
			// annotate. For PullOrPlugEvent, "LaddrComment" is not in the table, so "Laddr" is
			// looked up and finds the address name; the result is that name followed by the
			// comment text.
			if (propertyNameId == null && propertyName.EndsWith("Comment"))
			{
				// Replace removes every occurrence of "Comment", not only the suffix.
				propertyNameId = GetPropertyName(eventType, propertyName.Replace("Comment",""));
				if (propertyNameId != null)
					propertyNameId = new MultiLanguageString("{0}{1}", propertyNameId, CommentText);
			}
			// Reached when neither the direct lookup nor the comment fallback found a name; the
			// generic parameter name still gives a usable description.
			if (propertyNameId == null)
			{
				propertyNameId = MultiLanguage.Load(() => Resources.GenericParameterName);
			}
			// The three arguments are the property name, the event name and the converted value,
			// filled into the resource format.
			return new MultiLanguageString(Resources.ChangeParameterDescription, propertyNameId, eventName, convertedValue);
		}

		private static MultiLanguageString GetPropertyName(Type eventType, string propertyName)
		{
			// The plain "Comment" property maps to the comment text for every model type, before
			// the table is checked.
			if (propertyName == "Comment")
			{
				return CommentText;
			}

			MultiLanguageString name;
			// A missing pair gives null, which lets Get try the comment fallback and then the
			// generic name.
			if (!PropertyNames.TryGetValue(Tuple.Create(eventType, propertyName), out name))
			{
				return null;
			}
			return name;
		}
	}
}
