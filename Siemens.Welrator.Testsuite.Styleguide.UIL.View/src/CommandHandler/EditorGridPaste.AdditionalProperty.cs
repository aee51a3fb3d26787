namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;

    partial class EditorGridPaste
    {
        /// <summary>
        /// Copied additional properties are pasted into a rule: paste is enabled when a command object is a rule
        /// or one of its additional properties.
        /// </summary>
        private void HandleAdditionalPropertyCopyEnabling(ICommand command, ICommandUIUpdate updateUi)
        {
            bool isValidTarget = false;
            foreach (var obj in command.CommandObjects)
            {
                string browsableTypeName = ((IBrowsable)obj).GetBrowsableType().TypeName;
                isValidTarget |= browsableTypeName == "Styleguide.Browsable.Rule" || browsableTypeName == "Styleguide.Browsable.AdditionalProperty";
            }
            updateUi.Enabled = isValidTarget;
        }
    }
}
