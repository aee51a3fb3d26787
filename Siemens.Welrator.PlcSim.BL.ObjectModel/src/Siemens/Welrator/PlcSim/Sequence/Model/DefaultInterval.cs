namespace Siemens.Welrator.PlcSim.Sequence.Model
{
    using global::Siemens.Automation.ObjectFrame;
    using global::Siemens.Automation.ObjectFrame.Meta;

    /// <summary>
    /// Accessor for type Siemens.Welrator.PlcSim.Sequence.Model.DefaultInterval: the object below a sequence that
    /// holds its default time interval (IDefaultInterval).
    /// </summary>
    public static class DefaultInterval
    {
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent)
            => Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateInstance(context, TypeId, parent, null);

        public static readonly TypeId TypeId = Siemens.Automation.ObjectFrame.Private.GeneratedCodeHelper.CreateTypeId(33554514);

        public static readonly string FullName = "Siemens.Welrator.PlcSim.Sequence.Model.DefaultInterval";
    }
}
