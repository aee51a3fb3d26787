/*
 * Runs as a per-object conversion hook that moves sim tables and sequences into the folders a
 * FolderLocator gives for the environment root. On the first conversion cycle it returns false
 * without acting. On the second it moves the object when its parent differs from the target folder
 * and returns true. Any later cycle just returns true.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Conversion;
using Siemens.Automation.ObjectFrame.Extensions;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common.Util;

namespace PlcSim.BusinessLogic.ProjectConversion
{
    public class SimProjectObjectUpgrade : IBusinessLogicObject, IConvertInstanceHook
    {
        private readonly FolderLocator Folder;

        public SimProjectObjectUpgrade(FolderLocator folder)
        {
            Folder = folder;
        }

        #region IBusinessLogicObject members

        public ICoreObject CoreObject { get; set; }

        #endregion

        #region IConvertInstanceHook members

        public bool OnConvert(ICoreObject objectToConvert, IConvertInfo conversionInfo)
        {
            // Adds one to the count of cycles already passed to get the current cycle, so 0 passed
            // cycles selects case 1 and 1 passed cycle selects case 2.
            var repeat = conversionInfo.GetAlreadyPassedHookCycle(objectToConvert) + 1;
            switch (repeat)
            {
                case 1:
                    return false;

                case 2:
                    MoveTablesToCorrectFolder(objectToConvert);
                    return true;

                default:
                    return true;
            }
        }

        #endregion

        private void MoveTablesToCorrectFolder(ICoreObject obj)
        {
            var context = obj.GetEnvironment().Context;
            var folder = GetCorrectParentFolder(obj, context.EnvironmentRootObject);
            // Skips the move when the object already sits in the target folder.
            if (obj.GetParent() != folder)
                context.MoveObjects(new[] { obj }, folder);
        }

        private ICoreObject GetCorrectParentFolder(ICoreObject obj, ICoreObject root)
        {
            // Checks SimTable before Sequence, so an object matching both goes to the sim table
            // folder.
            if (obj.IsTypeOf(typeof(SimTable)))
                return Folder.GetSimTableFolder(root);
            if (obj.IsTypeOf(typeof(Sequence)))
                return Folder.GetSequenceFolder(root);

            // Returns null for an object of any other type.
            return null;
        }
    }
}
