using System;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Utilities;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.WorkflowHandler;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Automation.FrameApplication.ObjectSelector;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.Utilities;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.CommonServices.GenericBrowser.Extensions;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.ScopeSelector
{
   /// <summary>
   /// Type editor class for scope property.
   /// </summary>
   class ScopeSelectorTypeEditor : UITypeEditorBase
   {
      #region constant fields

      /// <summary>
      /// The same "ScopeSelector" string is used as the browser id and as its only scope in
      /// BrowsingContextData.
      /// </summary>
      readonly string[] m_ScopeSelectorGBScopes = {"ScopeSelector"};
      private const string m_ScopeSelectorGBId = "ScopeSelector";

      #endregion

      #region fields

      private readonly IWorkingContext m_WorkingContext;
      private System.Windows.Forms.Control m_ObjectSelectorControl;
      private BrowsableCollection m_SelectedBrowsableCollection;
      private IBrowsable m_RulesetBrowsable;
      private ScopeSelectorCheckedStateChangedHandler m_ScopeSelectorControlCheckedStateChangedHandler;
      private IRulesetDO m_rulesetDo;
      private readonly IObjectSelectorSessionState m_State;
      private readonly ITargetUiDataProvider m_UiProvider;

      #endregion

      #region constructors

      internal ScopeSelectorTypeEditor(IWorkingContext workingContext, object rulesetBrowsable, IObjectSelectorSessionState controlState, ITargetUiDataProvider uiProvider)
      {
         m_WorkingContext = workingContext;
         m_RulesetBrowsable = rulesetBrowsable as IBrowsable;
         m_State = controlState;

         m_UiProvider = uiProvider ?? throw new ArgumentNullException("Target-UI configuration not available");
      }
      #endregion

      #region overriden methods

      /// <summary>
      /// This method gets called upon clicking on the scope property's [...] button.
      /// This method creates the objectselector control with all the nodes (devices) which are checked in the Execution scope in GB>Element overview
      /// </summary>
      protected override System.Windows.Forms.Control HostedControl(ITypeDescriptorContext context, IServiceProvider provider, object value)
      {
         IBrowsableCollection rootObjectCollection =
            ScopeHelper.GetGenericBrowserRoot(m_WorkingContext, m_RulesetBrowsable);

         bool isScopeRefreshed = new RulesetScopeHandler().RefreshScope(m_RulesetBrowsable, false,
                 StyleguideManager.GetSessionInstance(m_WorkingContext));

         m_rulesetDo = m_RulesetBrowsable.GetService<IRulesetDO>();

         // The selection is chosen the same way as in
         // ScopeSelectorTypeConverter.GetSelectedDevices. With no refresh, the whole root counts
         // as selected.
         if (!isScopeRefreshed)
         {
            m_SelectedBrowsableCollection = new BrowsableCollection(rootObjectCollection);
         }
         else
         {
            var sessionBrowsables = new List<object>();
            foreach (var scopeDo in m_rulesetDo.ExecutionScope)
            {
               sessionBrowsables.Add(scopeDo.TargetLink);
            }
            m_SelectedBrowsableCollection =
                new TargetConverter().ConvertControllerTargetDataToDomainContext(sessionBrowsables, m_UiProvider);
         }

         var browsingData = SetBrowsingContextData(rootObjectCollection);

         // This wrapped collection is the one shared by the control, the check handler and Value.
         // Checkbox edits therefore land in what is validated and saved.
         m_SelectedBrowsableCollection = new BrowsableCollection(m_SelectedBrowsableCollection, BrowsableCollectionBehavior.ForceRequestOnlyOriginElement);
         m_ObjectSelectorControl = ObjectSelectorControlFactory.CreateControlWithBehaviorFullySelectedBrowsables(browsingData, m_SelectedBrowsableCollection);
         IObjectSelectorControl selectorControl = (IObjectSelectorControl)m_ObjectSelectorControl;
         // The handler must get the same collection instance that the control received.
         m_ScopeSelectorControlCheckedStateChangedHandler =
            new ScopeSelectorCheckedStateChangedHandler(selectorControl, m_SelectedBrowsableCollection);
         selectorControl.ExpandNodeAtAllRootLevels();
         selectorControl.ControlSessionState = m_State;
         // Disposed only after the selection and the control have been built from it.
         rootObjectCollection.Dispose();

         return m_ObjectSelectorControl;
      }

      /// <summary>
      /// Gets a value indicating whether the dropdown window can be resized.
      /// </summary>
      /// <returns><b>true</b> if the dropdown window can be resized; otherwise, <b>false</b>.</returns>
      public override bool IsDropDownResizable
      {
         get
         {
            return true;
         }
      }

      /// <summary>
      /// Gets the underlying value of the property.
      /// </summary>
      protected override object Value
      {
         get
         {
            // Returns the live collection that the check handler edits. It is null until
            // HostedControl has run.
            return this.m_SelectedBrowsableCollection;
         }
      }

      /// <summary>
      /// Performs a cleanup of resources used by the UITypeEditor at a certain timepoint (editing was aborted or completed).
      /// </summary>
      protected override void PerformCleanUp()
      {
         // Fields are set to null so that a repeated cleanup does nothing.
         if (m_ObjectSelectorControl != null)
         {
            m_ObjectSelectorControl.Dispose();
            m_ObjectSelectorControl = null;
         }

         if (m_ScopeSelectorControlCheckedStateChangedHandler != null)
         {
            m_ScopeSelectorControlCheckedStateChangedHandler.Dispose();
            m_ScopeSelectorControlCheckedStateChangedHandler = null;
         }
      }

      /// <summary>
      /// Gets a value indicating whether the given property descriptor must be painted.
      /// </summary>
      /// <param name="context">An <see cref="ITypeDescriptorContext"/> that indicates the context in which the editor is used.</param>
      public override bool GetPaintValueSupported(ITypeDescriptorContext context)
      {
         return false;
      }

      /// <summary>
      /// Gets the UITypeEditorEditStyle for the respective value.
      /// </summary>
      public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
      {
         return UITypeEditorEditStyle.DropDown;
      }

      /// <summary>
      /// Validates the value to be in the expected range; provides visualization of an error state.
      /// </summary>
      /// <returns><b> true </b> if the value can be accepted as valid; otherwise, <b> false </b></returns>
      protected override bool ValidateValueAndVisualizeErrorState()
      {
         // Re-read because IsUndoable compares against this ruleset's stored scope.
         m_rulesetDo = m_RulesetBrowsable.GetService<IRulesetDO>();

         IBrowsableCollection selectedValue = this.Value as IBrowsableCollection;
         // Throws when Value is not a collection, which includes the null it holds before
         // HostedControl runs.
         if (selectedValue == null)
            throw new InvalidCastException();

         // If Execution Scope is deleted, reselect root item
         if (selectedValue.Count == 0)
         {
            // An empty selection is replaced by the root. Unchecking every device therefore saves
            // the whole root as the scope.
            IBrowsableCollection rootCollection = ScopeHelper.GetGenericBrowserRoot(m_WorkingContext, m_RulesetBrowsable);
            selectedValue = new BrowsableCollection(rootCollection);
            rootCollection.Dispose();
         }

         // The scope is saved only when the selection differs from the stored scope. The save
         // happens before base validation runs.
         if (!IsUndoable(selectedValue))
         {
            new SaveScopeHandler().UpdateScopeData(selectedValue, m_RulesetBrowsable,
               StyleguideManager.GetSessionInstance(m_WorkingContext));
         }

         return base.ValidateValueAndVisualizeErrorState();
      }


      /// <summary>
      /// checks if the current selection is undoable
      /// </summary>
      private bool IsUndoable(IBrowsableCollection selectedValue)
      {
         // The stored scope is converted the same way as the selection, so both lists hold
         // browsables of the current project.
         List<object> sessionBrowsables = new List<object>();
         foreach (var scopeDo in m_rulesetDo.ExecutionScope)
         {
            sessionBrowsables.Add(scopeDo.TargetLink as IBrowsable);
         }
         var targetsOnCurrentProject = new TargetConverter().ConvertControllerTargetDataToDomainContext(sessionBrowsables, m_UiProvider);

         var targetsList = new List<IBrowsable>();

         if(targetsOnCurrentProject != null)
         {
            foreach(object targetSAM in targetsOnCurrentProject)
            {
               targetsList.Add(targetSAM as IBrowsable);
            }
         }

         var selectionList = new List<IBrowsable>();

         if(selectedValue != null)
         {
            foreach(IBrowsable entry in selectedValue)
            {
               selectionList.Add(entry);
            }
         }

         // SequenceEqual is order-sensitive. For example, [A, B] against stored [B, A] counts as a
         // change and causes a save.
         return selectionList.SequenceEqual(targetsList);
      }

      /// <summary>
      /// Creates and sets the BrowsingContext which is a DTO containing a BrowsableCollection upon which the GenericBrowser can be shown as
      /// ObjectSelectorControl for the TypeEditor.
      /// </summary>
      private BrowsingContextData SetBrowsingContextData(IBrowsableCollection rootObjectCollection)
      {
         return new BrowsingContextData(m_WorkingContext, rootObjectCollection, m_ScopeSelectorGBId,
             m_ScopeSelectorGBScopes);
      }

      #endregion
   }
}
