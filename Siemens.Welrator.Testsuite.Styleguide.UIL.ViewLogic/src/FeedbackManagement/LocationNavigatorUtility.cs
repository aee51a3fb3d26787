namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.FeedbackManagement
{
   using System;
   using Siemens.Automation.Basics;
   using Siemens.Automation.Basics.Browsing;
   using Siemens.Automation.Basics.Goto;
   using Siemens.Automation.CommonServices;
   using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;

   /// <summary>
   /// Provides helper functions for the LocationNavigator
   /// </summary>
   internal static class LocationNavigatorUtility
   {
      #region Constants

      /// <summary>
      /// Command argument names
      /// </summary>
      private const string Column = "Column";
      /// <summary>
      /// Each of these names is a key in the command arguments, so the receiving command must look
      /// up the same strings.
      /// </summary>
      private const string RuleBrowsable = "RuleBrowsable";
      private const string NavigationPath = "NavigationPath";
      private const string ToInterface = "ToInterface";
      private const string TheRealCommand = "TheRealCommand";
      private const string ScrollToGridItem = "ScrollToGridItem";

      #endregion

      #region Methods

      /// <summary>
      /// Returns an instance of a <see cref="StandardLocationNavigator"/> to change to the element.
      /// </summary>
      /// <param name="browsable">Property, for which the Location Navigator is created</param>    
      /// <param name="commandId">Command-Id</param>    
      /// <param name="commandArgs">Command-argument</param>   
      /// <param name="name">Name who is shown in the message list</param>
      /// <returns>The location navigator</returns>
      internal static ILocationNavigator GetLocationNavigator(
         IBrowsable browsable,
         string commandId,
         NameObjectCollection commandArgs,
         MultilingualText name)
      {
         // Generic case: the caller supplies the command id and arguments, and the browsable is
         // the only command object.
         StandardLocationNavigatorData data = new StandardLocationNavigatorData
                                                 {
                                                    CommandId = commandId,
                                                    CommandObjects = new[] { browsable },
                                                    CommandArguments = commandArgs,
                                                    LocationText = name
                                                 };

         return StandardLocationNavigator.Create(data);
      }

      /// <summary>
      /// Returns LocationNavigator for ruleset browsable grid navigation
      /// </summary>
      /// <param name="ruleBrowsable">Browsable containing the rule</param>
      /// <param name="columnName">Column containing the value infringing the rule</param>
      /// <param name="navigationPath">column path of browsable to be jumped to</param>
      /// <param name="locationText">Text displayed as link</param>
      /// <param name="ruleSetBrowsable">Browsable of the ruleset</param>
      /// <returns>LocationNavigator for ruleset browsable grid navigation</returns>
      internal static ILocationNavigator GetBrowsableGridLocationNavigator(IBrowsable ruleSetBrowsable, string columnName,
         string navigationPath, MultilingualText locationText, IBrowsable ruleBrowsable)
      {
         // The ruleset is the object being edited, so the jump opens the ruleset editor rather
         // than the rule itself.
         var data = new StandardLocationNavigatorData
                       {
                          CommandId = "Application.EditObject",
                          CommandObjects = new[] { ruleSetBrowsable },
                          CommandArguments = new NameObjectCollection
                                                {
                                                   { Column, columnName }
                                                },
                          LocationText = locationText
                       };
         // These two keys are added after the initializer, so the collection holds Column,
         // RuleBrowsable and NavigationPath in that order.
         data.CommandArguments.Add(RuleBrowsable, ruleBrowsable);
         // Here NavigationPath holds a column path of the rule browsable.
         data.CommandArguments.Add(NavigationPath, navigationPath);

         return StandardLocationNavigator.Create(data);
      }

      /// <summary>
      /// Returns LocationNavigator for UIL grid navigation
      /// </summary>
      /// <param name="targetBrowsable">Browsable object hosting the UIL grid</param>
      /// <param name="targetPath">Path of browsable object (for message display)</param>
      /// <param name="memberId">UIL grid id</param>
      /// <param name="columnName">Cell identifier within grid (by data column name)</param>
      /// <returns>LocationNavigator for UIL grid navigation</returns>
      internal static ILocationNavigator GetGridLocationNavigator(IBrowsable targetBrowsable, string targetPath,
         string memberId, string columnName)
      {
         // EditObject opens the host object. ToInterface and TheRealCommand pass the
         // ScrollToGridItem string on as the follow-up action within that editor.
         var data = new StandardLocationNavigatorData
                       {
                          CommandId = "Application.EditObject",
                          CommandObjects = new[] { targetBrowsable },
                          CommandArguments = new NameObjectCollection
                                                {
                                                   {ToInterface, true},
                                                   {TheRealCommand, ScrollToGridItem},
                                                   {Column, columnName},
                                                   {NavigationPath, memberId}
                                                },
                          LocationText = targetPath
                       };

         return StandardLocationNavigator.Create(data);
      }

      /// <summary>
      /// Returns LocationNavigator for UIL property box navigation
      /// </summary>
      /// <param name="targetPath">Path of browsable object (for message display)</param>
      /// <param name="violatedBrowsable">Browsable being violated</param>
      /// <param name="propertyName">Name of property being violated</param>
      /// <param name="uiDataProvider">UI data provider</param>
      /// <returns>LocationNavigator for UIL property box navigation</returns>
      internal static ILocationNavigator GetPropertyLocationNavigator(string targetPath, IBrowsable violatedBrowsable,
         string propertyName, ITargetUiDataProvider uiDataProvider)
      {
         // The node and control ids can only come from the provider, so a missing provider stops
         // navigator creation.
         if (uiDataProvider == null)
         {
            throw new ArgumentNullException("Target-UI configuration not available");
         }

         string nodeId;
         string controlId;

         // Whatever ids the provider returns are passed on unchanged as the ControlId and NodeId
         // arguments.
         uiDataProvider.GetPropertyNodeIdAndControlId(violatedBrowsable, propertyName, out nodeId, out controlId);

         // The violated browsable itself is the command object, so the property box opens for that
         // object and not for a parent.
         var data = new StandardLocationNavigatorData
                       {
                          CommandId = "Application.Styleguide.ShowBlockProperty",
                          CommandObjects = new[] { violatedBrowsable },
                          CommandArguments = new NameObjectCollection
                                                {
                                                   {"ControlId", controlId},
                                                   {"NodeId", nodeId}
                                                },
                          LocationText = targetPath
                       };

         return StandardLocationNavigator.Create(data);
      }

      #endregion

   }
}
