namespace ControlCenterInterfaces
{
    /// <summary>
    /// A quick action button, exported through MEF and loaded from the Plugins folders.
    /// </summary>
    public interface IQuickAction
    {
        string DisplayName { get; }
        bool IsNeeded { get; }
        bool QuickActionState { get; set; }
        RelayCommand CustomActionCommand { get; set; }

        void Action(object o);
        void Unload();
    }
}
