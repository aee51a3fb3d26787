/*
 * Function organization unit. Its builder creates the unit and accepts only body type 0, reporting
 * an invalid argument for any other value. The unit refuses all write access while allowing reads,
 * and it serves itself when asked for ITypeUpdate.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    using Siemens.Automation.Basics;
    using Siemens.Welrator.ES.ErrorHandling;
    using Siemens.Welrator.FunctionCharts.Logic.Common;
    using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
    using Siemens.Welrator.FunctionCharts.Targets;

    internal sealed class Function : OrganizationUnitMain
    {
        /// <summary>
        /// Built with an I/O variable declaration, empty local and external declarations, and null
        /// as the last base argument.
        /// </summary>
        public Function()
            : base(new IOVarDeclaration(), new VarDeclarationEmpty(), new ExternalVarDeclarationEmpty(), null)
        {
        }

        public sealed class Builder : OrgUnitBuilder
        {
            public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId = DomainObjectIds.Declarations.Relations.OrganizationUnits)
                : base(objectParams, parent, aggregationId)
            {
            }
            protected override IEsResult CreateDomainObject(int bodyType, out OrganizationUnit domainObject)
            {
                domainObject = new Function();

                // A null result signals success. The out object is assigned even when the body
                // type is rejected.
                return bodyType == 0 ? null : EsResult.InvalidArgument("Invalid Body type");
            }
        }

        public override IEsResult OnAccess(AccessArea area, bool forWrite)
        {
            // The access area is ignored; only the write flag decides the result.
            return forWrite ? EsResult.ElementIsReadOnly : EsResult.OK;
        }

        public override object GetService(System.Type serviceType)
        {
            if (serviceType == typeof(ITypeUpdate))
            {
                return this;
            }

            return base.GetService(serviceType);
        }
    }
}
