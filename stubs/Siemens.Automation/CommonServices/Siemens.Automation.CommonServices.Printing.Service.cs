// Stand-in for the engineering platform's Siemens.Automation.CommonServices.Printing.Service (outside host).
namespace Siemens.Automation.CommonServices.Printing.Service
{
    public partial class DocumentationObjectParameter { }
    public partial interface IDocumentationAttribute { }
    public partial interface IDocumentationAttributes { }
    public partial interface IDocumentationEventLogger { }
    public partial interface IDocumentationOptionProvider { }
}
