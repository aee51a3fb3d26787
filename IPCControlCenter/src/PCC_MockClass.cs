/*
 * Holds an observable collection of control center user controls, empty when constructed.
 */
using System.Collections.ObjectModel;
using ControlCenterInterfaces;

namespace IPC_Control_Center
{
    public class PCC_MockClass
    {
        public ObservableCollection<IControlCenterUserControl> LoadedControls;

        public PCC_MockClass()
        {
            LoadedControls = new ObservableCollection<IControlCenterUserControl>();
        }
    }
}
