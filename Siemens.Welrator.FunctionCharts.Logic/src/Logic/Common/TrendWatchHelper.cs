#region Using directives

using System;
using System.Collections.Generic;

using Siemens.Automation.Basics;
using Siemens.Automation.AdvancedProtection;
using Siemens.Welrator.Dcs.Common.Tracing;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Util;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.DomainServices.MenuExtensions;
using Siemens.Automation.DomainServices.DomainGrid;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Automation.UI.Controls.Domain;
using Siemens.Automation.UI.Controls.Grid.Domain;
using Siemens.Automation.UI.Controls.Grid.DataBinding;

using Siemens.Welrator.Dcs.Common.Tracing.Task.Common;

using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;


using Siemens.Welrator.FunctionCharts.TrendWatchModel;
using Siemens.Welrator.FunctionCharts;
using Siemens.Welrator.FunctionCharts.Logic.Private;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.MicroModel;
#endregion

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>
	/// Implements all generic logic which is used by the Siemens.Welrator.FunctionCharts.Logic project's
	/// TrendView folder.
    /// </summary>
    public static class TrendWatchHelper
    {
        #region Constants

        private const int InstanceTypeId = 70;
        /// <summary>
        /// Relation followed from a dropped object of type InstanceTypeId when collecting
        /// variables.
        /// </summary>
        private const int InstanceActualComponentRelation = 70501;
        private const int CurveTypeId = 75;
        private const int NameAttributeId = 1;
        private const int DataTypeAttributeId = 9;
        #endregion

        #region Folders

        /// <summary>
        /// Gets the system folder for the trends and watch tables. If the folder doesn't 
        /// exist it will be created.
        /// </summary>
        /// <param name="modelObject"> Target/object which implements the IModelObject interface (f.e.: SInstance) </param>
        /// <returns>
        /// If the folder exists it returns the folder object. On error it returns null.
        /// </returns>
        internal static ICoreObject GetSystemFolder(this object modelObject, bool createIfNotExisting)
        {
            ICoreObject targetObject = Tools.GetTarget(modelObject);

            // WorkingContext
            IWorkingContext ctx = Tools.GetWorkingContext(targetObject);

            IFolderService folderService = Tools.LoadFolderService(ctx);
            // Use TrendViewData as name because we only need one System Folder.
            return folderService.GetAppropriateFolder(targetObject, TrendViewData.FullName, createIfNotExisting, createIfNotExisting);
        }
        #endregion

        #region Co-objects

        /// <summary>
        /// Gets all the child co-objects which are linked with the given object over the "Curves" relation.
        /// </summary>
        /// <returns>
        /// A list of ICoreObjects.
        /// If the targetObject does not exist it returns null.
        /// If the targetObject does not contain the Curves-relation it returns empty collection.
        /// </returns>
        internal static ICoreObjectCollection GetChildCurves(ICoreObject axis)
        {
            // Stays null when axis is null or not an axis object, so callers must check for null
            // before iterating.
            ICoreObjectCollection result = null;
            if (axis != null &&
                IsAxisObject(axis))
            {
                result = axis.GetLinkedObjects(AxisData.Curves);
            }

            return result;
        }

        /// <summary>
        /// Gets a value indicating whether the given axis is a digital axis or not.
        /// </summary>
        public static bool IsDigitalAxis(ICoreObject axis)
        {
            return Tools.GetAttributeSet<IAxisAttributes>(axis).Digital;
        }
        #endregion

        #region WatchValue

        /// <summary>
        /// Get the variable/instance linked with the given watch value.
        /// </summary>
        /// <param name="watchValue">The watch value whose variable should be returned</param>
        /// <returns>The variable of the watch value or null if the watch value has no variable or is no valid watch value at all.</returns>
        internal static IDomainObject WatchValueGetVariable(ICoreObject watchValue)
        {
            // Only watch entries and curves carry the Expression link. Any other type gives null.
            if (watchValue != null && (
                watchValue.GetObjectType().Id == WatchEntryData.TypeId ||
                watchValue.GetObjectType().Id == CurveData.TypeId))
            {
                IMicroObject microObject = watchValue.ToMicroObject();
                if (microObject != null)
                {
                    IMicroObject variable = microObject.GetLinkedObject(MicroModel.WatchValueData.Relations.Expression);
                    return variable.MapToDomainObject();
                }
            }
            return null;
        }

        /// <summary>
        /// Links the variable with the given watch value.
        /// Also the variable is linked with the orgUnit if isn't done already.
        /// If the variable is not persistent yet, it will be made persistent.
        /// </summary>
        /// <param name="watchValue">The watch value that should be linked with the variable</param>
        /// <param name="variable">The variable that should be linked with the watch value</param>
        internal static void WatchValueLinkVariable(ICoreObject watchValue, IDomainObject variable)
        {
            // Explicit cast: a variable that does not implement IDataObjectAccess throws
            // InvalidCastException here.
            var da = (IDataObjectAccess)variable;
            // Make sure variable gets persistent before we can establish a link to it.
            da.MakePersistent();

            // The micro object is taken only after MakePersistent, so the link below points at the
            // persistent object.
            var mo = da.GetMicroObject();
            WatchValueLinkVariable(watchValue, mo);
        }

        /// <summary>
        /// Links the variable with the given watch value.
        /// Also the variable is linked with the orgUnit if isn't done already.
        /// </summary>
        /// <param name="watchValue">The watch value that should be linked with the variable</param>
        /// <param name="variable">The variable that should be linked with the watch value</param>
        internal static void WatchValueLinkVariable(ICoreObject watchValue, IMicroObject variable)
        {
            // The watch value is linked to its expression first. It is then registered in the
            // watch values of the variable's OrgUnit, which GetWatchValues later enumerates.
            var mWatchValue = watchValue.ToMicroObject();
            mWatchValue.AddLink(MicroModel.WatchValueData.Relations.Expression, variable);
            // orgunit is parent from variable
            var orgUnit = variable.FindParent(OrgUnitData.TypeId);
            orgUnit.AddLink(OrgUnitData.Relations.WatchValues, mWatchValue);
        }

        /// <summary>
        /// Returns true if the given variable is watched by any watch value in the OrgUnit.
        /// False otherwise.
        /// </summary>
        internal static bool IsWatched(IMicroObject variable)
        {
            if (variable != null)
            {
                IMicroObject orgUnit = variable.FindParent(OrgUnitData.TypeId);
                foreach (IMicroObject watchValue in GetWatchValues(orgUnit))
                {
                    IMicroObject expression = watchValue.GetLinkedObject(
                        MicroModel.WatchValueData.Relations.Expression);

                    // Equals is called on the variable, so a watch value without an expression
                    // link simply does not match.
                    if (variable.Equals(expression))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        internal static void DeleteWatchValuesOfVariable(IMicroObject variable)
        {
            if (variable != null)
            {
                IMicroObject orgUnit = variable.FindParent(OrgUnitData.TypeId);
                foreach (IMicroObject watchValue in GetWatchValues(orgUnit))
                {
                    IMicroObject expression = watchValue.GetLinkedObject(
                        MicroModel.WatchValueData.Relations.Expression);

                    // Matching uses IsAggregated with the OrgUnit type as bound, not the plain
                    // equality used by IsWatched.
                    if (expression.IsAggregated(variable, OrgUnitData.TypeId))
                    {
                        watchValue.Delete();
                    }
                }
            }
        }

        internal static void DeleteWatchValuesOfOrgUnit(IMicroObject orgUnit)
        {
            foreach (IMicroObject watchValue in GetWatchValues(orgUnit))
            {
                watchValue.Delete();
            }
        }

        private static IEnumerable<IMicroObject> GetWatchValues(IMicroObject orgUnit)
        {
            // Because this is an iterator, the collection is fetched on the first MoveNext and
            // disposed when the caller's foreach ends. That includes the early return in
            // IsWatched. A null collection simply yields nothing.
            using (IMicroObjectCollection watchValues = orgUnit.TryGetLinkedObjects(OrgUnitData.Relations.WatchValues))
            {
                if (watchValues != null)
                {
                    foreach (IMicroObject watchValue in watchValues)
                    {
                        // Watch values whose host is already being deleted are skipped, so callers
                        // never re-delete them or match against them.
                        if (watchValue != null && !watchValue.Host.IsDeleting)
                        {
                            yield return watchValue;
                        }
                    }
                }
            }
        }
        #endregion

        #region Clipboard

        /// <summary>
        /// Checks the clipboard whether the clipboard content is a variable/parameter/watch-value or not.
        /// This is called from context menu when the paste operation happens in case of menu paste command
        /// or paste hotkey.
        /// </summary>
        /// <param name="pasteCommand">Incoming Command from command processor. For example: 'Edit.Paste'</param>
        /// <param name="workingContext">The working context that resulted from the command processor</param>
        /// <returns>List of things that were pasted</returns>
        internal static IList<IDomainObject> GetDomainObjectsFromClipboard(ICommand pasteCommand, IWorkingContext workingContext)
        {
            List<IDomainObject> variableList = new List<IDomainObject>();

            IClipboardUtility clipboardUtility =
                ClipboardUtility.CreateDestinationSiteUtility(pasteCommand);

            // Fallback for when the command itself cannot resolve a destination site. After this,
            // clipboardUtility is used without a further null check.
            if (clipboardUtility == null)
            {
                // paste command could not determine destination site automatically
                clipboardUtility = ClipboardUtility.CreateDestinationSiteUtility(workingContext);
            }
            // Without a formatter the result is an empty list, never null.
            if (clipboardUtility.Formatter != null)
            {
                // get list of pastable objects of selected formatter
                ITargetClipboardObjectList targetClipboardObjects = clipboardUtility.Formatter.GetClipboardObjects();

                foreach (ITargetClipboardObject tco in targetClipboardObjects)
                {
                    IDomainObject variable = tco.RealObject.MapToDomainObject();
                    // Clipboard objects that do not map to a domain object are skipped silently.
                    if (variable != null)
                    {
                        variableList.Add(variable);
                    }
                }
            }
            return variableList;
        }

        /// <summary>
        /// Checks the clipboard whether the clipboard content is a variable/absoluteVariable/parameter/watchEntry or not.
        /// This is called when an object is dropped onto a trend axis.
        /// </summary>
        /// <param name="formatterCache">
        /// Cache for clipboard formatters.
        /// Cached instance of clipboard formatter is reused by Destination Site Object
        /// (see IDestinationClipboardFormatterEx.Open(formatterCache).
        /// Any borrowed destination clipboard instances in sub-clipBoardFormatters
        /// are returned to the cache when the controller was released using x.Close().
        /// </param>
        /// <returns>
        /// List of variables that were inside the clipboard.
        /// The cast of a dropped CsdInstance to IDomainObject is expected to be a IParameter.
        /// In case of a dropped variable the result of the cast will be an IMicroObject.
        /// </returns>
        internal static IList<IDomainObject> DragDropGetVariables(IFormatterCache formatterCache)
        {
            List<IDomainObject> list = new List<IDomainObject>();

            IClipboardUtility clipboardUtility =
                ClipboardUtility.CreateDestinationSiteUtility(formatterCache);

            if (clipboardUtility.Formatter != null)
            {
                // get list of pastable objects of selected formatter
                ITargetClipboardObjectList targetClipboardObjects = clipboardUtility.Formatter.GetClipboardObjects();

                foreach (ITargetClipboardObject tco in targetClipboardObjects)
                {
                    IDomainObject variable = tco.RealObject.MapToDomainObject();
                    if (variable != null)
                    {
                        // A dropped instance is replaced by the object it links over
                        // InstanceActualComponentRelation. The list therefore holds that object,
                        // not the instance.
                        if (variable.IsTypeOf(InstanceTypeId))
                        {
                            variable = variable.GetLinkedObject(InstanceActualComponentRelation);
                        }
                        list.Add(variable);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Gets the core objects which could be dropped onto the trend axis
        /// </summary>
        /// <param name="formatterCache">Store of FormatterCache.</param>
        /// <returns>IList of ICoreObjects</returns>
        internal static IList<ICoreObject> DragDropGetCurveObject(IFormatterCache formatterCache)
        {
            List<ICoreObject> list = new List<ICoreObject>();

            IClipboardUtility clipboardUtility =
                ClipboardUtility.CreateDestinationSiteUtility(formatterCache);

            if (clipboardUtility.Formatter != null)
            {
                // get list of pastable objects of selected formatter
                ITargetClipboardObjectList targetClipboardObjects = clipboardUtility.Formatter.GetClipboardObjects();

                foreach (ITargetClipboardObject tco in targetClipboardObjects)
                {
                    // Only real curve objects are kept, so axes or variables on the clipboard
                    // never show up in this list.
                    ICoreObject curve = tco.RealObject.MapToCoreObject();
                    if (curve != null &&
                        IsCurveObject(curve))
                    {
                        list.Add(curve);
                    }
                }
            }
            return list;
        }
        #endregion

        #region PropertyAdapters

        /// <summary>
        /// Gets the time span property adapter from the controllers property container 
        /// </summary>
        /// <param name="payload">Incoming controller</param>
        /// <returns>Property adapter or null if this cannot be obtained</returns>
        public static IPropertyAdapter GetPropertyAdapterTimeSpan(object payload)
        {
            IPropertyAdapter propertyAdapter = null;
            IPropertyContainer pc = payload.GetPropertyContainer();
            if (pc != null)
            {
                // The time span adapter is looked up by name in the payload's property container.
                // A payload without a container yields null.
                propertyAdapter = pc["FunctionCharts.TimeSpan"];
            }
            return propertyAdapter;
        }
        #endregion

        internal static bool IsVariableTypeBool(IFormatterCache formatterCache, ICoreObject controllerTarget)
        {
            bool result = false;

            IList<IDomainObject> variables = DragDropGetVariables(formatterCache);
            IList<ICoreObject> curveCoObjectList = DragDropGetCurveObject(formatterCache);

            // Dropped curves take priority here. When any curve is present, the dropped variables
            // are not looked at. IsSupportedVariable below uses the opposite order. Every curve
            // must sit on a digital axis of controllerTarget. For example, two curves where one
            // comes from an analog axis give false.
            if (curveCoObjectList.Count > 0)
            {
                foreach (ICoreObject curveCoObject in curveCoObjectList)
                {
                    ICoreObject axis = curveCoObject.GetParent();
                    if (axis == null ||
                        axis.GetTarget() != controllerTarget ||
                        axis.GetAttributeSet<IAxisAttributes>().Digital != true)
                    {
                        return false;
                    }
                    result = true;
                }
            }
            else
            {
                // Reached only when no curve was dropped. Every variable must be BOOL and belong
                // to controllerTarget, and the first one that fails gives false. With nothing
                // dropped at all the loop never runs and result stays false.
                foreach (IDomainObject variable in variables)
                {
                    IecDataType dataType = GetTrendWatchDataType(variable);

                    if (dataType != IecDataType.BOOL ||
                        variable.GetTarget(false) != controllerTarget)
                    {
                        return false;
                    }
                    result = true;
                }
            }

            return result;
        }

        // Checks if variable is of an allowed type for Watch Table and Trend View
        internal static bool IsSupportedVariable(IFormatterCache formatterCache, ViewKind viewkind, DropTargetElement targetElement, ICoreObject controllerTarget)
        {
            bool result = false;

            IList<IDomainObject> variables = DragDropGetVariables(formatterCache);
            IList<ICoreObject> curveCoObjectList = DragDropGetCurveObject(formatterCache);

            // Here variables take priority over dropped curves. The check is all-or-nothing: one
            // unsupported or foreign-target object rejects the whole drop, and an empty drop gives
            // false.
            if (variables.Count > 0)
            {
                foreach (IDomainObject variable in variables)
                {
                    // check target: functionchart has to be open. For example you cannot open Variablebox and drag'n'drop variable 
                    // there without having a functionchart open 
                    if (variable.GetTarget() != controllerTarget || !IsSupportedVariable(variable, viewkind, targetElement))
                    {
                        return false;
                    }
                    result = true;
                }
            }
            else
            {
                foreach (ICoreObject coCurveObject in curveCoObjectList)
                {
                    IDomainObject variable = WatchValueGetVariable(coCurveObject);
                    if (variable.GetTarget() != controllerTarget || !IsSupportedVariable(variable, viewkind, targetElement))
                    {
                        return false; 
                    }
                    result = true;
                }
            }
            return result;
        }
        internal static bool IsSupportedVariable(IDomainObject variable, ViewKind viewKind, DropTargetElement targetElement)
        {
            if (viewKind == ViewKind.TrendView)
            {
                return (GetCurveDataType(variable, targetElement) != IecDataType.Unknown);
            }
            return ((GetWatchEntryDataType(variable)) != IecDataType.Unknown);
        }
        /// <summary>
        /// Whitelist for trend curves. Any type not listed makes GetCurveDataType return Unknown,
        /// so the drop is rejected.
        /// </summary>
        internal static bool IsSupportedTrendVariableDataType(IecDataType dataType)
        {
            switch (dataType)
            {
                case IecDataType.BOOL:
                case IecDataType.SIGN8STATUS:
                case IecDataType.BYTE:
                case IecDataType.SIN:
                case IecDataType.INT:
                case IecDataType.UINT:
                case IecDataType.DINT:
                case IecDataType.UDINT:
                case IecDataType.REAL:
                case IecDataType.WORD:
                case IecDataType.DWORD:
                case IecDataType.BCD_S3:
                case IecDataType.BCD_U3:
                case IecDataType.BCD_S5:
                case IecDataType.BCD_U5:
                case IecDataType.BCD_S7:
                case IecDataType.BCD_U7:
                    return true;
            }
            return false;
        }

        internal static IecDataType GetWatchEntryDataType(IDomainObject variable)
        {
            IecDataType result = GetTrendWatchDataType(variable);
            // Watch entries accept any type for which HasValue holds, so they are not limited to
            // the trend type list used by GetCurveDataType.
            return result.HasValue() ? result : IecDataType.Unknown;
        }

        internal static IecDataType GetCurveDataType(IDomainObject variable, DropTargetElement targetElement)
        {
            IecDataType result = GetTrendWatchDataType(variable);
            // The axis kind must match the data type unless the target is not an axis. For
            // example, BOOL dropped on an analog axis gives Unknown, and INT dropped on a digital
            // axis gives Unknown. With NoAxisElement only the supported-type list below decides.
            if (targetElement != DropTargetElement.NoAxisElement &&
                (result == IecDataType.BOOL && targetElement != DropTargetElement.DigitalAxis ||
                 result != IecDataType.BOOL && targetElement != DropTargetElement.AnalogAxis))
            {
                return IecDataType.Unknown;
            }

            return (IsSupportedTrendVariableDataType(result) ? result : IecDataType.Unknown);
        }

        private static IecDataType GetTrendWatchDataType(IDomainObject variable)
        {
            IPropertyContainer propertyContainer = variable.GetService<IPropertyContainer>();
            // The data type is taken from the variable's "FunctionCharts.VariableFirstMember"
            // property, not from the variable itself. A missing container, property or member
            // yields Unknown, which callers treat as not supported.
            IDomainObject firstMember = propertyContainer?["FunctionCharts.VariableFirstMember"]?.PropertyValue as IDomainObject;

            if (firstMember == null)
            {
                return IecDataType.Unknown;
            }
            // The raw attribute value is unboxed straight into IecDataType.
            return (IecDataType)firstMember.GetAttribute(DataTypeAttributeId);
        }

        /// <summary>
        /// It is checked if this variable is already contained in the WatchTable. We keep a avoid of
        /// duplicated entries. For that we select only these WatchValues of type CGT_WatchTableEntry
        /// which are beyond the selected table
        /// </summary>
        internal static bool DoWatchTableContainVariable(object targetObject, IFormatterCache formatterCache)
        {
            // The target is either a grid row of a watch table, whose parent is the table, or the
            // table itself. Anything else means there is nothing to compare against.
            ICoreObject watchTableObject = null;
            WatchTableGridObjectWatchEntry watchTableGridObjectWatchEntry = targetObject as WatchTableGridObjectWatchEntry;
            if (watchTableGridObjectWatchEntry != null)
            {
                ICoreObject coreObject = watchTableGridObjectWatchEntry.CoreObject;
                if (coreObject != null)
                {
                    watchTableObject = coreObject.GetParent();
                }
            }
            else if (IsWatchTableObject(targetObject))
            {
                watchTableObject = targetObject as ICoreObject;
            }

            if (watchTableObject == null)
            {
                return false;
            }

            IList<IDomainObject> variables = DragDropGetVariables(formatterCache);
            IList<ICoreObject> curveCoObjectList = DragDropGetCurveObject(formatterCache);
            // Extend is passed so that the entry set enumerated here matches what the table shows.
            using (ICoreObjectCollection watchEntries = watchTableObject.GetLinkedObjects(WatchTableData.WatchEntries, GetLinkedObjectsFlags.Extend))
            {
                foreach (ICoreObject watchEntry in watchEntries)
                {
                    IDomainObject watchEntryVariable = WatchValueGetVariable(watchEntry);
                    foreach (IDomainObject variable in variables)
                    {
                        // A dropped variable counts as a duplicate when an existing entry already
                        // watches the same variable.
                        if (variable != null && variable.Equals(watchEntryVariable))
                        {
                            return true;
                        }
                    }
                    foreach (ICoreObject targetCurveCoObject in curveCoObjectList)
                    {
                        if (targetCurveCoObject != null && targetCurveCoObject.Equals(watchEntryVariable))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// It is checked if this variable is already contained in the trend. We keep a avoid of duplicated entries. For that we
        /// select only Childs of the TrendView which are not Vertical bars.
        /// </summary>
        internal static bool DoAxisContainVariable(ICoreObject targetAxis, IFormatterCache formatterCache)
        {
            // A null axis never counts as containing anything, so the drop is not blocked for that
            // reason.
            if (targetAxis == null)
            {
                return false;
            }
            IList<IDomainObject> variables = DragDropGetVariables(formatterCache);
            IList<ICoreObject> curveCoObjectList = DragDropGetCurveObject(formatterCache);
            using (ICoreObjectCollection curves = targetAxis.GetLinkedObjects(AxisData.Curves, GetLinkedObjectsFlags.Extend))
            {
                foreach (ICoreObject curve in curves)
                {
                    IDomainObject variable = WatchValueGetVariable(curve);
                    foreach (IDomainObject sourceVariable in variables)
                    {
                        if (sourceVariable != null && sourceVariable.Equals(variable))
                        {
                            return true;
                        }
                    }
                    foreach (ICoreObject curveCoObject in curveCoObjectList)
                    {
                        // A curve dropped back onto its own axis is reported as already contained.
                        if (curveCoObject != null && curveCoObject.Equals(curve))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if the given object is of type trend view
        /// </summary>
        /// <returns>True/False</returns>
        public static bool IsTrendViewObject(ICoreObject coreObject)
        {
            return coreObject.IsTypeOf(TrendViewData.TypeId);
        }

        /// <summary>
        /// Checks if the given object is of type trend view
        /// </summary>
        /// <returns>True/False</returns>
        public static bool IsTrendViewObject(object obj)
        {
            // A non-ICoreObject is passed on as null.
            return IsTrendViewObject(obj as ICoreObject);
        }

        /// <summary>
        /// Checks if the given object is of type watch table view
        /// </summary>
        /// <returns>True/False</returns>
        public static bool IsWatchTableObject(ICoreObject coreObject)
        {
            return coreObject.IsTypeOf(WatchTableData.TypeId);
        }

        /// <summary>
        /// Checks if the given object is of type watch table view
        /// </summary>
        /// <returns>True/False</returns>
        public static bool IsWatchTableObject(object obj)
        {
            return IsWatchTableObject(obj as ICoreObject);
        }

        /// <summary>
        /// Checks if the object is of WatchTableType, which is a trend view object or a in the grid selected line
        /// </summary>
        /// <param name="classObject">Object which shall be checked</param>
        /// <returns>True if it is a WatchTable object, false otherwise</returns>
        internal static bool IsWatchTableGridObject(object classObject)
        {
            WatchTableGridObjectWatchEntry obj = classObject as WatchTableGridObjectWatchEntry;
            if (obj != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Checks if the object is of CurveType
        /// </summary>
        /// <param name="classObject">Object which shall be checked</param>
        /// <returns>True if it is a curve object, false otherwise</returns>
        internal static bool IsCurveGridObject(object classObject)
        {
            TrendViewGridObjectCurve obj = classObject as TrendViewGridObjectCurve;
            if (obj != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Checks if the object is of TrendAxisType
        /// </summary>
        /// <param name="coObject">Object which shall be checked</param>
        /// <returns>True if it is an axis object, false otherwise</returns>
        internal static bool IsAxisObject(object coObject)
        {
            // The as-cast yields null for objects that are not ICoreObject, and that null reaches
            // IsTypeOf.
            ICoreObject obj = coObject as ICoreObject;
            if (obj.IsTypeOf(AxisData.TypeId))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if the object is of CurveType
        /// </summary>
        /// <param name="coObject">Object which shall be checked</param>
        /// <returns>True if it is a curve object, false otherwise</returns>
        internal static bool IsCurveObject(object coObject)
        {
            ICoreObject obj = coObject as ICoreObject;
            if (obj.IsTypeOf(CurveData.TypeId))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Anything that is neither a watch-table grid row nor a watch table, including null, is
        /// treated as a trend view.
        /// </summary>
        internal static ViewKind GetViewKind(object targetObject)
        {
            ViewKind result = ViewKind.TrendView;

            // watch table grid
            if (TrendWatchHelper.IsWatchTableGridObject(targetObject))
            {
                result = ViewKind.WatchTable;
            }
            // watch table -> drag'n'drop from variablebox
            else if (TrendWatchHelper.IsWatchTableObject(targetObject))
            {
                result = ViewKind.WatchTable;
            }
            return result;
        }

        internal static DropTargetElement GetDropTargetType(object target)
        {
            DropTargetElement result = DropTargetElement.NoAxisElement;

            if (target == null)
            {
                return result;
            }

            // A grid curve row is first replaced by its core object, so the curve branch below can
            // resolve the axis through the parent.
            if (TrendWatchHelper.IsCurveGridObject(target))
            {
                TrendViewGridObjectCurve tvCurve = target as TrendViewGridObjectCurve;
                if (tvCurve != null)
                {
                    target = tvCurve.CoreObject;
                }
            }

            ICoreObject axisObject = null;
            if (IsAxisObject(target))
            {
                axisObject = target as ICoreObject;
            }
            else if (IsCurveObject(target))
            {
                axisObject = (target as ICoreObject).GetParent();
            }

            // Only axes and curves produce an axis kind. Every other target stays NoAxisElement,
            // which turns off the axis/type pairing in GetCurveDataType.
            if (axisObject != null)
            {
                result = IsDigitalAxis(axisObject) ? DropTargetElement.DigitalAxis : DropTargetElement.AnalogAxis;
            }
            return result;
        }

        //Move curve to other axis
        internal static CommandResult AxisMoveCurveCommand(IDomainObject variable, ICoreObject sourceCurve, ICoreObject destAxis)
        {
            // The undo text is built from the source curve name before the command runs.
            MultiLanguageString undoString = GridResource.GetString("UndoTextAxisMoveCurve", sourceCurve.GetCoreAttributes().Name);

            // WorkingContext
            IWorkingContext ctx = Tools.GetWorkingContext(destAxis);
            ICommandProcessor proc = Tools.LoadCommandProcessor(ctx);
            // Create command
            ICommand command = proc.CreateCommand("FunctionCharts.AxisMoveCurve");
            // Prepare HostObject/ContextPlace
            command.WorkingContext = ctx;
            // The destination axis is the context object, and the working context comes from it as
            // well.
            command.ContextObject = destAxis;
            // Parameter aufbauen
            NameObjectCollection backArgs = new NameObjectCollection(4);
            backArgs.Add("Variable", variable);
            backArgs.Add("Curve", sourceCurve);
            backArgs.Add("Axis", destAxis);
            backArgs.Add("UndoText", undoString);
            // command Context
            command.Arguments = backArgs;
            // Execute the command
            ICommand result = proc.Execute(command);
            return result.CommandResult;
        }

        /// <summary>
        /// Moves the curve with its expression from the current axis to a new one.
        /// This is done without a command, used by curve.
        /// </summary>
        /// <param name="variable"> Domain Object </param>
        /// <param name="sourceCurve"> Current curve object </param>
        /// <param name="destAxis"> Target axis object</param>
        public static CommandResult AxisMoveCurve(IDomainObject variable, ICoreObject sourceCurve, ICoreObject destAxis)
        {
            // A drop onto a curve row means "the axis of that curve", so the curve is replaced by
            // its parent before mapping.
            if (IsCurveObject(destAxis))
            {
                destAxis = destAxis.GetParent();
            }

            IDomainObject sourceCurveOfDomainObjet = sourceCurve.MapToDomainObject();
            IDomainObject destAxisOfDomainObject = destAxis.MapToDomainObject();
            if (variable == null || sourceCurveOfDomainObjet == null || destAxisOfDomainObject == null)
            {
                return new CommandResult(CommandReturnCodes.ObjectNotSelected);
            }

            // create instance
            var parameters = new ExpressionReferenceParams(CurveTypeId)
            {
                Expression = variable
            };

            // copy properties of existing object
            parameters.CopyAttribute(NameAttributeId, sourceCurveOfDomainObjet);
            parameters.CopyAttribute(75001, sourceCurveOfDomainObjet);
            parameters.CopyAttribute(75002, sourceCurveOfDomainObjet);
            parameters.CopyAttribute(75003, sourceCurveOfDomainObjet);
            parameters.CopyAttribute(75004, sourceCurveOfDomainObjet);


            // old object 
            IEsResult result = sourceCurveOfDomainObjet.Delete();
            // Attributes were copied into parameters above because the source curve is deleted
            // before the new one exists. If deletion fails, nothing is created and the curve stays
            // where it was. If deletion succeeds but CreateChild fails, the curve is gone from the
            // source axis and that failure is what gets returned.
            if (!result.IsOK)
            {
                return result.ToCommandResult();
            }
            // new object 
            result = destAxisOfDomainObject.CreateChild(parameters);
            return result.ToCommandResult();
        }

        //Copy the instance into the watch table
        internal static CommandResult AddWatchValuesCommand(IList<IDomainObject> variables, ICoreObject parent, string undoGridResId)
        {
            // Empty or missing input returns Unknown without creating or executing a command.
            if (parent == null || variables == null || variables.Count == 0)
            {
                return new CommandResult(CommandReturnCodes.Unknown);
            }

            // WorkingContext
            IWorkingContext ctx = Tools.GetWorkingContext(parent);
            ICommandProcessor proc = Tools.LoadCommandProcessor(ctx);
            // Aufbauen der Parameter fuer das Command
            NameObjectCollection args = new NameObjectCollection(1);
            args.Add("Variables", variables);

            // Erzeugen des Commands
            ICommand sourceCommand = proc.CreateCommand(
                "FunctionCharts.AddWatchValue",
                new ICoreObject[] { parent },
                args);

            ICommand resultCommand = proc.Execute(sourceCommand);
            return resultCommand.CommandResult;
        }

        /// <summary>
        /// NoAxisElement means the drop did not land on an axis or curve. GetCurveDataType then
        /// skips the digital/analog match.
        /// </summary>
        internal enum DropTargetElement
        {
            NoAxisElement,
            DigitalAxis,
            AnalogAxis,
        }

        /// <summary>
        /// Represents the views which are supported with the same kind of watch view
        /// </summary>
        internal enum ViewKind
        {
            /// <summary>
            /// Represents a watch based view like trend view
            /// </summary>
            TrendView,
            /// <summary>
            /// Represents a watch based view like watch table
            /// </summary>
            WatchTable,
        }
    }
}
