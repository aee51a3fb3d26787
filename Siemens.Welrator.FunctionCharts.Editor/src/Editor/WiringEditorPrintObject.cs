/*
 * Pairs the domain object behind a wiring editor object with an online flag for printing. The
 * constructor looks the domain object up once through IServiceProvider, and PrintObject is null
 * when the service gives no IDomainObject.
 */
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    internal class WiringEditorPrintObject
    {
        public IDomainObject PrintObject { get; private set; }
        public bool Online { get; private set; }
        public WiringEditorPrintObject(IWiringEditorObject domObj, bool online)
        {
            this.PrintObject = ((System.IServiceProvider)domObj).GetService(typeof(IDomainObject)) as IDomainObject;
            this.Online = online;
        }
    }
}
