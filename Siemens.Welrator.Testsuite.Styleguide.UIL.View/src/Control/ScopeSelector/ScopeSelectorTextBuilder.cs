/*
 * Turns a set of selected browsables into one display string. It looks up each browsable's path
 * through a reverse browser and joins the path texts with semicolons.
 */
using Siemens.Automation.Basics.Browsing;
using System.Linq;
using System.Collections.Generic;
using Siemens.Automation.Basics.Reflection.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.GenericBrowser.Extensions;
using System.Windows.Forms;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.ScopeSelector
{
   internal static class ScopeSelectorTextBuilder
   {
      private const string m_ScopeSelectionTextSeparator = ";";

      internal static string BuildBrowsablePathText(IEnumerable<IBrowsable> selectedBrowsables, IStaticCachedReverseBrowser staticCachedReverseBrowser)
      {
         // Example: paths "A" and "B" give "A;B", and an empty selection gives an empty string.
         return string.Join(m_ScopeSelectionTextSeparator, selectedBrowsables.Select(browsable => GetBrowsablePath(browsable, staticCachedReverseBrowser)));
      }

      private static string GetBrowsablePath(IBrowsable browsable, IStaticCachedReverseBrowser staticCachedReverseBrowser)
      {
         // The text is the ToString of the path's extended-name property value.
         return staticCachedReverseBrowser.GetPath(browsable).GetExtendedNamePropertyAdapter().PropertyValue.ToString();
      }

   }
}
