using Siemens.Automation.Basics;

namespace Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc
{
    /// <summary>
    /// Base class of DLC
    /// </summary>
    public abstract class BaseDlc : IDlc
    {
        #region Additional Methods

        /// <summary>
        /// Called when this instance called by the framework to clone it self
        /// Derive classes shall override it to implement the specific behavior
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <returns>IDlc.</returns>
        protected abstract IDlc OnClone(IWorkingContext workingContext);

        /// <summary>
        /// Service: return the name of this DLC instance, it might be used by stream-deserialization
        /// Derive classes shall override it to help deserialize a saved DLC
        /// </summary>
        /// <returns>Class name of Dlc.</returns>
        protected abstract string GetClassName();
        #endregion Additional Methods
        #region Public Methods

        /// <summary>
        /// Query whether this DLC instance accepts attachment to a IScope instance
        /// </summary>
        /// <param name="workingContext">An IScope implementation instance</param>
        /// <returns>
        /// true if we can <see langword="work"/> perfectly over this parameter
        /// </returns>
        /// <remarks>
        /// <para>
        /// 1. this is step 1 of the attach process, there might be a lock in this step indicating
        /// a write transaction working on the target scope
        /// </para>
        /// <para>2. query the system (Platform and/or DLC) not the user</para>
        /// <para>
        /// 3. implement null check, method would return <c>false</c> if the parameter is <see langword="null"/> reference
        /// </para>
        /// <para>
        /// 4. DLC should set WorkingContext property properly, we can use event _WorkingContextSet_ instead
        /// </para>
        /// </remarks>
        public bool Attach(IWorkingContext workingContext)
        {
            // Every public member of this class only forwards to a protected On* or abstract
            // method. The public members are not virtual, so derived classes change behaviour by
            // overriding the On* methods.
            return OnAttach(workingContext);
        }
        /// <summary>
        /// Called when this DLC object is attached to target scope and after OnAttach
        /// Method is used to enable additional initialization after the scope was entirely attached.
        /// Using a cast conversion some initialization work, that needs the entire attach could be done here. Eventually one wants to access attached context from
        /// outside - using a token, for example. This might be done after the entire attach has been called;
        /// Notice, method will be called after every OnAttach call - for example if DLC is cloned.
        /// </summary>
        public void PostAttach()
        {
            OnPostAttach();
        }
        /// <summary>
        /// Called when this DLC object is removed from attached IScope but before OnDetach
        /// Method is used to enable actions before the scope was entirely detached.
        /// Using a cast conversion some unitialization work, that needs the entire attach could be done here. Eventually one wants to access attached context from
        /// outside - using a token, for example. This might be done befor the entire detach has been called;
        /// Notice, method will be called before every OnDetach call - for example if DLC is cloned.
        /// </summary>
        public void PreDetach()
        {
            OnPreDetach();
        }
        /// <summary>
        /// Called before this DLC instance detach from its IScope
        /// </summary>
        /// <remarks>
        /// <para>after this method called, DLC implementation should set WorkingContext to null.</para>
        /// </remarks>
        public void Detach()
        {
            OnDetach();
        }
        /// <summary>
        /// Clones this DLC instance for the given working context.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <returns>The cloned DLC.</returns>
        public IDlc Clone(IWorkingContext workingContext)
        {
            // Cloning is left entirely to the derived class. This base neither copies
            // WorkingContext nor attaches the returned instance.
            return OnClone(workingContext);
        }
        /// <summary>
        /// Queried when framework need to unload this extension
        /// </summary>
        public PreDetachResults CanUnload
        {
            // Evaluated on every read and never cached, so an override may report a different
            // result each time it is queried.
            get { return OnCanUnload(); }
        }
        /// <summary>
        /// This property is intended to recover a IDlc implementation from a stream. Result of this property
        /// is used as parameter of ITypeRepository's GetInstance( ) method to request a concrete instance.
        /// </summary>
        public string ClassName
        {
            // Read through GetClassName on every access. The returned name is what the remarks
            // above say is used to recreate the instance from a stream, so it has to stay the same
            // for a given type.
            get { return GetClassName(); }
        }

        /// <summary>
        /// Gets the working context.
        /// </summary>
        /// <value>The working context.</value>
        public IWorkingContext WorkingContext { get; private set; }

        /// <summary>
        /// Called when [attach].
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <returns><c>true</c> if the working context was set; otherwise, <c>false</c>.</returns>
        protected virtual bool OnAttach(IWorkingContext workingContext)
        {
            // A null context makes Attach return false and leaves WorkingContext at whatever value
            // it already had.
            if (workingContext == null)
            {
                return false;
            }
            // WorkingContext has a private setter, so only this base method can assign it. An
            // override that does not call base.OnAttach leaves the property unset.
            WorkingContext = workingContext;
            return true;
        }
        /// <summary>
        /// Called when [post attach].
        /// </summary>
        protected virtual void OnPostAttach()
        {
        }
        /// <summary>
        /// Called when [pre detach].
        /// </summary>
        protected virtual void OnPreDetach()
        {
        }
        /// <summary>
        /// Called when [detach].
        /// </summary>
        protected virtual void OnDetach()
        {
            WorkingContext = null;
        }
        /// <summary>
        /// Called when [user requests unload].
        /// </summary>
        /// <returns>PreDetachResults.</returns>
        protected virtual PreDetachResults OnCanUnload()
        {
            // By default unloading is reported as needing no validation. Derived classes override
            // this to report another result.
            return PreDetachResults.NAVT_NoValidation;
        }
        #endregion
    }
}
