using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyContainer;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.ClipboardSupport;
using Siemens.Automation.Basics.Extensions;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
    /// <summary>
    /// RuleAttributeRow Browsable is created by the RuleAttributeCollection class
    /// </summary>
    internal class RuleAttributeRow :
        IBrowsable,
        IBrowsableTypeInfo,
        IServiceProvider,
        IClipboardSource,
        IClipboardTarget,
        IClipboardFormattable
    {
        /// <summary>
        /// Wraps the owning rule node. Services, scope, id support, the domain object and the
        /// clipboard id are all taken from it.
        /// </summary>
        private readonly ParentBrowsable m_ParentBrowsable;
        private readonly IPropertyContainer m_Container;

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleAttributeRow" /> class.
        ///  initializes a new <see cref="RuleAttributeRow" /> instance.
        /// </summary>
        /// <param name="ruleBrowsable">The rule browsable.</param>
        /// <param name="propertyAdapters">Enumerable of property adapters</param>
        public RuleAttributeRow(IBrowsable ruleBrowsable, IEnumerable<IPropertyAdapter> propertyAdapters)
        {
            // The adapters are handed out through the IPropertyContainer service.
            this.m_Container = new BasePropertyContainer(propertyAdapters);
            this.m_ParentBrowsable = new ParentBrowsable(ruleBrowsable);
        }

        #region  IBrowsable interface members

        /// <summary>
        /// Gets a value indicating whether this instance is a linked instance within the browsable tree
        /// </summary>
        bool IBrowsable.IsLink
        {
            get
            {
                // A property row is never a link and never reports a deleted destination.
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the destination of this reference instance is deleted.
        /// </summary>
        bool IBrowsable.IsDeleted
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance supports multi relation queries. <c>True</c>, if it supports, otherwise <c>false</c>
        /// </summary>
        /// <remarks>
        /// This property must be implemented in case <see cref="IBrowsable.GetRelatedObjects(string[], IBrowsingFilter, IBrowsingSorter, string[], BrowsableCollectionBehavior)"/>
        /// supports more than one relation as input
        /// </remarks>
        bool IBrowsable.SupportsMultiRelationQuery
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the browsable type information for current <see cref="RuleAttributeRow"/> instance.
        /// </summary>
        /// <returns>An <see cref="IBrowsableTypeInfo"/> object representing browsable type information</returns>
        IBrowsableTypeInfo IBrowsable.GetBrowsableType()
        {
            return this;
        }

        /// <summary>
        /// Get related objects. The method does not support any query on Attribute collection.
        /// </summary>
        /// <param name="relationNames">An array of relation names. If the array has more than one element, <see cref="IBrowsable.SupportsMultiRelationQuery"/>
        /// has to return <c>True</c>, if the object instance support multiple relationsquery.</param>
        /// <param name="filter">The <see cref="IBrowsingFilter"/> instance, specifying filtering rules when the browsing nodes get created.
        /// Null can be passed by the caller if no filtering rules should apply.</param>
        /// <param name="sorter">The sorter.</param>
        /// <param name="preloadAttributes">The collection of attributes to be preloaded, to improve performance.
        /// Null can be passed by the caller if no specific attributes of the related objects shall be loaded additionally.</param>
        /// <param name="collectionBehavior">The behavior of the browsable collection</param>
        /// <returns>An <see cref="IBrowsableCollection"/> containing the Parent Rule Browsable if 'ParentRule' is passed as relation name.
        /// If a different object is passed an empty <see cref="IBrowsableCollection"/> is returned.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">If relation names has null argument.</exception>
        IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            if (relationNames == null)
            {
                throw new ArgumentNullException("relationNames");
            }

            // Only the first relation name is read, matching SupportsMultiRelationQuery being
            // false. An empty array throws IndexOutOfRangeException, and any name other than
            // "ParentRule" gives an empty collection.
            if (relationNames[0] != "ParentRule")
            {
                return new BrowsableCollection(BrowsableCollectionBehavior.Loaded);
            }

            // Holds exactly one node, the parent rule.
            return new BrowsableCollection(BrowsableCollectionBehavior.Loaded)
            {
                m_ParentBrowsable.Parent
            };
        }
        #endregion  IBrowsable interface members

        #region IBrowsableTypeInfo interface members

        /// <summary>
        /// Gets the name of the Browsable Type
        /// </summary>
        string IBrowsableTypeInfo.TypeName
        {
            get
            {
                // This name is not one of the types DoPasteUpdateUI accepts, so a selection that
                // includes a property row disables paste.
                return "Styleguide.Browsable.RuleProperty";
            }
        }

        /// <summary>
        /// Gets the display name of the type in the specified language.
        /// </summary>
        /// <param name="plural">if set to <c>true</c> the localized pluralized name will be returned, otherwise the singular name gets returned.</param>
        /// <returns>MultiLanguageString object instance</returns>
        MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural)
        {
            // The same resource is returned for singular and plural.
            return new MultiLanguageString(Resources.Default_Ruleset);
        }

        /// <summary>
        /// Gets an array containing the names of the base types.
        /// </summary>
        /// <returns>An array containing the names of the base types. Never null, but can be empty if the type has no base type.</returns>
        IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes()
        {
            return Array.Empty<IBrowsableTypeInfo>();
        }

        /// <summary>
        /// Gets the name of the attribute to use as editable value for the 'Name' column in multicolumn files.
        /// </summary>
        /// <returns>Attribute name. Never null</returns>
        string IBrowsableTypeInfo.GetNameOfNameAttribute()
        {
            return "Name";
        }

        /// <summary>
        /// Gets the localized name of an attribute.
        /// </summary>
        /// <param name="attributeName">The attribute name, must currently be 'Name'.</param>
        /// <returns>
        /// The name of the attribute that has been localized. If <paramref name="attributeName"/> does not have a
        /// locale value in the current UI language it must return the <paramref name="attributeName"/> unaltered.
        /// </returns>
        MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName)
        {
            // Returned unaltered, which the contract allows when no localized name exists.
            return (MultiLanguageString)attributeName;
        }

        /// <summary>
        /// Gets the icon for the type.
        /// </summary>
        /// <returns>An <see cref="ImageResource" />.</returns>
        ImageResource IBrowsableTypeInfo.GetIcon()
        {
            return null;
        }
        #endregion IBrowsableTypeInfo interface members

        #region IServiceProvider interface members

        /// <summary>
        /// Gets a reference of the specified service type.
        /// </summary>
        /// <param name="serviceType">Type of the service.</param>
        /// <returns>A <see cref="IServiceProvider"/> instance if service type is supported by this instance, otherwise null</returns>
        object IServiceProvider.GetService(Type serviceType)
        {
            // Runs for every request, even for types answered below without it. So the parent rule
            // must supply a working context provider for any service lookup.
            SessionInformation sessionInformation = StyleguideManager.GetSessionInstance(this.m_ParentBrowsable.Parent.GetService<IWorkingContextProvider>().WorkingContext);

            if (typeof(IWorkingContextProvider) == serviceType)
            {
                return sessionInformation.WorkingContextProvider;
            }

            if (typeof(IWorkingContext) == serviceType)
            {
                // The view working context comes from the session, not from the parent rule.
                return sessionInformation.ViewWorkingContext;
            }

            if (typeof(IPropertyContainer) == serviceType)
            {
                return this.m_Container;
            }

            if (typeof(IBrowsable) == serviceType)
            {
                return this;
            }

            if (typeof(ParentBrowsable) == serviceType)
            {
                return m_ParentBrowsable;
            }

            if (typeof(IObjectScopeProvider) == serviceType)
            {
                return m_ParentBrowsable.Parent.GetService<IObjectScopeProvider>();
            }

            if (typeof(IClipboardSource) == serviceType)
            {
                return this;
            }

            if (serviceType == typeof(IClipboardTarget))
            {
                return this;
            }

            if (typeof(ICommonObjectIdSupport) == serviceType)
            {
                return m_ParentBrowsable.Parent.GetService<ICommonObjectIdSupport>();
            }

            if (serviceType == typeof(IDomainObject) || serviceType == typeof(IRuleDO))
            {
                // The row has no domain object of its own. IDomainObject and IRuleDO both give the
                // parent rule's DO.
                return this.m_ParentBrowsable.Parent.GetService<IRuleDO>();
            }

            // Any other service type is unsupported, and null tells the caller so.
            return null;
        }
        #endregion

        #region IClipboardSource Members
        /// <summary>
        /// Provides the clipboard data.
        /// </summary>
        /// <param name="formatterCache">The formatter cache.</param>
        private void ProvideClipboardData(IFormatterCache formatterCache)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException("formatterCache");
            }

            IIndependentFormatter formatter = (IIndependentFormatter)formatterCache.GetWritableFormatter(typeof(IIndependentFormatter));
            // The row itself is added as content. Render then writes the parent rule's id for it.
            formatter.Add(this, ClipboardObjectRoles.Content, null);
        }

        /// <summary>
        /// Gets a value indicating whether this instance can be cutted.
        /// </summary>
        public bool CanCut
        {
            // Rows are never cut, only copied or dragged.
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can be copied.
        /// </summary>
        /// <value><c>true</c> if this instance can be copied; otherwise, <c>false</c>.</value>
        public bool CanCopy
        {
            get { return true; }
        }

        /// <summary>
        /// Provides the copy data.
        /// </summary>
        /// <param name="formatterCache">The formatter cache.</param>
        /// <param name="byRef">If true, the objects are given to the formatter as source objects,
        /// otherwise as plugged objects.</param>
        public void ProvideCopyData(IFormatterCache formatterCache, bool byRef)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException("formatterCache");
            }

            // byRef is ignored, and copy and cut put the same data on the clipboard.
            ProvideClipboardData(formatterCache);
        }

        /// <summary>
        /// Provides the cut data.
        /// </summary>
        /// <param name="formatterCache">The formatter cache.</param>
        /// <param name="byRef">If true, the objects are given to the formatter as source objects,
        /// otherwise as plugged objects.</param>
        public void ProvideCutData(IFormatterCache formatterCache, bool byRef)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException("formatterCache");
            }

            ProvideClipboardData(formatterCache);
        }

        /// <summary>
        /// Do begin drag.
        /// </summary>
        /// <param name="formatterCache">The IClipboardFormatter that will be used to provide drag and drop data. Memory will only be allocated to create those formats.</param>
        /// <returns>A <see cref="DragDropEffects"/> value which indicates if the drag operation was completed.</returns>
        public DragDropEffects DoBeginDrag(IFormatterCache formatterCache)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException("formatterCache");
            }

            ProvideClipboardData(formatterCache);
            // Always reports all effects, whatever the target accepts.
            return DragDropEffects.All;
        }
        #endregion

        #region IClipboardTarget Members
        /// <summary>
        /// Update user interface to reflect if the copied Rule is alive
        /// </summary>
        /// <param name="command">The instance of <see cref="ICommand"/>.</param>
        /// <param name="updateUi">The instance of <see cref="ICommandUIUpdate"/>.</param>
        /// <exception cref="System.ArgumentNullException">System.ArgumentNullException.</exception>
        public void DoPasteUpdateUI(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.WorkingContext == null)
            {
                throw new ArgumentNullException("WorkingContext");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            if (command.CommandObjects == null)
            {
                throw new ArgumentNullException("CommandObjects");
            }

            // True when at least one selected object is neither a rule nor an empty row, and true
            // disables paste. For example, a rule plus a property row gives true. An empty
            // selection gives false and goes on to the clipboard check.
            bool isValidTarget = command.CommandObjects.Cast<IBrowsable>()
                .Select(selectedBrowsable => selectedBrowsable.GetBrowsableType()
                    .TypeName).Select(
                        browsableTypeName => browsableTypeName == "Styleguide.Browsable.Rule" ||
                                            browsableTypeName == "Styleguide.Browsable.EmptyRow").Any(x => !x);

            if (isValidTarget)
            {
                updateUi.Enabled = false;
                return;
            }

            // Get the styleguide formatter from Clipboard
            using (var clipboardUtility = Siemens.Automation.CommonServices.ClipboardService.ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext))
            {
                var styleguideFormatter = (IIndependentFormatter)clipboardUtility.FormatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter));
                // Nothing in the independent format on the clipboard means there is nothing to
                // paste.
                if (styleguideFormatter == null)
                {
                    updateUi.Enabled = false;
                    return;
                }

                // Get the copied Rules
                List<IBrowsable> copiedRules = styleguideFormatter.GetRuleClipboardObjects();

                // Enabled only when at least one rule was copied and the copied rules are still
                // alive in this working context.
                updateUi.Enabled = copiedRules.Count > 0 && copiedRules.CheckCopiedRuleIsAlive(command.WorkingContext);
            }
        }

        /// <summary>
        /// Does the paste execute.
        /// </summary>
        /// <param name="command">The instance of <see cref="ICommand"/>.</param>
        /// <returns><see cref="CommandResult"/> object instance</returns>
        /// <exception cref="System.ArgumentNullException">
        /// System.ArgumentNullException.
        /// </exception>
        public CommandResult DoPasteExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.WorkingContext == null)
            {
                throw new ArgumentNullException("WorkingContext");
            }

            if (command.CommandObjects == null)
            {
                throw new ArgumentNullException("CommandObjects");
            }

            // The target ruleset comes from the first selected object only, and the rest of the
            // selection does not change it.
            IBrowsable targetRulesetBrowsable = RulesetBrowsableUtility.GetRulesetBrowsable((IBrowsable)command.CommandObjects[0]);

            using (var clipboardUtility = Siemens.Automation.CommonServices.ClipboardService.ClipboardUtility.CreateDestinationSiteUtility(command.WorkingContext))
            {
                // The boolean paste result maps to Success or Failed.
                return new CommandResult(clipboardUtility.Formatter.RulePaste(targetRulesetBrowsable)
                    ? CommandReturnCodes.Success
                    : CommandReturnCodes.Failed);
            }
        }
        #endregion

        #region IClipboardDragTarget Members

        /// <summary>
        /// Do drag over
        /// </summary>
        /// <param name="targetObject">The workspace object that represents the target of the copy, cut, or drop operation.</param>
        /// <param name="alternateTargetObject">If not null, represents an alternate interpretation of the target. This alternate must be displayed to the user if the target cannot be automatically replaced in the IClipboardTarget.DoPasteUpdateUI method.</param>
        /// <param name="dragEventArgs">The <see cref="System.Windows.Forms.DragEventArgs" /> instance containing the event data.</param>
        /// <param name="formatterCache">The IClipboardFormatter that will be used to provide drag and drop data. Memory will only be allocated to create those formats.</param>
        /// <param name="pasteBehaviour">The clipboard paste behaviour <see cref="Siemens.Automation.CommonServices.ClipboardService.PasteBehaviour" />.</param>
        /// <param name="mouseButton">The mouse button event used to start the drag, one of the following: <see cref="Siemens.Automation.CommonServices.ClipboardService.MouseButton.LeftButton" />, <see cref="Siemens.Automation.CommonServices.ClipboardService.MouseButton.MiddleButton" />, or <see cref="Siemens.Automation.CommonServices.ClipboardService.MouseButton.RightButton" />.</param>
        /// <param name="viewDescription">The view description <see cref="Siemens.Automation.CommonServices.ClipboardService.IViewDescription" /> that defines how the drop target should be interpreted.</param>
        /// <exception cref="System.ArgumentNullException">
        /// System.ArgumentNullException.
        /// </exception>
        public void DoDragOver(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, Siemens.Automation.CommonServices.ClipboardService.IFormatterCache formatterCache, Siemens.Automation.CommonServices.ClipboardService.PasteBehaviour pasteBehaviour, Siemens.Automation.CommonServices.ClipboardService.MouseButton mouseButton, Siemens.Automation.CommonServices.ClipboardService.IViewDescription viewDescription)
        {
            if (dragEventArgs == null)
            {
                throw new ArgumentNullException("dragEventArgs");
            }

            if (formatterCache == null)
            {
                throw new ArgumentNullException("formatterCache");
            }

            using (var clipboardUtility = Siemens.Automation.CommonServices.ClipboardService.ClipboardUtility.CreateDestinationSiteUtility(formatterCache))
            {
                List<IBrowsable> copiedRules = clipboardUtility.Formatter.GetRuleClipboardObjects();

                if (copiedRules.Count > 0)
                {
                    // The effect is set only when copied rules are present. Otherwise it is left
                    // as it arrived in the event arguments.
                    dragEventArgs.Effect = DragDropEffects.All;
                }
            }
        }

        /// <summary>
        /// Do drag drop
        /// </summary>
        /// <param name="targetObject">The workspace object that represents the target of the copy, cut, or drop operation.</param>
        /// <param name="alternateTargetObject">If not null, represents an alternate interpretation of the target.
        /// This alternate must be displayed to the user if the target cannot be automatically replaced in the IClipboardTarget.DoPasteUpdateUI method.</param>
        /// <param name="dragEventArgs">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
        /// <param name="formatterCache">The IClipboardFormatter that will be used to provide drag and drop data. Memory will only be allocated to create those formats.</param>
        /// <param name="pasteBehaviour">The clipboard paste behaviour <see cref="PasteBehaviour"/>.</param>
        /// <param name="mouseButton">The mouse button event used to start the drag, one of the following:
        /// <see cref="MouseButton.LeftButton"/>, <see cref="MouseButton.MiddleButton"/>, or <see cref="MouseButton.RightButton"/>.</param>
        /// <param name="viewDescription">The view description <see cref="IViewDescription"/>  that defines how the drop target should be interpreted.</param>
        /// <exception cref="System.ArgumentNullException">
        /// System.ArgumentNullException.
        /// </exception>
        public void DoDragDrop(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, Siemens.Automation.CommonServices.ClipboardService.IFormatterCache formatterCache, Siemens.Automation.CommonServices.ClipboardService.PasteBehaviour pasteBehaviour, Siemens.Automation.CommonServices.ClipboardService.MouseButton mouseButton, Siemens.Automation.CommonServices.ClipboardService.IViewDescription viewDescription)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException("formatterCache");
            }

            if (viewDescription == null)
            {
                throw new ArgumentNullException("viewDescription");
            }
        }
        #endregion

        #region IClipboardFormattable Members

        /// <summary>
        /// Reference to resolver id when requested.
        /// </summary>
        public string ObjectResolver
        {
            get
            {
                // Must match RuleBrowsableIdSupport.ResolverDlcId so the clipboard and id services
                // reach the same resolver.
                return "RuleBrowsableCommonObjectIDResolver";
            }
        }

        public string Type
        {
            // The clipboard type is the property row type, not the rule type.
            get { return ((IBrowsableTypeInfo)this).TypeName; }
        }

        public void Render(System.Xml.XmlWriter objectDescription)
        {
            if (objectDescription == null)
            {
                throw new ArgumentNullException("objectDescription");
            }

            // The CORef attribute carries the parent rule's domain object id, because the row has
            // no id of its own.
            var ruleId = this.m_ParentBrowsable.Parent.GetService<IDomainObject>().Id;
            objectDescription.WriteAttributeString("CORef", ruleId);
        }

        #endregion

    }
}
