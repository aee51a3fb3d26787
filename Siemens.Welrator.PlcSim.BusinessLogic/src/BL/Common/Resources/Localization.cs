/*
 * Exposes each sequence feedback message as a property that looks up the resource of the same
 * name. All lookups go through one shared ResourceManager and use the current UI culture at the
 * time of each read.
 */
using System.Globalization;
using System.Resources;

namespace Siemens.Welrator.PlcSim.BL.Common.Resources
{
    /// <summary>
    /// The sequence feedback messages ("SequenceFeedback"): why a sequence can't run.
    /// </summary>
    public static class Localization
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager("Siemens.Welrator.PlcSim.BL.Common.Resources.Localization", typeof(Localization).Assembly);

        public static string NoEnabledActionSteps => Get(nameof(NoEnabledActionSteps));
        public static string TriggerIsInvalid => Get(nameof(TriggerIsInvalid));
        public static string StatusInvalidRepeatTime => Get(nameof(StatusInvalidRepeatTime));
        public static string StatusInvalidStopTime => Get(nameof(StatusInvalidStopTime));
        public static string SequenceFrequencyInvalid => Get(nameof(SequenceFrequencyInvalid));
        public static string SequenceTimeInvalid => Get(nameof(SequenceTimeInvalid));
        public static string InvalidSequence => Get(nameof(InvalidSequence));
        public static string OverlapAddress => Get(nameof(OverlapAddress));

        /// <summary>
        /// Because the culture is read on every call, changing CurrentUICulture changes the text on
        /// the next read. A name absent from the resources returns null.
        /// </summary>
        private static string Get(string name) => ResourceManager.GetString(name, CultureInfo.CurrentUICulture);
    }
}
