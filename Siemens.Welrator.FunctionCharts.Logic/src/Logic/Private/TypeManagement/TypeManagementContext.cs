using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
  /// <summary>
  /// Helper class holding context information about currently performed
  /// modifications (new/remove of object, type update, ...)
  /// </summary>
  internal sealed class  TypeManagementContext
  {
    /// <summary>
    /// All flags only move from false to true and are never reset, so a context carries its
    /// findings until it is discarded.
    /// </summary>
    public bool IsUpdating {         
      get;
      private set; 

      }

    public void SetUpdating()
    {
      IsUpdating = true;
    } 
    /// <summary>
    /// Gets the current removal mode -- either RemovedObjectsDeleted if
    /// V13 SP1 UC4 or above is loaded
    /// </summary>
    public bool RemovedObjectsDeleted { 
      get; 
      private set; 
    }

    public void SetRemovedObjectsDeleted()
    {
      RemovedObjectsDeleted = true;
    }
    /// <summary>
    /// Gets the state of whether CORE Model V2 is active in this system
    /// </summary>
    public bool NewCoreModel 
    { 
      get; 
      private set; 
    }

    public void SetNewCoreModel()
    {
      NewCoreModel = true;
    }    

    /// <summary>
    ///  Returns the states of Advance IO variable
    /// </summary>
    public bool UsesExtensibleIOs 
    { 
      get; 
      private set; 
    }

    /// <summary>
    /// This is set during member initialisation as soon as one extensible IO is seen. Instances and
    /// CanUpdate read it later.
    /// </summary>
    public void SetExtensibleIOs()
    {
      UsesExtensibleIOs = true;
    }

    /// <summary>
    /// Marks the start of an update
    /// </summary>
    public void StartUpdate()
    {
      // The update constructor of TypeManager calls this on the context shared with the
      // comparison.
      SetUpdating();
    }
  }
}
