// Stand-in for the engineering platform's text editor (CommonServices.TextEditor): the members the
// application test editor's rules call.
namespace Siemens.Automation.CommonServices.TextEditor.Tree
{
    public partial class PLIConstTypes
    {
        public bool IsDelimiter(char character) { return IsDelimiter(character.ToString()); }
    }
}
