/*
 * Walks a tree of source descriptions and applies a type update to the destination objects. It
 * overwrites their attributes, adjusts the literals of every instance when the data type changed,
 * refreshes connectors when visibility changed, and then descends into member descriptions.
 * Literals that could not be carried over are collected as results in the update procedure's
 * ResetValues. Processing stops at the first failed OperationResult.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Dcs.Tracing;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.TypeManagement;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
    internal sealed class VisitorUpdateDomainObjects : VisitorBase
    {
        private readonly FunctionChartsFrame m_FunctionChartsFrame;
        private readonly TypeUpdateProcedure m_UpdateProcedure;

        public VisitorUpdateDomainObjects(DescriptionSourceBase startObject, FunctionChartsFrame functionChartsFrame, TypeUpdateProcedure procedure)
            : base(startObject)
        {
            m_FunctionChartsFrame = functionChartsFrame;
            m_UpdateProcedure = procedure;
        }

        protected override void VisitDescriptionSourceBase(DescriptionSourceBase myDescription)
        {
            if (!myDescription.IsRemoved)
            {
                // The old type info is copied before OverwriteAttributes runs, so the comparison
                // below still sees the type in force before the update.
                IIecTypeInfo oldType = TypeDef.Copy(Tools.GetService<IIecTypeInfo>(myDescription.OldObject));
                OperationResult = myDescription.DestinationObject.DomainBuilder.OverwriteAttributes(myDescription.Details != 0);

                if (!IsOK)
                {
                    return;
                }

                if (myDescription.DestinationObject.HasDataTypeChanged())
                {
                    string dst = (string)myDescription.DestinationObject.DomainBuilder.DomainObject.GetAttribute(12);
                    IIecTypeInfo newType = Tools.GetService<IIecTypeInfo>(myDescription.DestinationObject.DomainBuilder.DomainObject);
                    // Whether the new data type is parameterizable picks the message:
                    // CantKeepLiteral when it is, ResetLiteral when it is not.
                    bool keepLiteral = TypeDef.Lookup(newType.DataType).IsParameterizable;

                    foreach (VariableMember instance in myDescription.Instances)
                    {
                        string newLiteral;
                        string init;
                        OperationResult = instance.AdjustAttributes(oldType, newType, out newLiteral, out init);
                        if (!IsOK)
                        {
                            return;
                        }

                        // A result is recorded only when AdjustAttributes produced a new literal
                        // but no initial value.
                        if ((newLiteral != null) && (init == null))
                        {
                            string myPath = PathHelper.GetPath(instance);
                            EsResult result = keepLiteral
                                ? new EsResult(ResultCode.CantKeepLiteral, myPath, newLiteral, dst, TypeDef.GetName(oldType, TypeInfoAspects.Declaration), TypeDef.GetName(newType, TypeInfoAspects.Declaration))
                                : new EsResult(ResultCode.ResetLiteral, myPath, TypeDef.GetName(newType, TypeInfoAspects.Declaration), newLiteral);
                            result.LocationNavigator = m_FunctionChartsFrame.GetLocationNavigator(instance);
                            m_UpdateProcedure.ResetValues.Add(result);
                        }
                    }
                }

                if (myDescription.DestinationObject.HasInvisibleChanged())
                {
                    foreach (IDomainObject instance in myDescription.Instances)
                    {
                        ConnectorHelper.UpdateConnectors(instance);
                    }
                }
            }

            // Members are visited even when this description is removed. IsOK is checked before
            // each one, so a failure in one subtree ends the walk.
            foreach (DescriptionSourceBase subDesc in myDescription.MyMembers)
            {
                if (!IsOK)
                {
                    return;
                }

                Visit(subDesc);
            }
        }
    }
}
