/*
 * Opens the run-sequence editor for a chart folder. The constructor creates an editor frame group
 * from the view manager and shows the sequence main view in it. It then links the view's path
 * navigator from the folder to the navigator entry's browsable, and registers undo support keyed
 * by the folder's common object ID. All setup runs between BeginInit and EndInit, with EndInit in
 * a finally block so the group is closed even if a step throws. If no frame group is created, the
 * constructor returns early and ViewFrame stays null.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.FrameApplication;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.Welrator.ES.Interfaces;
using System;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Logic
{
    internal class RunSequenceViewHandler
    {
        /// <summary>
        /// Serves both as the key read from the command's arguments and as the key passed on to
        /// RegisterUndoSupport.
        /// </summary>
        private const string s_GenericBrowserID = "GenericBrowser.ID";

        private readonly IViewFrame m_RunSequenceFrame;
        /// <summary>
        /// Null when the constructor returned early because no editor frame group was created.
        /// </summary>
        public IViewFrame ViewFrame
        {
            get { return m_RunSequenceFrame; }
        }




        public RunSequenceViewHandler(ICommand command, IServiceProvider pnvChartFolderEntry, IDomainObject chartFolder)
        {
            IEditorFrameGroup editorFrameGroup =
                TryOpenEditorWindow(command);

            // Leaves the handler without a view frame, and BeginInit/EndInit are skipped entirely.
            if (editorFrameGroup == null)
            {
                return;
            }

            editorFrameGroup.BeginInit();
            try
            {
                m_RunSequenceFrame =
                    (IViewFrame)editorFrameGroup.Show("Siemens.MC.Drives.Dcc.DccLogic.RunSequence.SequenceView.MainView", chartFolder);
                IPathNavigator pathNavigator =
                    (IPathNavigator)m_RunSequenceFrame.GetService(typeof(IPathNavigator));

                // The chart folder itself is the navigation start, and the second browsable comes
                // from the navigator entry's service provider.
                pathNavigator.Create((IBrowsable)chartFolder, pnvChartFolderEntry.GetService<IBrowsable>());

                IDictionary<string, string> customArgs = new Dictionary<string, string>();
                // We need to provide the GenericBrowser.ID argument when a new PnvProjectNavigator node is registered
                // to update the DCC datanode's children
                customArgs.Add(s_GenericBrowserID, (string)command.Arguments[s_GenericBrowserID]);

                // The folder's relative-path ID with auto ID, converted to a string, becomes the
                // key under which undo support is registered.
                CommonObjectId asString = Utilities.LoadService<ICommonObjectIdService>(command.WorkingContext,
                       "Siemens.Automation.CommonServices.CommonObjectIdService", true)
                    .GetCommonObjectId(chartFolder, CommonObjectIdFormat.RelativePathWithAutoId);

                // Registers the original command ID and command objects together with the caption
                // and the custom arguments, so this registration is tied to the command that
                // opened the editor.
                editorFrameGroup.RegisterUndoSupport(asString.ToString(),
                    new MultiLanguageString(Resources.SequenceView_FrameCaption), command.CommandID,
                    command.CommandObjects, customArgs);
            }
            finally
            {
                // Runs whether or not the setup steps above throw, so BeginInit is always paired
                // with EndInit.
                editorFrameGroup.EndInit();
            }
        }




        /// <summary>
        /// Neither the loaded view manager nor the intermediate result is checked; only the
        /// returned frame group is tested for null by the constructor.
        /// </summary>
        private IEditorFrameGroup TryOpenEditorWindow(ICommand command)
        {
            return Utilities.LoadService<IViewManager>(
                    command.WorkingContext, "Siemens.Automation.FrameApplication.ViewManager", true)
                    .GetViewManagerForOnlineReadonlyAwareEditorsV14Hack().CreateEditorFrameGroup();
        }
    }
}
