namespace Siemens.Automation.Edd.BaseUI.Controls.ConfigurationInterface
{
    using Siemens.Automation.Edd.BaseUI.Controls.DiagramControl;

    /// <summary>
    /// Configuration view of a value item: how its curve values may be handled.
    /// </summary>
    public static class ValueItem
    {
        public static class HandlingType
        {
            /// <summary>
            /// Fixed values can only be read; dragging leaves them where they are.
            /// </summary>
            public const Handling Fixed = Handling.Read;
        }
    }
}
