// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame (outside host): a documented object boxed
// with its section title, as the FunctionCharts grid views (038) call it.
namespace Siemens.Automation.ObjectFrame
{
    public sealed class DocObjectBox : IDocObjectBox
    {
        private DocObjectBox(object obj)
        {
            Object = obj;
        }

        public static IDocObjectBox Create(object obj)
        {
            return new DocObjectBox(obj);
        }

        public object Object { get; }
        public bool HasSectionTitle { get; set; }
        public string SectionTitle { get; set; }
    }
}
