/*
 * Classifies a core object for multiuser editing. Subclasses decide identity by overriding
 * HasIdentity, which defaults to true. Merge is enabled only when the object has an identity and
 * the metadata of its target has the MultiUserFeature bit set.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.Multiuser.Classification;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge
{
  /// <summary>
  /// DLC that classifies Fc specific objects.
  /// </summary>
  internal class ObjectClassifier :
    AbstractDlcBase,
    IObjectClassifier
  {
    /// <summary>
    /// Single-bit mask tested against the target metadata's feature flags.
    /// </summary>
    private const long MultiUserFeature = 0x80000L;

    protected ObjectClassifier()
    {
    }

    protected virtual bool HasIdentity(ICoreObject coreObject)
    {
      return true;
    }

    public IObjectClassification Classify(ICoreObject coreObject, ICorePersistence persistence)
    {
      bool hasIdentity = HasIdentity(coreObject);
      bool mergeEnabled = false;

      if (hasIdentity)
      {
        // Only objects having an identity can satisfy the conditions below. 
        var broker = TargetBroker.Load(Tools.GetWorkingContext(coreObject));
        var targetMeta = broker.GetTargetMeta(Tools.GetTarget(coreObject, false));
        // Without target metadata, mergeEnabled stays false. For example, features 0x80001 &
        // 0x80000 is nonzero, so merge is enabled; 0x00001 gives zero, so it is disabled.
        if (targetMeta != null)
          mergeEnabled = ((long)targetMeta.Features & MultiUserFeature) != 0L;
      }

      return new ObjectClassification(hasIdentity, mergeEnabled);
    }
  }
}
