using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Welrator.ES.Interfaces;


namespace Siemens.Welrator.FunctionCharts.Editor.Customization
{
    /// <summary>
    /// The editor asks for pages by tabIndex, counting from 0. The returned PropertyPageInfo
    /// carries the title and control, and its ServiceProvider must resolve IPropertyContainer.
    /// </summary>
    public interface IPropertyPageExtension
    {
        /// <summary>
        /// Gives a possibility to add additional pages to the properties sheet.
        /// </summary>
        /// <param name="selectedObject"></param>
        /// <param name="tabIndex"> 0.. n</param>
        /// <param name="parentPanel">The property tab</param>
        /// <param name="workingContext"></param>
        /// <param name="viewFrame"></param>
        /// <param name="selectionProvider"></param>
        PropertyPageInfo GetAdditionalCustomPropertyPage(IDomainObject selectedObject, int tabIndex,
                                                                 Control parentPanel, IWorkingContext workingContext,
                                                                 IViewFrame viewFrame,
                                                                 ISelectionProvider selectionProvider);
        
    }
}
