using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.Common
{
    /// <summary>
    ///     Provides generic helper methods to access IAttributeSets and get parts.
    /// </summary>
    public static class CoreObjectTool
    {
        /// <summary>
        /// Helps to check the <see cref="ObjectType" /> of an <see cref="ICoreObject" />.
        /// </summary>
        /// <param name="coreObject">Checks the <see cref="ObjectType" /> of this <see cref="ICoreObject" />.</param>
        /// <param name="coreTypeId">Id of the <see cref="ObjectType" />.</param>
        /// <returns>
        /// If the id refers to the actual object type <see langword="true" />, otherwise
        /// <see langword="false" />. Also <see langword="false" /> if <paramref name="coreObject" /> is null.
        /// </returns>
        public static bool IsTypeOf(this ICoreObject coreObject, TypeId coreTypeId)
        {
            // A null object gives false instead of throwing, so the result can be tested without a
            // prior null check.
            if (coreObject == null)
            {
                return false;
            }

            // The type id is looked up in the object's own context meta model. The check then goes
            // to the overload that takes the resolved object type, not back into this extension.
            return coreObject.IsTypeOf(coreObject.Context.Meta.GetObjectType(coreTypeId));
        }

        /// <summary>
        /// Helps you to easily retrieve an AttributeSet of a certain type from an <see cref="ICoreObject" />.
        /// </summary>
        /// <typeparam name="T">Type of the AttributeSet to retrieve.</typeparam>
        /// <param name="coreObject"><see cref="ICoreObject" />, where we want to retrieve teh AttributeSet from.</param>
        /// <returns>
        /// The <see cref="IAttributeSet" /> of the requested type from the specified
        /// <see cref="ICoreObject" />. Null if the <see cref="ICoreObject" /> does not have an AttributeSet of the specified
        /// type.
        /// </returns>
        /// <contract>
        /// <exception casename="NullCoreObject" exceptiontype="ArgumentNullException" invalidparametername="coreObject">
        /// <paramref
        ///     name="coreObject" /> does not which point to an instance.
        /// </paramref>
        /// </exception>
        /// </contract>
        [SuppressMessage("Microsoft.Design", @"CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "Requires project to project change.")]
        public static T GetAttributeSet<T>(this ICoreObject coreObject) where T : class
        {
            // Unlike IsTypeOf, a null object throws here instead of giving a default result.
            ArgumentForSQ.VerifyNotNull(coreObject, "coreObject");

            // The as cast returns null both when no set of that type exists and when the returned
            // set is not a T. Callers cannot tell these two cases apart.
            return coreObject.GetAttributeSet(typeof (T)) as T;
        }
    }
}
