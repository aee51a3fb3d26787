/*
 * Implements a symbolic reference: a stored text path that hard references point to and that can
 * later be resolved to real objects. Objects are created through Builder, which needs the target
 * to support symbolic references, or through CreateInstance. Both set the organization unit's
 * HasSymbolicReferences flag, and a delete clears the flag once no references are left.
 * PathAttribute validates the path and fixes it at initialization. TryResolve parses the path once
 * and, for each hard reference, checks the parsed node against the target expression and
 * optionally assigns it, giving one result per reference.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    using System;
    using System.Collections.Generic;

    using Siemens.Automation.MicroFrame;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.Meta;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Welrator.FunctionCharts.MicroModel;
    using Siemens.Welrator.FunctionCharts.CoreModel;
    using Siemens.Welrator.FunctionCharts.Logic.Common;
    using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

    using ES = Siemens.Welrator.ES.Interfaces;
    using EsErrorHandling = Siemens.Welrator.ES.ErrorHandling;

    internal sealed class SymbolicReference : Expression, ISymbolicReference
    {
        public SymbolicReference() { }

        public override string ToString()
        {
            string type = DomainType.Name;
            string source = (string)GetAttribute(DomainObjectIds.SymbolicReference.Attributes.Path);
            string tag = Implementation.GetDebugTag();
            // The result looks like TypeName, then the debug tag, then "(-> path)".
            return string.Format("{0}{2}(-> {1})", type, source, tag);
        }

        public override bool IsDeleteEnabled()
        {
            return true;
        }

        public override EsErrorHandling.IEsResult PrepareDelete(DeleteSet deleteSet)
        {
            // The organization unit is captured before the delete so the post-delete callback can
            // still reach it.
            IMicroObject orgUnit = GetRepresentative().MicroObject;
            deleteSet.OnPostDelete(() =>
            {
                using (IMicroObjectCollection references = orgUnit.TryGetLinkedObjects(OrgUnitData.Relations.SymbolicReferences))
                {
                    // A missing or empty collection after the delete means the last symbolic
                    // reference of the unit is gone.
                    if (references == null || ((ICollection<IMicroObject>)references).Count == 0)
                    {
                        IOrganizationUnitAttributes orgUnitAttr = orgUnit.Host.GetAttributeSet<IOrganizationUnitAttributes>();
                        orgUnitAttr.HasSymbolicReferences = false;
                    }
                }
            });
            return EsResult.OK;
        }

        public override IIecTypeInfo GetTypeInfo()
        {
            return new IecTypeInfo(default(IecDataType));
        }

        public override void OnReferenceRemoved(RefTypes type, bool hooksEnabled)
        {
            // Losing a reference schedules an UnassignedDeletionJob for this object instead of
            // deleting it directly.
            Monitor.ScheduleMaintenanceJob(new UnassignedDeletionJob(this), null);
        }

        public override string GetConnectorLayout(bool asSource)
        {
            return asSource ? "OutOperand" : "InOperand";
        }

        public override object ReplaceCommandObject(object originalCommandObject, string commandId, NameObjectCollection arguments)
        {
            // For ShowProperties an empty string is returned in place of the command object; all
            // other commands go to the base class.
            if (commandId == "Application.ShowProperties")
            {
                return string.Empty;
            }
            return base.ReplaceCommandObject(originalCommandObject, commandId, arguments);
        }

        protected override IPropertyContainer CreatePropertyContainer()
        {
            return new PropertyContainerSymbolicReference(this);
        }

        public sealed class Builder : DomainBuilder
        {
            public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId)
                : base(objectParams, parent, aggregationId, AttributeMode.Init)
            { }

            public override EsErrorHandling.IEsResult CreateDomainObject(CreateHookContext hookContext)
            {
                // Check whether symbolic references are supported by the target:
                TargetMeta targetMeta = this.Parent.GetTargetMeta();
                // A target with no metadata is treated the same as one without the feature.
                if (targetMeta == null || (targetMeta.Features & Siemens.Welrator.FunctionCharts.Logic.Interfaces.TargetFeatures.SymbolicReferences) == 0)
                {
                    return EsResult.OperationNotSupported;
                }

                return this.InitDomainObject(new SymbolicReference(), hookContext);
            }

            protected override EsErrorHandling.IEsResult PostPersist()
            {
                SymbolicReference symbolicRef = (SymbolicReference)DomainObject;
                IOrganizationUnitAttributes orgUnitAttr = symbolicRef.GetRepresentative().CoreObject.GetAttributeSet<IOrganizationUnitAttributes>();
                // The flag is set only after the object has been persisted.
                orgUnitAttr.HasSymbolicReferences = true;
                return null;
            }

        }

        [DomainMeta.Implements(46001)]
        private sealed class PathAttribute : DomainAttribute
        {
            public override EsErrorHandling.IEsResult ValidateValue(AttributeContext context, object value)
            {
                // Setting the value is rejected, so a path can only be given while the object is
                // initialized.
                if (context.Mode == AttributeMode.Set)
                {
                    return EsResult.ElementIsReadOnly;
                }

                string strValue = (string)value;
                if (strValue != null)
                {
                    strValue = strValue.Trim();
                }

                if (string.IsNullOrEmpty(strValue))
                {
                    return new EsResult(ResultCode.RequiredTextIsMissing);
                }

                // The 1000-character limit applies to the trimmed text.
                if (strValue.Length > 1000)
                {
                    return new EsResult(ResultCode.OnlyLimitedNumberOfCharactersAreAllowed, 1000);
                }

                if (DomainHelper.ContainsControlChars(strValue, ignoreWhitespace: false))
                {
                    return new EsResult(ResultCode.InvalidName);
                }
                // The trimmed value is what gets stored.
                return SetValue(context, strValue);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroAttributeAccess(SymbolicReferenceData.Attributes.Path, null, null);
            }
        }

        /// <summary>
        /// Creates a symbolic reference with the given path below the organization unit.
        /// </summary>
        public static IMicroObject CreateInstance(IMicroObject orgUnit, string path)
        {
            // This mirrors Builder at the micro level: it creates the object, sets the path and
            // sets the unit flag the same way PostPersist does.
            IMicroObject retVal = orgUnit.Context.CreateInstance(orgUnit, OrgUnitData.Relations.SymbolicReferences, SymbolicReferenceData.TypeId);
            retVal.SetAttribute(SymbolicReferenceData.Attributes.Path, path);
            IOrganizationUnitAttributes orgUnitAttr = orgUnit.Host.GetAttributeSet<IOrganizationUnitAttributes>();
            orgUnitAttr.HasSymbolicReferences = true;
            return retVal;
        }

        public static EsErrorHandling.IEsResult GetOrCreateInstance(bool checkOnly, OrganizationUnit orgUnit, string path, out ES.IDomainObject symbolicReference)
        {
            // An existing reference whose path equals the given one exactly is reused, and nothing
            // is created.
            symbolicReference = ES.DomainObjectTools.GetFirstLinkedObject(orgUnit.ExternalVarDeclaration, DomainObjectIds.ExternalVarDeclaration.Relations.SymbolicReferences, new ES.ValueCondition(DomainObjectIds.SymbolicReference.Attributes.Path, ES.Comparison.Equal, path));
            if (symbolicReference != null)
            {
                return EsResult.OK;
            }

            ObjectParams creationData = new ObjectParams(DomainObjectIds.SymbolicReference.Type);
            creationData.SetAttribute(DomainObjectIds.SymbolicReference.Attributes.Path, path);

            // checkOnly is handed to the creator, so a check-only call goes through the same
            // creation path.
            DomainCreator creator = new DomainCreator(checkOnly, HookCallContext.DesignTime);
            EsErrorHandling.IEsResult result = creator.CreateInstance(orgUnit.ExternalVarDeclaration, creationData);
            symbolicReference = creationData.CreatedObject;
            return result;
        }


        #region ISymbolicReference

        public EsErrorHandling.IEsResult<IList<SymbolicReferenceResolution>> CanTryResolve()
        {
            // This runs the check only; no expression is assigned.
            return TryResolve(true);
        }

        public EsErrorHandling.IEsResult<IList<SymbolicReferenceResolution>> TryResolve()
        {
            return TryResolve(false);
        }

        /// <summary>
        /// checkOnly decides whether expressions that pass CanAssign are also assigned.
        /// </summary>
        private EsErrorHandling.IEsResult<IList<SymbolicReferenceResolution>> TryResolve(bool checkOnly)
        {
            List<SymbolicReferenceResolution> resolutions = new List<SymbolicReferenceResolution>();

            string path = (string)GetAttribute(DomainObjectIds.SymbolicReference.Attributes.Path);
            ES.IDomainObject parsedNode;
            // The path is parsed once for all references. On failure parsedNode stays null and
            // parseError holds the reason.
            EsErrorHandling.IEsResult parseError = PathHelper.ParsePath(path, this.GetRepresentative(), false, out parsedNode);
            // The loop walks a snapshot collection while Assign may run inside it.
            using (ES.IDomainObjectCollection references = GetLinkedObjects(DomainObjectIds.SymbolicReference.Relations.HardReferences, (ES.DomainCollectionParams)ES.DomainCollectionKind.Snapshot))
            {
                foreach (ES.IDomainObject item in references)
                {
                    IExpression expr = (IExpression)item.GetLinkedObject(DomainObjectIds.HardReference.Relations.TargetExpression);
                    if (parsedNode == null)
                    {
                        // When the path does not parse, every hard reference gets the parse error
                        // as its result.
                        resolutions.Add(new SymbolicReferenceResolution(path, expr, parseError));
                        continue;
                    }

                    EsErrorHandling.IEsResult result = expr.CanAssign(parsedNode, item, null);

                    if (!checkOnly && result.IsOK)
                    {
                        // Assign runs only when CanAssign succeeded; its result replaces the check
                        // result.
                        result = expr.Assign(parsedNode, item, null);
                    }

                    resolutions.Add(new SymbolicReferenceResolution(path, expr, result));
                }
            }

            // The list carries one resolution per hard reference, and the overall result is the
            // parse result.
            return new EsResult<IList<SymbolicReferenceResolution>>(resolutions, parseError);
        }

        #endregion
    }
}
