/*
 * Plain holder of trigger attributes that can be set directly; it is tied to no core object and
 * its reset does nothing.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Sequence.Model;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Trigger;

public class TriggerData : ITriggerData, IAttributeSet
{
    #region Construction

    /// <summary>
    /// tagType is stored as Datatype and triggerEvent as Event; the other arguments map to the
    /// properties of the same name.
    /// </summary>
    public TriggerData(string tagName, string tagAddress, string tagType, string tagValue,
        string triggerEvent, bool isTriggerValid)
    {
        TagName = tagName;
        TagAddress = tagAddress;
        Datatype = tagType;
        Value = tagValue;
        IsTriggerValid = isTriggerValid;
        Event = triggerEvent;
    }

    #endregion

    public string Datatype { get; set; }

    public string Event { get; set; }

    public bool IsTriggerValid { get; set; }

    public string TagAddress { get; set; }

    public string TagName { get; set; }

    public string Value { get; set; }

    public ICoreObject CoreObject => null;

    public void ResetToDefaultValues()
    {
    }
}
