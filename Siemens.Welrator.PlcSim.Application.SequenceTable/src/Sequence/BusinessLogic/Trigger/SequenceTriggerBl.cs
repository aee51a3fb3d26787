/*
 * Business logic attached to a sequence core object that reads and writes the data of its linked
 * "Trigger" object. Getters return null or an empty string when the trigger object or its
 * ITriggerData attribute set is missing, and setters then do nothing; each write runs in its own
 * CoreObject.InTransaction call. The address comes from the trigger's IAddress attributes or,
 * failing that, from a tag looked up by name. The value format is derived from the stored data
 * type or else from the first sequence row's default type for that address.
 */
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Sequence.Controls.BusinessLogic;
using Siemens.Welrator.PlcSim.Sequence.Controls.InputTriggerControl.BusinessLogic;
using Siemens.Welrator.PlcSim.Sequence.Model;
using Siemens.Welrator.PlcSim.VariableService;
using Siemens.Welrator.PlcSim.VariableService.Tags;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Trigger;

/// <summary>
/// Registered and obtained through DlcId; CoreObject is the object whose "Trigger" and
/// "SequenceRows" links are followed.
/// </summary>
[UsedImplicitly]
internal class SequenceTriggerBl : IBusinessLogicObject
{
    #region Constants

    public const string DlcId = "PlcSim.Sequence.Trigger";

    #endregion

    #region Properties / business logic objects

    /// <summary>
    /// Looked up again on each access, so a changed link is picked up; null when no object is
    /// linked.
    /// </summary>
    public ICoreObject TriggerCoreObject => CoreObject.GetLinkedObject("Trigger");
    public ICoreObject CoreObject { get; set; }

    #endregion

    #region Static Methods

    /// <summary>
    /// Returns null for a null core object.
    /// </summary>
    public static SequenceTriggerBl GetBl(ICoreObject coreObject)
    {
        return coreObject?.GetBl<SequenceTriggerBl>(DlcId);
    }

    /// <summary>
    /// Resolves TagService from Ioc on each call; null when no member tag with that name is found.
    /// </summary>
    private static IAddress GetTagAddress(string tagName)
    {
        var tag = Ioc.Resolve<TagService>().FindMemberTag(tagName);
        return tag?.Address.CreateIAddress();
    }

    #endregion

    #region Public methods

    /// <summary>
    /// The IAddress attribute set on the trigger object takes precedence. Only when it is missing
    /// is the tag named in ITriggerData looked up, so the returned address may come from the tag
    /// list rather than from stored data.
    /// </summary>
    public IAddress GetAddress()
    {
        if (TriggerCoreObject == null)
        {
            return null;
        }

        var addressAttributes = TriggerCoreObject.GetAttributes<IAddress>();
        if (addressAttributes != null)
        {
            return addressAttributes;
        }

        var triggerData = TriggerCoreObject.GetAttributes<ITriggerData>();
        if (triggerData == null)
        {
            return null;
        }

        addressAttributes = GetTagAddress(triggerData.TagName);
        return addressAttributes;
    }

    /// <summary>
    /// Copies each field into the existing IAddress attribute set inside one transaction rather
    /// than replacing the set; a null address or a trigger without that attribute set leaves
    /// everything unchanged.
    /// </summary>
    private void SetAddress(IAddress address)
    {
        if (address == null)
        {
            return;
        }

        var addressAttributes = TriggerCoreObject?.GetAttributes<IAddress>();
        if (addressAttributes == null)
        {
            return;
        }

        void InTransaction()
        {
            addressAttributes.AddressIsValid = address.AddressIsValid;
            addressAttributes.AddressUserInput = address.AddressUserInput;
            addressAttributes.Area = address.Area;
            addressAttributes.BitOffset = address.BitOffset;
            addressAttributes.BitWidth = address.BitWidth;
            addressAttributes.DataBlockArea = address.DataBlockArea;
            addressAttributes.DataBlockNumber = address.DataBlockNumber;
            addressAttributes.IsPeripheral = address.IsPeripheral;
            addressAttributes.Tag = address.Tag;
            addressAttributes.TagIsValid = address.TagIsValid;
        }

        CoreObject.InTransaction(InTransaction);
    }

    /// <summary>
    /// Applies every part of the trigger in turn, and each setter opens its own transaction. The
    /// trigger counts as valid only when both the tag and the comparison value are valid.
    /// </summary>
    public void Set(InputTriggerData trigger)
    {
        SetAddress(trigger.RealAddress);
        SetTagName(trigger.TagName);
        SetTagValue(trigger.ComparisonValue);
        SetTagEvent(trigger.ComparisonOperation);
        SetTagAddress(trigger.TagAddress);
        SetValidity(trigger.IsTagValid && trigger.IsValueValid);
    }

    public void SetTagName(string tagName)
    {
        var triggerData = TriggerCoreObject?.GetAttributes<ITriggerData>();
        if (triggerData == null)
        {
            return;
        }

        void InTransaction()
        {
            triggerData.TagName = tagName;
        }

        CoreObject.InTransaction(InTransaction);
    }

    /// <summary>
    /// Falls back to TagAddress when TagName is null or empty.
    /// </summary>
    public string GetTagName()
    {
        if (TriggerCoreObject == null)
        {
            return string.Empty;
        }

        var triggerData = TriggerCoreObject.GetAttributes<ITriggerData>();
        if (triggerData == null)
        {
            return string.Empty;
        }

        return string.IsNullOrEmpty(triggerData.TagName) ? triggerData.TagAddress : triggerData.TagName;
    }

    public void SetTagAddress(string tagAddress)
    {
        var triggerData = TriggerCoreObject?.GetAttributes<ITriggerData>();
        if (triggerData == null)
        {
            return;
        }

        void InTransaction()
        {
            triggerData.TagAddress = tagAddress;
        }

        CoreObject.InTransaction(InTransaction);
    }

    public string GetTagAddress()
    {
        if (TriggerCoreObject == null)
        {
            return string.Empty;
        }

        var triggerData = TriggerCoreObject.GetAttributes<ITriggerData>();
        return triggerData == null ? string.Empty : triggerData.TagAddress;
    }

    public void SetTagValue(string value)
    {
        var triggerData = TriggerCoreObject?.GetAttributes<ITriggerData>();
        if (triggerData == null)
        {
            return;
        }

        void InTransaction()
        {
            triggerData.Value = value;
        }

        CoreObject.InTransaction(InTransaction);
    }

    public string GetTriggerValue()
    {
        if (TriggerCoreObject == null)
        {
            return string.Empty;
        }

        var triggerData = TriggerCoreObject.GetAttributes<ITriggerData>();
        return triggerData == null ? string.Empty : triggerData.Value;
    }

    public void SetTagEvent(string tagEvent)
    {
        var triggerData = TriggerCoreObject?.GetAttributes<ITriggerData>();
        if (triggerData == null)
        {
            return;
        }

        void InTransaction()
        {
            triggerData.Event = tagEvent;
        }

        CoreObject.InTransaction(InTransaction);
    }

    public string GetComparisonType()
    {
        if (TriggerCoreObject == null)
        {
            return string.Empty;
        }

        var triggerData = TriggerCoreObject.GetAttributes<ITriggerData>();
        return triggerData == null ? string.Empty : triggerData.Event;
    }

    public bool IsTriggerValid()
    {
        var triggerData = TriggerCoreObject?.GetAttributes<ITriggerData>();
        return triggerData != null && triggerData.IsTriggerValid;
    }

    public void SetValidity(bool valid)
    {
        var triggerData = TriggerCoreObject?.GetAttributes<ITriggerData>();
        if (triggerData == null)
        {
            return;
        }

        void InTransaction()
        {
            triggerData.IsTriggerValid = valid;
        }

        CoreObject.InTransaction(InTransaction);
    }

    /// <summary>
    /// A stored Datatype wins. Otherwise the first sequence row is asked for the default type for
    /// the trigger address, and the result is an empty string when the sequence has no rows.
    /// </summary>
    public string GetTriggerValueFormatAsString()
    {
        var triggerData = TriggerCoreObject?.GetAttributes<ITriggerData>();
        if (triggerData == null)
        {
            return "";
        }

        var address = GetAddress();
        if (!string.IsNullOrEmpty(triggerData.Datatype))
        {
            return triggerData.Datatype;
        }

        var item = GetFirstRowInSequence(CoreObject);

        return item == null
            ? string.Empty
            : SequenceTypeConverters.GetDefaultTypeForAddress(item, address);
    }

    /// <summary>
    /// Picks the format whose value, converted to a string, equals the trigger's type string, and
    /// returns its key; with no match, the key type's default is returned.
    /// </summary>
    public Format GetTriggerValueFormat()
    {
        var formats = Ioc.Resolve<FormatSupport>().GetAllFormats();
        var triggerValueFormat = GetTriggerValueFormatAsString();

        var defaultTriggerValueFormat = formats
            .Select(format => new
            {
                format,
                formatAsString = format.Value.ToString()
            })
            .Where(a => a.formatAsString == triggerValueFormat)
            .Select(a => a.format.Key)
            .FirstOrDefault();

        return defaultTriggerValueFormat;
    }

    #endregion

    #region Helper

    /// <summary>
    /// The linked-object collection is disposed when the method returns, after its first item has
    /// been taken.
    /// </summary>
    private static ICoreObject GetFirstRowInSequence(ICoreObject table)
    {
        // get the first sequence row
        using var items = table.GetLinkedObjects("SequenceRows");
        return items.Count > 0 ? items[0] : null;
    }

    #endregion
}
