/*
 * Shared update argument instances and null-tolerant adapter lookup on property containers.
 */
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter
{
  public static class PropertyAdapterExtension
  {
    /// <summary>
    /// Each field is a single static instance handed to every caller, so changing one of them
    /// affects every later use.
    /// </summary>
    public static readonly PropertyAdapterUpdateEventArgs EmptyUpdateArgs = new PropertyAdapterUpdateEventArgs();

    public static readonly PropertyAdapterUpdateEventArgs VisualizationChangedUpdateArgs = new PropertyAdapterUpdateEventArgs()
    {
      PropertyChangedReason = PropertyChangedReason.VisualizationChanged,
      UpdateControlState = true
    };

    public static bool TryGetAdapter(this IPropertyContainer container, string name, out IPropertyAdapter adapter)
    {
      adapter = container.TryGetAdapter(name);
      // The result is false whenever the container is null or has no adapter under that name.
      return adapter != null;
    }

    public static IPropertyAdapter TryGetAdapter(this IPropertyContainer container, string name)
    {
      // A null container yields null instead of throwing; otherwise the container's indexer
      // decides what a missing name returns.
      return container?[name];
    }
  }
}
