// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.ES_ATTRIBUTES (outside host): the names under
// which the core Name attribute is asked for, as property name and as attribute id.
namespace Siemens.Automation.ObjectFrame.ES_ATTRIBUTES
{
    public static class ICoreAttributes
    {
        public const string Name = "Siemens.Automation.ObjectFrame.ICoreAttributes.Name";
        public const int NameId = 1;
    }
}
