// Stand-in for the engineering platform's Siemens.Automation.Basics (outside host): the documentation extractor's
// substructure, as the FunctionCharts grid views (038) and print managers (056) call it.
namespace Siemens.Automation.Basics
{
    public partial interface IDocumentationContentExtractor
    {
        object[] GetSubstructure(object contentProvidingObject, Siemens.Automation.CommonServices.Printing.Service.IDocumentationAttributes documentationAttributes);
    }
}
