using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalConverters
{
    /// <summary>
    ///     Interface for the process function
    /// </summary>
    internal abstract class InternalObjectProcessor
    {
        /// <summary>
        /// Each derived processor must implement every step. The overload that runs is picked by
        /// the argument's compile-time type, not its runtime type, so callers must pass the
        /// specific type.
        /// </summary>
        protected abstract void Process(ChartContainer chartContainer);
        protected abstract void Process(Library library);
        protected abstract void Process(Chart chart);
        protected abstract void Process(KnowHowProtectedChart protectedChart);
        protected abstract void Process(BlockType blockType);
        protected abstract void Process(PinType pinType);
        protected abstract void Process(TextBlock textBlock);
        protected abstract void Process(Block block);
        protected abstract void Process(Pin pin);
        protected abstract void Process(Parameter parameter);

        /// <summary>
        /// A protected parameter reaches this step only when its static type is
        /// KnowHowProtectedParameter.
        /// </summary>
        protected abstract void Process(KnowHowProtectedParameter parameter);
        protected abstract void Process(Connection connection);
        protected abstract void Process(RunTimeGroupSetting runTimeGroupSetting);
        protected abstract void Process(ChartInterface chartInterface);
    }
}
