using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Notification;
using Siemens.Welrator.Testsuite.Common.Services.Notification.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Notification
{
    /// <summary>
    /// This class handles the notification events related to Undo/Redo operation.
    /// </summary>
    internal class UndoRedoHandler
    {
        #region Private Fields

        /// <summary>
        /// The Session Information this handler belongs to.
        /// </summary>
        private SessionInformation m_FactoryInstance;
        #endregion

        #region Internal Methods

        /// <summary>
        /// Constructor that stores Session Information.
        /// </summary>
        /// <param name="factoryInstance"><see cref="SessionInformation">Session Information</see> reference.</param>
        internal UndoRedoHandler(SessionInformation factoryInstance)
        {
            // Both handlers listen on the broker of this session's instance. Notifications from
            // other instances do not reach them.
            IBroker broker = Broker.GetActiveInstance(factoryInstance.InstanceId);
            broker.Subscribe(OnUndoOfDeleteRuleset, NotificationType.DomainObjectCreated);
            broker.Subscribe(OnUndoOfCreateRuleset, NotificationType.DomainObjectDeleted);
            m_FactoryInstance = factoryInstance;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Adds the ruleset in the Delta represented by RulesetDo.
        /// </summary>
        /// <param name="operation">Type of operation that has been done on the notification target.</param>
        /// <param name="args">Additional Information for the notification.</param>
        private void OnUndoOfDeleteRuleset(NotificationType operation, NotificationArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            // For a delete notification, Information must carry the ruleset domain object being
            // restored. Any other type throws.
            var rulesetDo = args.Information as IRulesetDO;
            if (rulesetDo == null)
            {
                throw new ArgumentException("rulesetDO is NULL");
            }

            if (args.ParentObject?.PlatformObject == null)
            {
                throw new ArgumentException("Invalid parent associated!");
            }

            var folder = args.ParentObject.PlatformObject as IBrowsable;

            // The parent is recognised by its browsable type name. Only a style-guide folder can
            // receive a restored ruleset.
            if (folder == null || folder.GetBrowsableType().TypeName != "Siemens.Automation.DomainModel.FolderData.StyleguideFolder")
            {
                throw new InvalidOperationException("Invalid browsable associated");
            }

            // The session is resolved from the folder's working context rather than the stored
            // session.
            var sessionInfo = StyleguideManager.GetSessionInstance(folder.GetService<IWorkingContextProvider>().WorkingContext);

            RulesetBrowsableUtility.GetRulesetCollection(sessionInfo).Add(new List<IRulesetDO> { rulesetDo }, folder, true);
        }


        /// <summary>
        /// Deletes the ruleset.
        /// </summary>
        /// <param name="operation">Type of operation that has been done on the notification target.</param>
        /// <param name="args">Additional Information for the notification.</param>
        private void OnUndoOfCreateRuleset(NotificationType operation, NotificationArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            // For a create notification, Information carries the id of the created ruleset.
            var objectId = args.Information as string;
            if (string.IsNullOrEmpty(objectId))
            {
                throw new ArgumentException("objectId is NULL");
            }

            var rulesetCollection = RulesetBrowsableUtility.GetRulesetCollection(m_FactoryInstance);

            // Every collection entry must provide an IDomainObject. Only the first entry whose id
            // matches is removed.
            var deletingRuleset = rulesetCollection.Cast<IBrowsable>().FirstOrDefault(x => x.GetService<IDomainObject>().Id == objectId);

            if (deletingRuleset == null)
            {
                // When no ruleset has that id, the notification is ignored rather than treated as
                // an error.
                return;
            }

            rulesetCollection.Delete(new List<IBrowsable> { deletingRuleset });
        }
        #endregion
    }
}
