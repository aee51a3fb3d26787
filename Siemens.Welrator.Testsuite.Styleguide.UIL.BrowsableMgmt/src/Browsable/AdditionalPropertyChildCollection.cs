/*
 * A browsable collection for additional-property child rows. CleanUp disposes it only when it is
 * not yet disposed, and its Dispose(bool) override does no work.
 */
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
  internal class AdditionalPropertyChildCollection : BrowsableCollection
  {
    internal void CleanUp()
    {
      if (this.IsDisposed)
        return;
      this.Dispose();
    }

    protected override void Dispose(bool disposing)
    {
    }
  }
}
