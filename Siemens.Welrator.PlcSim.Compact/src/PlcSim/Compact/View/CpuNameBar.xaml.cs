namespace PlcSim.Compact.View;

using System.Windows.Controls;
using PlcSim.Compact.ViewModel;

public partial class CpuNameBar : UserControl
{
    public CpuNameBar()
    {
        // ReSharper disable once ConditionIsAlwaysTrueOrFalse
        if (GalaSoft.MvvmLight.ViewModelBase.IsInDesignModeStatic)
        {
            // In the design mode, the MainViewModel is not wanted since it would
            // create all sorts of other ViewModels which are not in order.
            this.DataContext = null;
        }
        else
        {
            this.DataContext = Ioc.Resolve<MainViewModel>();
        }

        // The DataContext is set first so bindings created here resolve against it immediately.
        this.InitializeComponent();
    }
}
