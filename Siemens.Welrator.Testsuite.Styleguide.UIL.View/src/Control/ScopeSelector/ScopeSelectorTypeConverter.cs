/*
 * Produces the display text for the scope property from the ruleset's current scope rather than
 * from the value passed in. ConvertTo refreshes the ruleset scope and then takes either the whole
 * generic browser root or the targets linked from the ruleset's execution scope. ScopeHelper then
 * turns those browsables into a path string. String is the only target type offered.
 */
using System;
using System.Globalization;
using Siemens.Automation.Basics.Browsing;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using System.ComponentModel;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Utilities;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.WorkflowHandler;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using System.Linq;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.Utilities;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.ScopeSelector
{
   /// <summary>
   /// This class is for converting the ScopeSelectorPropertyAdapater PropertyValue to string and vice versa.
   /// </summary>
   class ScopeSelectorTypeConverter : TypeConverter
   {
      #region Fields

      private IWorkingContext m_WorkingContext;
      private IBrowsable m_RulesetBrowsable;
      private readonly ITargetUiDataProvider m_UiProvider;
      /// <summary>
      /// Overwritten with the latest root collection on every GetSelectedDevices call; this class
      /// does not dispose it.
      /// </summary>
      private IBrowsableCollection rootObjectCollection;

      #endregion

      #region Constructors

      public ScopeSelectorTypeConverter(IWorkingContext workingContext, object selectedObject, ITargetUiDataProvider uiProvider)
      {
         m_UiProvider = uiProvider ?? throw new ArgumentNullException("uiProvider");
         m_WorkingContext = workingContext;
         // Stays null when the selected object is not an IBrowsable.
         m_RulesetBrowsable = selectedObject as IBrowsable;
      }

      #endregion

      #region Methods

      /// <summary>
      /// Convert ScopeSelectorPropertyAdapter PropertyValue to string
      /// </summary>
      public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
         Type destinationType)
      {
         // The value argument is not read; the text is rebuilt from the ruleset on every call.
         if (destinationType == typeof(string))
         {
            return ScopeHelper.GetBrowsablePathText(m_WorkingContext, GetSelectedDevices().ToList());
         }

         // Any other destination type yields an empty string instead of falling back to the base
         // converter.
         return string.Empty;
      }

      public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
      {
         if (destinationType == typeof(string))
         {
            return true;
         }
         return false;
      }


      /// <summary>
      /// Marks the standard values as the only allowed ones.
      /// </summary>
      public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
      {
         return true;
      }

      /// <summary>
      /// Retrieves the devices (only the ones that are supported by SVSTC and which the references the targets in the Execution Scope) inclding subtree which the ruleset has already in the Execution Scope
      /// </summary>
      private IEnumerable<IBrowsable> GetSelectedDevices()
      {
         BrowsableCollection retBrowsableCol;

         IRulesetDO rulesetDo = m_RulesetBrowsable.GetService<IRulesetDO>();

         bool isScopeRefreshed = new RulesetScopeHandler().RefreshScope(m_RulesetBrowsable, false,
                 StyleguideManager.GetSessionInstance(m_WorkingContext));
         rootObjectCollection = ScopeHelper.GetGenericBrowserRoot(m_WorkingContext, m_RulesetBrowsable);

         // When RefreshScope returns false, the whole root counts as the scope. When it returns
         // true, each execution-scope entry's TargetLink is converted through the UI provider into
         // browsables of the current context.
         if (!isScopeRefreshed)
         {
            retBrowsableCol = new BrowsableCollection(rootObjectCollection);
         }
         else
         {
            var sessionBrowsables = new List<object>();
            foreach (var scopeDo in rulesetDo.ExecutionScope)
            {
               sessionBrowsables.Add(scopeDo.TargetLink);
            }

            retBrowsableCol =
               new TargetConverter().ConvertControllerTargetDataToDomainContext(sessionBrowsables, m_UiProvider);
         }

         // The items are copied into an array before the collection is disposed, so the caller
         // keeps them after the disposal.
         IBrowsable[] selectedBrowsables = retBrowsableCol.Cast<IBrowsable>().ToArray();
         retBrowsableCol.Dispose();
         return selectedBrowsables;
      }

      #endregion
   }
}
