/*
 * Clipboard target for the program sequence view that places pasted content relative to a program
 * in its parent declarations' ordered program list.
 */
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal sealed class ProgramSequenceClipboardTarget : CfcClipboardTarget
  {
    public ProgramSequenceClipboardTarget(IWorkingContext workingContext)
      : base(workingContext)
    {
    }

    protected override string GetViewName()
    {
      return "ProgramSequence";
    }

    protected override (DomainObject, int, object) GetInsertPosition(IDomainObject targetObject)
    {
      // A Program under Declarations yields the declarations and the program's index in the
      // ordered-program relation, for example 2 for the third program. Any other target yields
      // (null, -1, null). The linked list is disposed before the tuple is returned.
      if (targetObject is Program program && program.Parent is Declarations declarations)
      {
        using (var list = declarations.GetLinkedObjects(DomainObjectIds.Declarations.Relations.OrderedPrograms))
        {
          return (declarations, list.IndexOf(program), null);
        }
      }

      return (null, -1, null);
    }
  }
}
