/*
 * Merges an organization unit from the source into the destination. It reconciles the IO variable
 * tree first, then attributes. It then overwrites the destination's protection, password and
 * PasswordId expando value with the source's values. IO variables missing in the destination are
 * created later by Create phase jobs, and each job copies the whole nested subtree under the
 * variable.
 */
using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge
{
    internal sealed class OrgUnitLogic : DomainMergeLogic
    {
        private const int IOVariablesRelation = 502;
        private const int IOVariableTypeRef = 23;
        private const string PasswordIdKey = "PasswordId";

        public OrgUnitLogic(MergeController controller)
            : base(controller)
        {
        }

        /// <summary>
        /// IO variables are reconciled before attributes, and the core and expando values below are
        /// copied last.
        /// </summary>
        public void Reconcile(OrganizationUnit source, OrganizationUnit destination)
        {
            ReconcileIOVariables(source.IOVarDeclaration, destination.IOVarDeclaration);
            ReconcileAttributes(source, destination);
            var sourceCoreAttributes = Tools.GetCoreAttributes(source.CoreObject);
            var destinationCoreAttributes = Tools.GetCoreAttributes(destination.CoreObject);
            destinationCoreAttributes.Protection = sourceCoreAttributes.Protection;
            // Protection and password are taken directly from the source and overwrite the
            // destination's values, whatever they were.
            destinationCoreAttributes.Password = sourceCoreAttributes.Password;

            var sourceExpandoAttributes = Tools.GetGenericAttributeSet<ICoreExpandoAttributes>(source.CoreObject);
            var destinationExpandoAttributes = Tools.GetGenericAttributeSet<ICoreExpandoAttributes>(destination.CoreObject);
            // The PasswordId expando value is copied together with the password so both come from
            // the same side.
            destinationExpandoAttributes.SetAttribute(PasswordIdKey, sourceExpandoAttributes.GetAttribute(PasswordIdKey));
        }

        /// <summary>
        /// For each matched pair, the method calls itself on that pair, so nested IO variables at
        /// any depth are reconciled.
        /// </summary>
        public void ReconcileIOVariables(DomainObject sourceParent, DomainObject destinationParent)
        {
            Reconcile<IOVariable>(sourceParent, destinationParent,
                IOVariablesRelation, true,
                DeleteObjects,
                (source, destination) =>
            {
                ReconcileAttributes(source, destination);
                CallMergeHook(source, destination);
                ReconcileIOVariables(source, destination);
            },
            (source, index) =>
            {
                // Creation is deferred to a Create phase job that captures the source variable and
                // its index. The controller's local queues must therefore exist when this callback
                // runs.
                m_Controller.AddJob(MergeController.Phase.Create, () =>
                {
                    CopyIOVariable(source, destinationParent, index);
                });
            });
        }

        private void CopyIOVariable(IOVariable source, DomainObject destinationParent, int index)
        {
            // The new object's type comes from IOVariableTypeRef; the index places it among its
            // siblings.
            var create = new ObjectParams(IOVariableTypeRef)
            {
                Index = index,
            };
            InitAttributes(source, create);
            // The new instance takes the source's local id as its InstanceId.
            var creator = new DomainCreator(false, HookCallContext.Merge) { InstanceId = source.MicroObject.LocalId };
            var result = creator.CreateInstance(destinationParent, create);
            // A failed result logs and throws a MergeException, which stops this job and any
            // nested copies not yet made.
            m_Controller.ThrowOnError(result);
            var destination = (IOVariable)create.CreatedObject;
            CallMergeHook(source, destination);
            using (var childObjects = source.GetLinkedObjects(IOVariablesRelation))
            {
                foreach (IOVariable nestedIOVariable in childObjects)
                    CopyIOVariable(nestedIOVariable, destination, -1);
            }
        }
    }
}
