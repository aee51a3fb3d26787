/*
 * Configures an object picker for choosing what a chart expression is assigned to. It loads the
 * picker's window and tree sizes from custom settings and limits the root to the virtual folders
 * under the expression's target. It also installs separate tree and list filters that admit only
 * objects the expression can be assigned to. The instance serves as the picker's state as well, so
 * each resize writes all three sizes back to the settings. Each filter maps a browsable to a
 * domain object and decides by its object type id, letting anything that does not map pass
 * through.
 */
using System;
using System.Drawing;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication.ObjectPicker;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.FolderSystem;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.SystemServices;
using Siemens.Welrator.ES.BrowserTreeStructures;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class ChartExpressionPickerContext : ObjectPickerContext, IObjectPickerState
    {
        #region private members
        const string BrowserId = "ChartExpressionPicker";
        const string TreeViewName = "ObjectPickerTreeView";
        const string ListViewName = "ObjectPickerListView";

        readonly ICustomSettingsService m_SettingsService;
        System.Drawing.Size m_Size;
        int m_TreeWidth;

        #endregion

        #region public members

        public ChartExpressionPickerContext(IExpression expression, 
                                            IDomainObject assignment,
                                            ITargetMeta targetMeta)
        {
            // The settings service is picked by targetMeta for the expression's working context
            // and must exist before GetSizes reads from it.
            m_SettingsService = targetMeta.GetSettingsService(Common.Tools.GetWorkingContext(expression));
            GetSizes();
            SetGenericBrowserListViewScopes(new string[] { ListViewName });
                        
            TreeBrowsingContext = new BrowsingContext(BrowserId, new string[] { TreeViewName, ListViewName });

            //Establish the root collection
            InitRootCollection(Welrator.FunctionCharts.Logic.Common.Tools.GetTarget(expression, false));
            // The tree filter and the list filter differ only in how they judge sections, through
            // the listView flag.
            Filter = new BrowsingFilter(expression, assignment, false);
            ListFilter = new BrowsingFilter(expression, assignment, true);
            // Registering itself as ObjectPickerState routes the picker's size changes to the
            // explicit IObjectPickerState members below.
            ObjectPickerState = this;
        }

        private void GetSizes()
        {
            int width = m_SettingsService.GetValue<int>("ObjectPicker/Width");
            int height = m_SettingsService.GetValue<int>("ObjectPicker/Height");
            int treeWidth = m_SettingsService.GetValue<int>("ObjectPicker/TreeWidth");
            // Unset or non-positive stored values fall back to defaults; for example a stored
            // width of 0 and height of 350 give a 400 by 350 container.
            m_Size = new Size((width > 0 ? width : 400), (height > 0 ? height : 200));
            m_TreeWidth = (treeWidth > 0 ? treeWidth : 200);
        }

        private void SaveSizes()
        {
            // All three values are written on every change, so updating only the tree width also
            // rewrites the stored width and height.
            m_SettingsService.SetValue<int>("ObjectPicker/Width", m_Size.Width, "FunctionCharts/Logic/IntTemplate");
            m_SettingsService.SetValue<int>("ObjectPicker/Height", m_Size.Height, "FunctionCharts/Logic/IntTemplate");
            m_SettingsService.SetValue<int>("ObjectPicker/TreeWidth", m_TreeWidth, "FunctionCharts/Logic/IntTemplate");
        }

        private void InitRootCollection(ICoreObject controllerTarget)
        {
            // Dynamically initialize the root collection so that GlobalVariables virtual folder 
            // actually resolves to the selected object. In this case the target is a function chart but it
            // could be anything really
            IBrowsable targetBrowsable = Welrator.FunctionCharts.Logic.Common.Tools.GetService<IBrowsable>(controllerTarget);
            // Without an IBrowsable service for the target, RootObjectCollection is left
            // unchanged.
            if (targetBrowsable != null)
            {
                // The browser view is disposed once the children are read; the filtered collection
                // is static and does not follow later changes to the target's children.
                using (var gbv = new Siemens.Welrator.FunctionCharts.Logic.Common.GenericBrowserView(
                    Welrator.FunctionCharts.Logic.Common.Tools.GetWorkingContext(controllerTarget), "ProjectNavigator"))
                {
                    var parentCollection =
                        (gbv.GenericBrowser.GetChildren(targetBrowsable, BrowsableCollectionBehavior.Static));
                    BrowsableCollection virtualFoldersOnly = new BrowsableCollection(BrowsableCollectionBehavior.Static);
                    for (int i = 0; i < parentCollection.Count; i++)
                    {
                        var typeinfo = parentCollection[i].GetBrowsableType();
                        // Ordinal prefix match on the browsable type name; children of any other
                        // type are left out of the root.
                        if (typeinfo.TypeName.StartsWith("Siemens.Welrator.FunctionCharts.VirtualFolder", StringComparison.Ordinal))
                        {
                            virtualFoldersOnly.Add(parentCollection[i]);
                        }
                    }
                    RootObjectCollection = virtualFoldersOnly;
                }
            }
        }
        #endregion

        #region IObjectPickerState

        System.Drawing.Size IObjectPickerState.ContainerSize
        {
            get { return m_Size; }
            set 
            { 
                m_Size = value;
                SaveSizes();
            }
        }

        IBrowsable IObjectPickerState.LastSelection
        {
            get { return null; }
            set { }
        }

        int IObjectPickerState.TreeWidth
        {
            get { return m_TreeWidth; }
            set 
            { 
                m_TreeWidth = value;
                SaveSizes();
            }
        }
        #endregion


        public override object GetService(Type serviceType)
        {
             object service = null;

             // Requests for the picker context, the picker state and the browsing filter all
             // resolve to this instance; every other type goes to the base context.
             if (serviceType == typeof(IObjectPickerContext))
             {
                 service = this;    
             }
             else if (serviceType == typeof(IObjectPickerState))
             {
                 service = this;    
             }
             else if (serviceType == typeof(IBrowsingFilter))
             {
                 service = this;    
             }
             else
             {
                 service = base.GetService(serviceType);
             }

             return service;
        }

        private sealed class BrowsingFilter : IBrowsingFilter
        {
            private readonly IExpression m_Expression;
            private readonly IDomainObject m_Assignment;
            /// <summary>
            /// A fresh Guid for each instance, so the tree filter and the list filter report
            /// different ids.
            /// </summary>
            private readonly Guid m_FilterGuid;
            private readonly bool m_ListView;
            
            public BrowsingFilter(IExpression expression, IDomainObject assignment, bool listView)
            {
                m_Expression = expression;
                m_Assignment = assignment;
                m_FilterGuid = Guid.NewGuid();
                m_ListView = listView;
            }

            public IBrowsingFilter Clone()
            {
                return null;
            }

            public Guid FilterId
            {
                get { return m_FilterGuid; }
            }

            public object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
            {
                return null;
            }


            public bool MatchesFilter(IBrowsable browsable)
            {
                // Browsables that do not map to a domain object always pass.
                IDomainObject obj = Welrator.FunctionCharts.Logic.Common.Tools.MapToDomainObject(browsable);

                if (obj != null)
                {
                    switch (obj.GetObjectType().Id)
                    {
                        case 23: // Expression
                            // An expression passes when its own CanAssign accepts the picker's
                            // expression and assignment.
                            return (((IExpression)obj).CanAssign(m_Expression, m_Assignment, null)).IsOK;
                        case 27: // Section
                            // In the list view a section is judged like an expression, through
                            // CanAssign.
                            if (m_ListView)
                            {
                                return (((IExpression)obj).CanAssign(m_Expression, m_Assignment, null)).IsOK;
                            }
                            else
                            {
                                object value = obj.GetAttribute(9);
                                // A value in attribute 9 that is not an IecDataType counts as
                                // NONE; only NONE or BOOL sections go on to the section type
                                // check.
                                IecDataType datatype =  (value is IecDataType ? (IecDataType)value : IecDataType.NONE);
                                if ((datatype == IecDataType.NONE) || (datatype == IecDataType.BOOL))
                                {
                                    SectionType sectionType = (SectionType)(obj).GetAttribute(11);
                                    SectionType targetType = (SectionType)((IDomainObject)m_Expression).GetAttribute(11);
                                    // Pairs section types crosswise: for an Action or Transition
                                    // target, Alternative and General sections pass, and for an
                                    // Alternative or General target, Action and Transition
                                    // sections pass; any other target type ends in false.
                                    switch (targetType)
                                    {
                                        case SectionType.Action:
                                        case SectionType.Transition:
                                            return (sectionType == SectionType.Alternative || sectionType == SectionType.General);
                                        case SectionType.Alternative:
                                        case SectionType.General:
                                            return (sectionType == SectionType.Action || sectionType == SectionType.Transition);
                                    }

                                }
                                return false;
                            }
                        default:
                            // Object types other than expressions and sections are never filtered
                            // out.
                            return true;
                    }
                }
                return true;
            }
        }
    }
}
