// Stand-in for the engineering platform's Siemens.Automation.DomainServices (outside host): the attribute state bits a
// domain grid object reports for a cell (GetAttributeState), singly and as the usual combinations.
namespace Siemens.Automation.DomainServices
{
    public static class DomainObjectAttributeState
    {
        public const long CanShow = 1;
        public const long CanEdit = 2;
        public const long CanControlEditor = 4;
        public const long CanShowBold = 8;
    }

    public enum AttributeState : long
    {
        Disabled = DomainObjectAttributeState.CanShow,
        Prompting = DomainObjectAttributeState.CanShow | DomainObjectAttributeState.CanEdit | DomainObjectAttributeState.CanControlEditor
    }
}
