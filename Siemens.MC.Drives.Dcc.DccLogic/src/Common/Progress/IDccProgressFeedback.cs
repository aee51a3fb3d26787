using System;
using Siemens.Automation.Basics;
using Siemens.Automation.UI.Controls;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.Progress
{

    /// <summary>
    /// Interface for the progress bar
    /// </summary>
    internal interface IDccProgressFeedback
    {
        /// <summary>
        /// Flag to suppress the GUI progress bar.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
        bool Silent { get; set; }

        /// <summary>
        /// Interruptible
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
        bool Interruptible { get; set; }

        /// <summary>
        /// Shows the progress time
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
        bool ShowTime { get; set; }

        /// <summary>
        /// The type of the progress dialog
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
        ProgressBoxProgressType Type { get; set; }

        /// <summary>
        /// The caption of the progress window
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
        string Caption { get; set; }

        /// <summary>
        /// The progress multi language text
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
        MultiLanguageString MultiLanguageProgressText { get; set; }

        /// <summary>
        /// The progress core text (for overall progress)
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
        MultiLanguageString MultiLanguageProgressCoreText { get; set; }

        /// <summary>
        /// Displays the progress window in 200 ms if no than 300 ms are between two progress updates
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
        void Show();

        /// <summary>
        /// Closes the progress window
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
        void Close();

        /// <summary>
        /// Updates the progress window
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "18.0.1.0")]
        void Update();
    }

}
