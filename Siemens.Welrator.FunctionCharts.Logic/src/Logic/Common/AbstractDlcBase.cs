using System;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
  /// <summary>
  /// Provides a base implementation for <see cref="IDlc"/> objects.
  /// </summary>
  public abstract class AbstractDlcBase : IDlc
  {
    private IWorkingContext m_WorkingContext;

    /// <summary>
    /// Initializes a new instance of the<see cref="AbstractDlcBase"/> class.
    /// </summary>
    protected AbstractDlcBase() : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AbstractDlcBase"/> class.
    /// </summary>
    /// <param name="workingContext">The working context.</param>
    protected AbstractDlcBase(IWorkingContext workingContext)
    {
      // A later Attach replaces this context.
      m_WorkingContext = workingContext;
    }

    /// <summary>
    /// Gets the <see cref="IWorkingContext"/>.
    /// </summary>
    public IWorkingContext WorkingContext
    {
      get { return m_WorkingContext; }
    }

    /// <summary>
    /// Gets the result of a check, whether the instance can be unloaded from inmemory database.
    /// </summary>
    public PreDetachResults CanUnload
    {
      // Instances never block unloading.
      get { return PreDetachResults.Allow; }
    }


    /// <summary>
    /// Gets the name of the <see cref="IDlc"/> class.
    /// </summary>
    /// <value>Name of the <see cref="IDlc"/> class.</value>
    public string ClassName
    {
      get
      {
        // The runtime type is used, so each derived class reports its own name.
        return GetType().FullName;
      }
    }

    /// <summary>
    /// Attaches this instance to the working context.
    /// </summary>
    /// <param name="workingContext">The working context.</param>
    /// <remarks>
    /// Attaching a DLC to a working context makes this DLC visible for this working context and all of its subordinated working contexts. 
    /// Unattached DLCs are only visible for the working context in which they have been created.
    /// However, DLCs must be attached only if they shall be recognized to work in subordinated working contexts
    /// that inherit the DLC features from a user defined working context hierarchy.
    /// There are not recommendations when it is necessary to attach a DLC to its working context in a specific situation.
    /// However, it is recommended to attach the DLC as soon as possible preferably in the construction method.
    /// </remarks>
    public virtual bool Attach(IWorkingContext workingContext)
    {
      // Always succeeds and replaces any earlier context. Overrides that return false make Clone
      // return null.
      m_WorkingContext = workingContext;
      return true;
    }

    /// <summary>
    /// Post-Action executed after attaching. Base method implementation dispatches call to DlcPostAttach.
    /// </summary>
    /// <remarks>
    /// This method should be used to do tasks that can not be done in a regular constructor. To do all these tasks
    /// within the constructor is not a good style. As the constructor is also used as Ctor for cloning, you don't
    /// know if he constructor is called for a new object, or for a clone. Normally you want to perform the tasks in
    /// the constructor only for the new object, but not for clones. Because in case you are loading a clone the data
    /// you need normally be set after the creation.
    /// </remarks>
    public virtual void PostAttach()
    {
      // Derived classes should override DlcPostAttach. Overriding this method without calling base
      // skips that hook.
      this.DlcPostAttach();
    }

    /// <summary>
    /// Called before <see cref="Detach"/>.
    /// </summary>
    public virtual void PreDetach()
    {
      this.DlcPreDetach();
    }

    /// <summary>
    /// Detaches this instance from the working context.
    /// </summary>
    public virtual void Detach()
    {
      this.DlcDetach();
    }

    #region IDlc Members

    void IDlc.Detach()
    {
      // The context is cleared only after the virtual Detach has run, so overrides can still use
      // it. The public Detach alone keeps the context.
      this.Detach();
      this.m_WorkingContext = null;
    }

    /// <summary>
    /// Creates a clone of the DLC attached to the specified working context.
    /// </summary>
    /// <param name="workingContext">The working context.</param>
    /// <returns>The attached clone or <c>null</c>.</returns>
    public virtual IDlc Clone(IWorkingContext workingContext)
    {
      // The base CloneDlc returns null, so a class without its own override cannot be cloned.
      IDlc clone = this.CloneDlc();
      // A clone whose Attach fails is dropped and null is returned.
      if ((clone != null) && (!clone.Attach(workingContext)))
      {
        return null;
      }
      return clone;
    }

    #endregion IDlc Members

    #region CloneDlc

    /// <summary>
    /// Creates a clone of the DLC.
    /// </summary>
    /// <returns>The cloned DLC.</returns>
    protected virtual IDlc CloneDlc()
    {
      return null;
    }

    #endregion CloneDlc

    #region DlcPostAttach

    /// <summary>
    /// Post-Action executed after attaching.
    /// </summary>
    protected virtual void DlcPostAttach()
    {
    }

    #endregion DlcPostAttach

    #region DlcPreDetach

    /// <summary>
    /// Called before <see cref="Detach"/>.
    /// </summary>
    protected virtual void DlcPreDetach()
    {
    }

    #endregion DlcPreDetach

    #region DlcDetach

    /// <summary>
    /// Called by <see cref="Detach"/>.
    /// </summary>
    protected virtual void DlcDetach()
    {
    }

    #endregion DlcDetach
  }
}
