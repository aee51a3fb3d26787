using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.FrameApplication.SettingsEditor;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Editor
{
  // The objects of this class will be used as a containers for the settings editor properties and map the properties 
  // to the wanted objects or simply act as an object-property placeholder.
  /// <summary>
  /// So far there are not a lot of settings for the CFC plug-in therefore it doens't have
  /// a own settings page ('Tools' > 'Settings', in the TIA portal) but creates a 
  /// 'Function Charts Editor' settings tab at the 'Settings' section of the 'Tools' ribbon.<br/>
  /// That means there's one property container for all editors and a single property adapter for
  /// the color setting.<br/>
  /// For a more detailed description on the TIA portals settings dialog, see TIA's Open User 
  /// Interface API documentation.
  /// </summary>
  internal class PropertyContainerSettingEditor : IPropertyContainer, IDlc, IPropertyViewControlInfoProvider
  {
    /// <summary>
    /// Both fields stay null until Attach. The click handler needs m_SettingsService, so Attach has
    /// to come before any click.
    /// </summary>
    private IWorkingContext m_WorkingContext;
    private ISettingsService m_SettingsService;


    /// <summary>
    /// Initialize the container. No properties available at this phase.
    /// </summary>
    public PropertyContainerSettingEditor()
    {
      m_WorkingContext = null;
      m_SettingsService = null;
    }


    /// <summary>
    /// Adds click processing to a button named <c>DefaultColors</c>, which the 
    /// default color button is expected to have.
    /// </summary>
    /// <param name="ctrl">The default color button.</param>
    public void DefaultColorsControl(System.Windows.Forms.Control ctrl)
    {
      // Each call adds another handler. Wiring the same control twice resets the settings twice
      // per click.
      ctrl.Click += DefaultColors_Click;
    }


    // Callback for pressing the default color button.
    private void DefaultColors_Click(object sender, System.EventArgs e)
    {
      // Resetting the settings like this causes the PropertyAdapterConnectionColors to be force updated.
      m_SettingsService.ResetSettings("FunctionCharts/Editor/Cfc/Connections");
    }


    // IPropertyContainer interface
    public event System.EventHandler ObjectChanged
    {
      // To satisfy the compiler, we define empty accessor procedures because no 
      // one should subscribe itself on this event.
      add { }
      // Subscriptions are discarded and the event is never raised.
      remove { }
    }


    /// <summary>
    /// Override from <c>IPropertyContainer</c>.
    /// </summary>
    public IList<string> Properties
    {
      get
      {
        // Returns null, not an empty list, so this container supplies no property names of its
        // own.
        return null;
      }
    }


    /// <summary>
    /// Override from <c>IPropertyContainer</c>.
    /// </summary>
    public IPropertyAdapter this[string name]
    {
      get
      {
        return null;
      }
    }


    // IDlc interface

    /// <summary>
    /// Override from <c>IDlc</c> : stores the working context and loads
    /// the global settings service.
    /// </summary>
    /// <param name="workingContext">The working context</param>
    public bool Attach(IWorkingContext workingContext)
    {
      m_WorkingContext = workingContext;
      // The global service is loaded here; the default colors click depends on it.
      m_SettingsService = Tools.LoadSettingsService(m_WorkingContext);
      return true;
    }


    /// <summary>
    /// Override from <c>IDlc</c>. Says this component cannot be unloaded.
    /// </summary>
    public PreDetachResults CanUnload
    {
      // Denying unload keeps the container, its settings service and the button subscriptions
      // alive for the session.
      get { return PreDetachResults.Deny; }
    }


    /// <summary>
    /// Override from <c>IDlc</c>. Tells the runtime, which class is the actual
    /// implementation of dlc container.
    /// </summary>
    public string ClassName
    {
      get { return this.GetType().ToString(); }
    }


    /// <summary>
    /// Override from <c>IDlc</c>.
    /// </summary>
    public IDlc Clone(IWorkingContext workingContext)
    {
      // No per-context copy is made.
      return null;
    }


    /// <summary>
    /// Override from <c>IDlc</c>. Currently does nothing.
    /// </summary>
    public void Detach()
    {}


    /// <summary>
    /// Override from <c>IDlc</c>.
    /// </summary>
    public void PostAttach()
    {}


    /// <summary>
    /// Override from <c>IDlc</c>.
    /// </summary>
    public void PreDetach()
    {}


    /// <summary>
    /// Override from <c>IDlc</c>.
    /// </summary>
    public IWorkingContext WorkingContext
    {
      get
      {
        return m_WorkingContext;
      }
    }


    /// <summary>
    /// Says what target name and object should be used in the properties document.<br/>
    /// This is a (actually the) mean to associate the property container and the 
    /// properties names to the actual data to be managed (in our case the tool settings).
    /// </summary>
    public IDictionary<string, object> GetTargetObjects()
    {
      // The key is the target name the properties document refers to, and this container is the
      // object behind it.
      return new Dictionary<string, object>() { { "Siemens.Welrator.FunctionCharts.Editor.Settings.Target", this } };
    }
  }
}
