/*
 * Sets the MainViewModel resolved from the container as data context, or null in the designer so
 * that design mode resolves no services.
 */
namespace PlcSim.Compact.View
{
    using System.Windows.Controls;
    using GalaSoft.MvvmLight;
    using PlcSim.Compact.ViewModel;

    public partial class PrimaryCpuPanel : UserControl
    {
        public PrimaryCpuPanel()
        {
            this.DataContext = ViewModelBase.IsInDesignModeStatic ? null : Ioc.Resolve<MainViewModel>();
            this.InitializeComponent();
        }
    }
}
