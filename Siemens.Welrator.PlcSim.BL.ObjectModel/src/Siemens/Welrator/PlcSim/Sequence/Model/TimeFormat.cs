namespace Siemens.Welrator.PlcSim.Sequence.Model
{
    using global::Siemens.Automation.ObjectFrame;
    using global::Siemens.Automation.ObjectFrame.Meta;

    /// <summary>
    /// Accessor for type Siemens.Welrator.PlcSim.Sequence.Model.TimeFormat: the object below a sequence that
    /// holds its time format (ITimeFormat).
    /// </summary>
    public static class TimeFormat
    {
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent)
            => Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);

        public static readonly TypeId TypeId = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateTypeId(33554515);

        public static readonly string FullName = "Siemens.Welrator.PlcSim.Sequence.Model.TimeFormat";
    }
}
