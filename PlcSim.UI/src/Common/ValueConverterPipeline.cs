using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace PlcSim.UI.Common
{
    /// <summary>
    ///     A generic Collection-based IValueConverter class that allows other IValueConverter to be chained
    ///     into a value conversion pipeline. When the Convert function is called, each of the member converters
    ///     in the Pipeline has its Convert function in turn, starting with the element at index 0.
    ///     Similarly, when ConvertBack() is called, each of the member converters has its ConvertBack() in turn, 
    ///     beginning with the highest-indexed converter.
    /// </summary>
    /// <remarks>
    /// Child converters can implement BOTH or ONE of the IValueConverter functions. A converter's
    /// nonimplemented function is still called when the Pipeline runs in that direction.
    /// For example, let's say the Pipeline contained the two converters:
    /// Pipeline = {ConverterA, ConverterB}
    ///
    /// If A implemented a Convert() function, but not a ConvertBack() function, then when Convert()
    /// is called on the Pipeline, it would in turn convert ConverterA.Convert() and ConverterB.Convert()
    /// and the output of ConverterB would be the output of the Pipeline converter.
    /// 
    /// However, if ConvertBack() were called on the Pipeline, it would call ConverterB.ConvertBack() and then
    /// ConverterA.ConvertBack(), which A doesn't implement.
    ///
    /// If this behavior is undesired, the converters with unimplemented methods should be filtered out of 
    /// Pipeline by the caller explicitly before adding them to the Pipeline Collection.
    /// </remarks>
    public class ValueConverterPipeline : List<IValueConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Every step receives the pipeline's own targetType, not a per-step type.
            IEnumerable<ConversionStep> steps = GetSteps(targetType, parameter, culture);
            return Convert(value, steps);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var steps = GetSteps(targetType, parameter, culture);
            // The order is reversed and each step calls its converter's ConvertBack.
            return steps.Reverse().Aggregate(
                value,
                (val, step) => step.ConvertBack(val));
        }

        /// <summary>
        /// Each step's output is the next step's input. An empty pipeline returns the value
        /// unchanged.
        /// </summary>
        private static object Convert(object value, IEnumerable<ConversionStep> steps)
        {
            return steps.Aggregate(
                value,
                (val, step) => step.Convert(val));
        }
        private IEnumerable<ConversionStep> GetSteps(Type targetType, object parameter, CultureInfo culture)
        {
            var paramList = ParseParams(parameter);
            // Zip stops at the shorter sequence. Because the parameters are padded to Count, every
            // converter runs, and parameters beyond Count are dropped.
            return this.Zip(
                paramList,
                (c, p) => new ConversionStep(c, p, targetType, culture));
        }
        private List<string> ParseParams(object parameter)
        {
            var paramList = new List<string>();

            // Splits on commas without trimming, so "10, 20" passes " 20" to the second converter.
            string[] splitParameter = parameter?.ToString().Split(',');
            if (splitParameter != null)
            {
                paramList.AddRange(splitParameter);
            }

            // For example, "10,20" with three converters gives "10", "20" and null.
            while (paramList.Count < this.Count)
            {
                // pad out the param list so that we have one entry for each converter
                paramList.Add(null);
            }

            return paramList;
        }
        /// <summary>
        /// Pairs one converter with its own slice of the parameter, plus the shared target type and
        /// culture.
        /// </summary>
        private class ConversionStep
        {
            private readonly IValueConverter Converter;
            private readonly CultureInfo Culture;
            private readonly string Parameter;
            private readonly Type TargetType;

            public ConversionStep(IValueConverter converter, string parameter, Type targetType, CultureInfo culture)
            {
                this.Converter = converter;
                this.Parameter = parameter;
                this.TargetType = targetType;
                this.Culture = culture;
            }

            public object Convert(object value)
            {
                return Converter.Convert(value, TargetType, Parameter, Culture);
            }

            public object ConvertBack(object value)
            {
                return Converter.ConvertBack(value, TargetType, Parameter, Culture);
            }
        }
    }
}
