namespace Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter
{
    using System;
    using Siemens.MC.Drives.Dcc.Common.Tools;
    using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
    using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;
    using Siemens.Automation.Basics;
    using Siemens.MC.Drives.Dcc.DccLogic.Common;

    /// <summary>
    /// Represents class for format the DCC pin name.
    /// </summary>
    [Serializable]
    internal class PinNameFormatter
    {
        /// <summary>
        /// Value of the working context.
        /// </summary>
        private readonly IWorkingContext m_WorkingContext;

        /// <summary>
        /// Value of the pin.
        /// </summary>
        private readonly UBlockPin m_Pin;

        /// <summary>
        /// hold a instance of type IParameterNameFormatter.
        /// </summary>
        private readonly IParameterNameFormatter m_ParameterNameFormatter;

        /// <summary>
        /// Initializes a new instance of the <see cref="PinNameFormatter"/> class.
        /// </summary>
        /// <param name="pin">The Dcc pin.</param>
        /// <param name="parameterNameFormatter">The IParameterNameFormatter.</param>
        internal PinNameFormatter(UBlockPin pin, IParameterNameFormatter parameterNameFormatter)
        {
            m_Pin = pin;
            // The working context is taken once, from the pin's variable member, when the
            // formatter is built.
            m_WorkingContext = pin.VariableMember.GetWorkingContext();
            m_ParameterNameFormatter = parameterNameFormatter;
        }

        /// <summary>
        /// Formats the pin text.
        /// </summary>
        /// <returns>the pin text.</returns>
        internal string FormatPinText()
        {
            // The settings service is fetched on every call, so a change to ShowPinName takes
            // effect the next time the text is formatted.
            var dccSettingsService = m_WorkingContext.LoadService<IDccSettingsService>();

            // The parameter text is used only for a published pin that has a parameter number
            // while ShowPinName is off; in every other case the pin name is returned.
            if (m_Pin.IsPublished)
            {
                if (m_Pin.ParameterNumber.HasValue && !dccSettingsService.ShowPinName)
                {
                    return m_ParameterNameFormatter.FormatParameterText(m_Pin.IsBico, m_Pin.VariableDataType, m_Pin.IsInput, m_Pin.ParameterNumber);
                }
            }

            return m_Pin.Name;
        }
    }
}
