namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// Values of the curve flag that UpdateCurveData sets (CurveDiagramItem.m_flag).
    /// </summary>
    internal static class drawFlags
    {
        /// <summary>
        /// Plain line through each sample.
        /// </summary>
        public const int normal = 0;

        /// <summary>
        /// Reduced min/max band without ruler lookup.
        /// </summary>
        public const int reduced = 3;
    }
}
