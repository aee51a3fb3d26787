/*
 * Holds a single browsable, set once in the constructor and exposed read-only as Parent.
 */
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable
{
  public class ParentBrowsable
  {
    public ParentBrowsable(IBrowsable parent)
    {
      Parent = parent;
    }
    public IBrowsable Parent { get; }
  }
}
