/*
 * Groups three enumerations, for states, step control modes and a startup consistency value,
 * inside a class with no other members.
 */
using System.Diagnostics.CodeAnalysis;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
    /// <summary>
    /// Common Globals for Sfc editors
    /// </summary>
    public class SfcStateGlobals
    {
        # region State handling

        /// <summary>
        /// No values are given, so members count from Idle = 0 to Stopped = 15. Inserting a member
        /// renumbers every later one and changes the meaning of any stored numeric value.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification="Apparently Microsoft's FxCop isn't aware of custom bitwise operators.")]
        public enum State
        {
            Idle,
            Run,                    // Dependent Chart started
            Completed,              // Quit when Trans true
            Held,                   // Hold
            Aborted,                // Invalid
            Starting,
            Completing,
            ErrorCompleting,
            Holding,
            Resuming,
            Error,
            HeldError,
            ResumingError,
            Aborting,
            Stopping,
            Stopped
        };


        #region ControlMode handling

        /// <summary>
        /// define for control mode extensions
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification="Apparently Microsoft's FxCop isn't aware of custom bitwise operators.")]
        public enum StepControlMode
		{
			/// <summary>
			/// Numbered 0 to 4 in this order, with Transition as the default value 0.
			/// </summary>
			Transition,
			Operator,
			TransitionAndOperator,
			TransitionOrOperator,
			StepSpecific
		}

        #endregion ControlMode handling

        #region ASStartup handling

        /// <summary>
        /// define for ASStartup Types
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification="Apparently Microsoft's FxCop isn't aware of custom bitwise operators.")]
        public enum ASStartupState
		{
			/// <summary>
			/// None is 0 and is therefore what an unassigned field holds.
			/// </summary>
			None,
			Consistent,
			Inconsistent
			}

        #endregion ASStartup handling
        #endregion State handling
    }
}
