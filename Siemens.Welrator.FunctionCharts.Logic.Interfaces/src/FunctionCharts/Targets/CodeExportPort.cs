using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Targets
{
    /// <summary> 
    /// CopyHook data item.
    /// </summary>
    internal sealed class CopyHookItem : HookItem
    {
        /// <summary>
        /// Hidden from the debugger because the Source property already shows the same reference.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly ES.Interfaces.IDomainObject m_Source;

        /// <summary>
        /// Constructs the CopyHook Data.
        /// </summary>
        /// <param name="obj">Source object of the hook.</param>
        /// <param name="parent">Parent of the source object</param>
        /// <param name="source">Object which is used as sample/source of the new object</param>
        internal CopyHookItem(ES.Interfaces.IDomainObject obj, ES.Interfaces.IDomainObject parent, ES.Interfaces.IDomainObject source) : base(obj, parent)
        {
            // Kept as given, with no null check; Source returns exactly this reference.
            m_Source = source;
        }

        /// <summary>
        /// The object that was passed as 'Source' object.
        /// </summary>
        public override ES.Interfaces.IDomainObject Source => m_Source;
    }

    /// <summary> 
    /// CreateHookData.
    /// </summary>
    internal sealed class CreateHookItem : HookItem
    {
        /// <summary>
        /// Hidden from the debugger, so the debugger view shows only the two values read from it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly ObjectParams m_ObjectParams;

        /// <summary>
        /// Constructs the CreateHook Data.
        /// </summary>
        /// <param name="obj"> Object for the new type</param>
        /// <param name="parent">Parent object where the new type lives</param>
        /// <param name="objectParams"> Some additional parameters</param>
        internal CreateHookItem(ES.Interfaces.IDomainObject obj, ES.Interfaces.IDomainObject parent, ObjectParams objectParams ):base(obj, parent)
        {
            // Stored without a null check. A null objectParams is allowed, and then
            // TargetSystemData and FolderParams both return null.
            m_ObjectParams = objectParams;
        }

        /// <summary>
        /// The target system data of the object parameters, or null if there are none.
        /// </summary>
        public override object TargetSystemData => m_ObjectParams?.TargetSystemData;

        /// <summary>
        /// The folder parameters of the object parameters, or null if there are none.
        /// </summary>
        public override object FolderParams => m_ObjectParams?.FolderParams;
    }

}
