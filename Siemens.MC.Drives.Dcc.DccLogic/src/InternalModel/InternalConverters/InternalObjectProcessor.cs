using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalConverters
{
    /// <summary>
    ///     Interface for the process function
    /// </summary>
    internal abstract class InternalObjectProcessor
    {
        /// <summary>
        /// A derived processor implements the steps it calls; the others do nothing. The overload
        /// that runs is picked by the argument's compile-time type, not its runtime type, so
        /// callers must pass the specific type.
        /// </summary>
        protected virtual void Process(ChartContainer chartContainer) { }
        protected virtual void Process(Library library) { }
        protected abstract void Process(Chart chart);
        protected virtual void Process(KnowHowProtectedChart protectedChart) { }
        protected virtual void Process(BlockType blockType) { }
        protected virtual void Process(PinType pinType) { }
        protected abstract void Process(TextBlock textBlock);
        protected abstract void Process(Block block);
        protected abstract void Process(Pin pin);
        protected virtual void Process(Parameter parameter) { }

        /// <summary>
        /// A protected parameter reaches this step only when its static type is
        /// KnowHowProtectedParameter.
        /// </summary>
        protected virtual void Process(KnowHowProtectedParameter parameter) { }
        protected abstract void Process(Connection connection);
        protected virtual void Process(RunTimeGroupSetting runTimeGroupSetting) { }
        protected virtual void Process(ChartInterface chartInterface) { }
    }
}
