/*
 * Routes the difference viewer's comparison operations from managed callers to a native library
 * through platform invoke. Each public method checks its arguments, copies the caller's working
 * context ID into a new wrapper, calls one native entry point and returns its ResultCode. Where
 * the native side fills a wrapper, the method turns it back into a managed attribute type. Child
 * nodes and attributes are fetched with an Init, GetOne, Delete sequence; GetOne and Delete take
 * no working context, so they act on whatever the preceding Init prepared on the native side.
 * Difference searches call one native function repeatedly, passing true first and false
 * afterwards, until it stops returning RC_SUCCESS.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using static Siemens.AutomationInterface.Logic.Common.CppDefinitions;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.AutomationInterface.Logic.Private;
using static Siemens.AutomationInterface.UI.Common.CppDefinitions;
using Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer;


namespace Siemens.AutomationInterface.UI.Private.DifferenceViewer
{
    /// <summary>
    /// Holds no fields, so every call depends only on its arguments and on the native state reached
    /// through the working context ID.
    /// </summary>
    class DifferenceViewerService : IDifferenceViewerService
    {
        public DifferenceViewerService()
        {
        }

        /// <summary>
        /// Compares the two referenced objects natively and hands back a new working context, which
        /// the caller must pass to every other method of this service. It also returns the
        /// attributes of the comparison's root node.
        /// </summary>
        public ResultCode LoadObjects(AutomationObjectReference referenceA,
                                      AutomationObjectReference referenceB,
                                      DataExchangeModel dataExchangeModel,
                                      Int32 filter,
                                      bool unattended,
                                      out IAutomationWorkingContext workingContext,
                                      out DifferenceTreeNodeAttributes diffAttr)
        {
            AutomationWorkingContextWrapper wcWrapper = new AutomationWorkingContextWrapper();
            DifferenceTreeNodeAttributesWrapper dtaWrapper = new DifferenceTreeNodeAttributesWrapper();

            // Init is called before the wrapper is passed by ref for the native call to fill.
            dtaWrapper.Init();

            // Both references are wrapped for marshalling, and the working context and root
            // attributes come back through the ref parameters. The path argument is a new string
            // of spaces on each call and is not read back here.
            ResultCode result = DifferenceViewerDll.LoadObjects(new AutomationObjectReferenceWrapper(referenceA), 
                                                                new AutomationObjectReferenceWrapper(referenceB),
                                                                dataExchangeModel,
                                                                filter,
                                                                unattended,
                                                                ref wcWrapper,
                                                                ref dtaWrapper,
                                                                new String(' ', 513)); //Allow absolute file path

            if (result == ResultCode.RC_SUCCESS)
            {
                // Only on RC_SUCCESS are the filled wrapper's contents taken. On any other code
                // diffAttr is a default-constructed instance, so callers must check the result
                // before trusting it.
                diffAttr = dtaWrapper.GetDifferenceTreeNodeAttributes();
            }
            else
            {
                diffAttr = new DifferenceTreeNodeAttributes();
            }


            // The context is built from whatever ID the wrapper holds after the call, even when
            // the result is not RC_SUCCESS.
            workingContext = new AutomationWorkingContext(wcWrapper.WorkingContextID);

            return result;
        }

        /// <summary>
        /// Re-runs the comparison for an existing working context, possibly with a different
        /// filter, and returns the refreshed root attributes. On a non-success result diffAttr is a
        /// default instance, as in LoadObjects.
        /// </summary>
        public ResultCode ReloadObjects(IAutomationWorkingContext workingContext, Int32 filter, out DifferenceTreeNodeAttributes diffAttr)
        {
            if (workingContext == null)
            {
                throw new System.ArgumentNullException("workingContext");
            }

            AutomationWorkingContextWrapper    wcWrapper  = new AutomationWorkingContextWrapper();
            DifferenceTreeNodeAttributesWrapper dtaWrapper = new DifferenceTreeNodeAttributesWrapper();

            // Only the ID is supplied here; the wrapper goes to native code by value, whereas
            // LoadObjects passes it by ref to have it filled.
            wcWrapper.WorkingContextID = workingContext.WorkingContextID;

            ResultCode result = DifferenceViewerDll.ReloadObjects(wcWrapper, filter, ref dtaWrapper);

            if (result == ResultCode.RC_SUCCESS)
            {
                diffAttr = dtaWrapper.GetDifferenceTreeNodeAttributes();
            }
            else
            {
                diffAttr = new DifferenceTreeNodeAttributes();
            }

            return result;
        }

        public ResultCode LoadFirstObject(IAutomationWorkingContext workingContext,
                                          AutomationObjectReference reference,
                                          DataExchangeModel dataExchangeModel,
                                          Int32 filter,
                                          out DifferenceTreeNodeAttributes diffAttr)
        {
            diffAttr = new DifferenceTreeNodeAttributes();

            return ResultCode.RC_ERROR;
        }

        public ResultCode LoadSecondObject(IAutomationWorkingContext workingContext,
                                           AutomationObjectReference reference,
                                           DataExchangeModel dataExchangeModel,
                                           Int32 filter,
                                           out DifferenceTreeNodeAttributes diffAttr)
        {
            diffAttr = new DifferenceTreeNodeAttributes();

            return ResultCode.RC_ERROR;
        }

        public ResultCode GetFirstObjectsCompleteName(IAutomationWorkingContext workingContext, out String name)
        {
            name = "First Objects Name And Path";

            return ResultCode.RC_SUCCESS;
        }

        public ResultCode GetSecondObjectsCompleteName(IAutomationWorkingContext workingContext, out String name)
        {
            name = "Second Objects Name And Path";

            return ResultCode.RC_SUCCESS;
        }

        /// <summary>
        /// Returns the child node attributes of actItem in three native steps. Init reports the
        /// child count for the node index, GetOne fills one child for each index from 0 to count-1,
        /// and Delete ends the sequence. For example, a count of 3 leads to GetOne(0), GetOne(1)
        /// and GetOne(2).
        /// </summary>
        public ResultCode ExpandTreeNode(IAutomationWorkingContext workingContext, DifferenceTreeItem actItem, out IList<DifferenceTreeNodeAttributes> diffAttrs)
        {
            if (workingContext == null)
            {
                throw new System.ArgumentNullException("workingContext");
            }

            if (actItem == null)
            {
                throw new System.ArgumentNullException("actItem");
            }
            

            AutomationWorkingContextWrapper wcWrapper = new AutomationWorkingContextWrapper();
            int count=0;

            wcWrapper.WorkingContextID = workingContext.WorkingContextID;

            ResultCode result = DifferenceViewerDll.ExpandTreeNodeInit(wcWrapper, actItem.Index, ref count);

            // When Init fails, an empty list is returned with Init's code, and
            // ExpandTreeNodeDelete is not called.
            if (result != ResultCode.RC_SUCCESS)
            {
                diffAttrs = new List<DifferenceTreeNodeAttributes>();

                return result;
            }

            diffAttrs = new List<DifferenceTreeNodeAttributes>(count);

            DifferenceTreeNodeAttributesWrapper dtaWrapper = new DifferenceTreeNodeAttributesWrapper();

            // A failing GetOne stops the loop, keeps the children read so far and returns the
            // failing code. With a count of 0 the loop never runs, and Init's RC_SUCCESS is
            // returned with an empty list.
            for (int i=0; i < count; ++i)
            {
                // One wrapper is reused for every child, so it is re-initialised on each pass and
                // read through GetDifferenceTreeNodeAttributes before the next GetOne call writes
                // into it.
                dtaWrapper.Init();

                result = DifferenceViewerDll.ExpandTreeNodeGetOne(i, ref dtaWrapper);

                if (result != ResultCode.RC_SUCCESS)
                {
                    break;
                }

                diffAttrs.Add(dtaWrapper.GetDifferenceTreeNodeAttributes());
            }


            // Runs after the loop whether it finished or broke early. Its outcome is not checked
            // because the import returns void.
            DifferenceViewerDll.ExpandTreeNodeDelete();

            return result;
        }


        /// <summary>
        /// Reads the compared attributes of actItem with the same Init, GetOne, Delete sequence as
        /// ExpandTreeNode, but through the ReadAttributes entry points, producing
        /// DifferenceAttributes. An Init failure returns an empty list without calling
        /// ReadAttributesDelete. A GetOne failure keeps the attributes read so far and returns that
        /// code.
        /// </summary>
        public ResultCode GetAttributes(IAutomationWorkingContext workingContext, DifferenceTreeItem actItem, out IList<DifferenceAttributes> diffAttrs)
        {
            if (workingContext == null)
            {
                throw new System.ArgumentNullException("workingContext");
            }

            if (actItem == null)
            {
                throw new System.ArgumentNullException("actItem");
            }
            
            
            AutomationWorkingContextWrapper wcWrapper = new AutomationWorkingContextWrapper();

            wcWrapper.WorkingContextID = workingContext.WorkingContextID;

            int count = 0;

            ResultCode result = DifferenceViewerDll.ReadAttributesInit(wcWrapper, actItem.Index, ref count);

            if (result != ResultCode.RC_SUCCESS)
            {
                diffAttrs = new List<DifferenceAttributes>();

                return result;
            }


            diffAttrs = new List<DifferenceAttributes>(count);


            DifferenceAttributesWrapper daWrapper = new DifferenceAttributesWrapper();

            for (int i = 0; i < count; ++i)
            {
                // As in ExpandTreeNode, the single wrapper is re-initialised before each native
                // read and read out before the next one.
                daWrapper.Init();

                result = DifferenceViewerDll.ReadAttributesGetOne(i, ref daWrapper);

                if (result != ResultCode.RC_SUCCESS)
                {
                    break;
                }

                diffAttrs.Add(daWrapper.GetDifferenceAttributes());
            }

            // Called after the loop on both normal and early exit, matching the successful
            // ReadAttributesInit.
            DifferenceViewerDll.ReadAttributesDelete();
            return result;
        }

        /// <summary>
        /// Collects node indices by calling the native search repeatedly, passing true on the first
        /// call and false on each later one. Every RC_SUCCESS adds the index just written to a new
        /// DifferenceTreeItem.
        /// </summary>
        public ResultCode GetFirstDifference(IAutomationWorkingContext workingContext, out IList<DifferenceTreeItem> differentNodes)
        {
            if (workingContext == null)
            {
                throw new System.ArgumentNullException("workingContext");
            }

            differentNodes = new List<DifferenceTreeItem>();
            
            AutomationWorkingContextWrapper wcWrapper = new AutomationWorkingContextWrapper();

            wcWrapper.WorkingContextID = workingContext.WorkingContextID;

            Int32 index=0;

            ResultCode result = DifferenceViewerDll.GetFirstDifference(wcWrapper, ref index, true);

            // The loop ends at the first result other than RC_SUCCESS. A run that ends with
            // RC_INFO returns success with the nodes found, possibly none. Any other code is
            // returned together with the partial list.
            while (result==ResultCode.RC_SUCCESS)
            {
                differentNodes.Add(new DifferenceTreeItem(index));

                result = DifferenceViewerDll.GetFirstDifference(wcWrapper, ref index, false);
            }

            // convert info msg to success
            if (result == ResultCode.RC_INFO)
            {
                result = ResultCode.RC_SUCCESS;
            }

            return result;
        }

        /// <summary>
        /// Follows the same loop and the same RC_INFO-to-RC_SUCCESS conversion as
        /// GetFirstDifference, through the GetLastDifference entry point.
        /// </summary>
        public ResultCode GetLastDifference(IAutomationWorkingContext workingContext, out IList<DifferenceTreeItem> differentNodes)
        {
            if (workingContext == null)
            {
                throw new System.ArgumentNullException("workingContext");
            }

            differentNodes = new List<DifferenceTreeItem>();
            
            AutomationWorkingContextWrapper wcWrapper = new AutomationWorkingContextWrapper();

            wcWrapper.WorkingContextID = workingContext.WorkingContextID;

            Int32 index=0;

            ResultCode result  = DifferenceViewerDll.GetLastDifference(wcWrapper, ref index, true);

            while (result == ResultCode.RC_SUCCESS)
            {
                differentNodes.Add(new DifferenceTreeItem(index));

                result = DifferenceViewerDll.GetLastDifference(wcWrapper, ref index, false);
            }

            // convert info msg to success
            if (result == ResultCode.RC_INFO)
            {
                result = ResultCode.RC_SUCCESS;
            }

            return result;
        }

        /// <summary>
        /// Works like GetFirstDifference, but passes startItem.Index on every call, including the
        /// later calls with false, so each native call receives the same start node. Unlike Goto, a
        /// null startItem throws instead of returning a failure code.
        /// </summary>
        public ResultCode GetNextDifference(IAutomationWorkingContext workingContext, DifferenceTreeItem startItem, out IList<DifferenceTreeItem> differentNodes)
        {
            if (workingContext == null)
            {
                throw new System.ArgumentNullException("workingContext");
            }

            if (startItem == null)
            {
                throw new System.ArgumentNullException("startItem");
            }
           

            differentNodes = new List<DifferenceTreeItem>();
                        
            AutomationWorkingContextWrapper wcWrapper = new AutomationWorkingContextWrapper();

            wcWrapper.WorkingContextID = workingContext.WorkingContextID;

            Int32 index = 0;

            ResultCode result = DifferenceViewerDll.GetNextDifference(wcWrapper, startItem.Index, ref index, true);
        
            while (result == ResultCode.RC_SUCCESS)
            {
                differentNodes.Add(new DifferenceTreeItem(index));

                result = DifferenceViewerDll.GetNextDifference(wcWrapper, startItem.Index, ref index, false);
            }

            // convert info msg to success
            if (result == ResultCode.RC_INFO)
            {
                result = ResultCode.RC_SUCCESS;
            }

            return result;
        }

        /// <summary>
        /// Mirrors GetNextDifference through the GetPreviousDifference entry point, with the same
        /// start index on every call and the same RC_INFO conversion.
        /// </summary>
        public ResultCode GetPreviousDifference(IAutomationWorkingContext workingContext, DifferenceTreeItem startItem, out IList<DifferenceTreeItem> differentNodes)
        {
            if (workingContext == null)
            {
                throw new System.ArgumentNullException("workingContext");
            }

            if (startItem == null)
            {
                throw new System.ArgumentNullException("startItem");
            }

            differentNodes = new List<DifferenceTreeItem>();
                        
            AutomationWorkingContextWrapper wcWrapper = new AutomationWorkingContextWrapper();

            wcWrapper.WorkingContextID = workingContext.WorkingContextID;

            Int32 index = 0;

            ResultCode result  = DifferenceViewerDll.GetPreviousDifference(wcWrapper, startItem.Index, ref index, true);
        
            while (result == ResultCode.RC_SUCCESS)
            {
                differentNodes.Add(new DifferenceTreeItem(index));

                result = DifferenceViewerDll.GetPreviousDifference(wcWrapper, startItem.Index, ref index, false);
            }

            // convert info msg to success
            if (result == ResultCode.RC_INFO)
            {
                result = ResultCode.RC_SUCCESS;
            }

            return result;
        }

        /// <summary>
        /// Forwards fileName and exportFirstObj unchanged. The file name is marshalled as a wide
        /// string and is not checked on this side.
        /// </summary>
        public ResultCode Export(IAutomationWorkingContext workingContext,
                                 String fileName,
                                 bool exportFirstObj)
        {
            if (workingContext == null)
            {
                throw new System.ArgumentNullException("workingContext");
            }

            AutomationWorkingContextWrapper wcWrapper = new AutomationWorkingContextWrapper();

            wcWrapper.WorkingContextID = workingContext.WorkingContextID;

            return DifferenceViewerDll.Export(wcWrapper, fileName, exportFirstObj);
        }

        public ResultCode Goto(IAutomationWorkingContext workingContext, DifferenceTreeItem actItem)
        {
            if (workingContext == null)
            {
                throw new System.ArgumentNullException("workingContext");
            }

            // A null item is reported as RC_FAILURE without calling native code, while a null
            // working context still throws; GotoCheck treats both arguments the same way.
            if (actItem == null)
            {
                return ResultCode.RC_FAILURE;
            }

            AutomationWorkingContextWrapper wcWrapper = new AutomationWorkingContextWrapper();

            wcWrapper.WorkingContextID = workingContext.WorkingContextID;

            return DifferenceViewerDll.Goto(wcWrapper, actItem.Index);
        }

        /// <summary>
        /// Has the same argument handling as Goto and forwards the node index to the GotoCheck
        /// entry point instead.
        /// </summary>
        public ResultCode GotoCheck(IAutomationWorkingContext workingContext, DifferenceTreeItem actItem)
        {
            if (workingContext == null)
            {
                throw new System.ArgumentNullException("workingContext");
            }

            if (actItem == null)
            {
                return ResultCode.RC_FAILURE;
            }

            AutomationWorkingContextWrapper wcWrapper = new AutomationWorkingContextWrapper();

            wcWrapper.WorkingContextID = workingContext.WorkingContextID;

            return DifferenceViewerDll.GotoCheck(wcWrapper, actItem.Index);
        }

        /// <summary>
        /// Forwards all options unchanged to the native Import for the given working context.
        /// saveDir is marshalled as a wide string and is not validated here.
        /// </summary>
        public ResultCode Import(IAutomationWorkingContext workingContext,
                                 bool saveTarget,
                                 String saveDir,
                                 ImportMode mode,
                                 bool suppressDeletion,
                                 bool importFirstToSecond)
        {
            if (workingContext == null)
            {
                throw new System.ArgumentNullException("workingContext");
            }

            AutomationWorkingContextWrapper wcWrapper = new AutomationWorkingContextWrapper();

            wcWrapper.WorkingContextID = workingContext.WorkingContextID;

            return DifferenceViewerDll.Import(wcWrapper,
                                                saveTarget,
                                                saveDir,
                                                mode,
                                                suppressDeletion,
                                                importFirstToSecond);
        }

        /// <summary>
        /// Forwards only the context ID and the direction flag, after the same null-context check
        /// as Import.
        /// </summary>
        public ResultCode ImportCheck(IAutomationWorkingContext workingContext, bool importFirstToSecond)
        {
            if (workingContext == null)
            {
                throw new System.ArgumentNullException("workingContext");
            }

            AutomationWorkingContextWrapper wcWrapper = new AutomationWorkingContextWrapper();

            wcWrapper.WorkingContextID = workingContext.WorkingContextID;

            return DifferenceViewerDll.ImportCheck(wcWrapper, importFirstToSecond);
        }

        #region DLL interface

        /// <summary>
        /// Declares the native entry points. All use the Cdecl calling convention. CharSet is Ansi,
        /// but each string parameter has an explicit LPWStr attribute, so those strings are passed
        /// as wide strings.
        /// </summary>
        private class DifferenceViewerDll
        {
            /// <summary>
            /// Reports the child count of nodeIndex through count. ExpandTreeNodeGetOne and
            /// ExpandTreeNodeDelete, which take no context, follow it.
            /// </summary>
            [DllImport("DifferenceViewer.dll",
                       EntryPoint = "ExpandTreeNodeInit",
                       CharSet = CharSet.Ansi,
                       CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode
                   ExpandTreeNodeInit(AutomationWorkingContextWrapper workingContext,
                                      Int32 nodeIndex,
                                      ref Int32 count);

            /// <summary>
            /// index runs from 0 to the count reported by ExpandTreeNodeInit minus one; the entry
            /// is written into diffAttr by ref.
            /// </summary>
            [DllImport("DifferenceViewer.dll",
                       EntryPoint = "ExpandTreeNodeGetOne",
                       CharSet = CharSet.Ansi,
                       CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode
                   ExpandTreeNodeGetOne(Int32 index,
                                        ref DifferenceTreeNodeAttributesWrapper diffAttr);

            /// <summary>
            /// Called once after the GetOne loop, whatever its outcome.
            /// </summary>
            [DllImport("DifferenceViewer.dll",
                       EntryPoint = "ExpandTreeNodeDelete",
                       CharSet = CharSet.Ansi,
                       CallingConvention = CallingConvention.Cdecl)]
            public static extern void
                   ExpandTreeNodeDelete();


            /// <summary>
            /// Reports the number of attributes of nodeIndex, read next by ReadAttributesGetOne and
            /// followed by ReadAttributesDelete.
            /// </summary>
            [DllImport("DifferenceViewer.dll",
                       EntryPoint = "ReadAttributesInit",
                       CharSet = CharSet.Ansi,
                       CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode
                   ReadAttributesInit(AutomationWorkingContextWrapper workingContext,
                                      Int32 nodeIndex,
                                      ref Int32 count);

            [DllImport("DifferenceViewer.dll",
                       EntryPoint = "ReadAttributesGetOne",
                       CharSet = CharSet.Ansi,
                       CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode
                   ReadAttributesGetOne(Int32 index,
                                        ref DifferenceAttributesWrapper diffAttr);

            /// <summary>
            /// Called once after the attribute loop, whatever its outcome.
            /// </summary>
            [DllImport("DifferenceViewer.dll",
                       EntryPoint = "ReadAttributesDelete",
                       CharSet = CharSet.Ansi,
                       CallingConvention = CallingConvention.Cdecl)]
            public static extern void
                   ReadAttributesDelete();



            /// <summary>
            /// workingContext and diffAttr are passed by ref so the native side can fill them.
            /// objectPath is passed as a wide string.
            /// </summary>
            [DllImport("DifferenceViewer.dll",
                       EntryPoint = "LoadObjects",
                       CharSet = CharSet.Ansi,
                       CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode
                   LoadObjects(AutomationObjectReferenceWrapper objectReferenceA,
                               AutomationObjectReferenceWrapper objectReferenceB,
                               DataExchangeModel dataExchangeModel,
                               Int32 filter,
                               bool unattended,
                               ref AutomationWorkingContextWrapper workingContext,
                               ref DifferenceTreeNodeAttributesWrapper diffAttr,
                               [MarshalAs(UnmanagedType.LPWStr)] String objectPath);

            /// <summary>
            /// Called once with firstCall true, then with false until the result is not RC_SUCCESS;
            /// nodeIndex receives each node found.
            /// </summary>
            [DllImport("DifferenceViewer.dll",
                       EntryPoint = "GetFirstDifference",
                       CharSet = CharSet.Ansi,
                       CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode
                   GetFirstDifference(AutomationWorkingContextWrapper workingContext,
                                      ref Int32 nodeIndex,
                                      bool firstCall);

            [DllImport("DifferenceViewer.dll",
                       EntryPoint = "GetLastDifference",
                       CharSet = CharSet.Ansi,
                       CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode
                   GetLastDifference(AutomationWorkingContextWrapper workingContext,
                                     ref Int32 nodeIndex,
                                     bool firstCall);

            /// <summary>
            /// actNode is the same start index on every call of one search; firstCall and nodeIndex
            /// behave as in GetFirstDifference.
            /// </summary>
            [DllImport("DifferenceViewer.dll",
                       EntryPoint = "GetNextDifference",
                       CharSet = CharSet.Ansi,
                       CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode
                   GetNextDifference(AutomationWorkingContextWrapper workingContext,
                                     Int32 actNode,
                                     ref Int32 nodeIndex,
                                     bool firstCall);

            [DllImport("DifferenceViewer.dll",
                       EntryPoint = "GetPreviousDifference",
                       CharSet = CharSet.Ansi,
                       CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode
                   GetPreviousDifference(AutomationWorkingContextWrapper workingContext,
                                         Int32 actNode,
                                         ref Int32 nodeIndex,
                                         bool firstCall);

            [DllImport("DifferenceViewer.dll",
                       EntryPoint = "Export",
                       CharSet = CharSet.Ansi,
                       CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode
                   Export(AutomationWorkingContextWrapper wcWrapper,
                          [MarshalAs(UnmanagedType.LPWStr)] String fileName,
                          bool exportFirstObj);

            [DllImport("DifferenceViewer.dll",
                       EntryPoint = "Goto",
                       CharSet = CharSet.Ansi,
                       CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode
                   Goto(AutomationWorkingContextWrapper wcWrapper, Int32 nodeIndex);

            [DllImport("DifferenceViewer.dll",
                       EntryPoint = "GotoCheck",
                       CharSet = CharSet.Ansi,
                       CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode
                   GotoCheck(AutomationWorkingContextWrapper wcWrapper, Int32 nodeIndex);

            [DllImport("DifferenceViewer.dll",
                       EntryPoint = "Import",
                       CharSet = CharSet.Ansi,
                       CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode
                   Import(AutomationWorkingContextWrapper wcWrapper,
                          bool saveTarget,
                          [MarshalAs(UnmanagedType.LPWStr)] String saveDir,
                          ImportMode mode,
                          bool suppressDeletion,
                          bool importFirstToSecond);

            [DllImport("DifferenceViewer.dll",
                       EntryPoint = "ImportCheck",
                       CharSet = CharSet.Ansi,
                       CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode
                   ImportCheck(AutomationWorkingContextWrapper wcWrapper,
                               bool importFirstToSecond);

            /// <summary>
            /// Takes the working context by value because only its ID is supplied, and fills
            /// dtaWrapper by ref.
            /// </summary>
            [DllImport("DifferenceViewer.dll",
                        EntryPoint = "ReloadObjects",
                        CharSet = CharSet.Ansi,
                        CallingConvention = CallingConvention.Cdecl)]
            public static extern ResultCode
                   ReloadObjects(AutomationWorkingContextWrapper wcWrapper,
                                 Int32 filter,
                                 ref DifferenceTreeNodeAttributesWrapper dtaWrapper);
        }
        #endregion

    }
}
