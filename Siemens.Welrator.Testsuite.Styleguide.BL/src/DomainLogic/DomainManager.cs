/*
 * Turns data-access objects into domain objects and relays data-access create and delete events to
 * the notification broker of the same instance. The constructor stores the manager's InstanceId
 * and subscribes two handlers. Create maps rulesets, rules and additional properties to their
 * domain wrappers. Dispose removes the same subscriptions, so it must pair each handler with the
 * event it was attached to.
 */
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.Notification;
using Siemens.Welrator.Testsuite.Common.Services.Notification;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using System;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic
{
    internal class DomainManager : IDomainObjectManager, IDisposable
    {
        private IDataAccessManager m_DataAccessManager;
        private bool m_Disposed;
        private string m_InstanceId;

        /// <summary>
        /// Never returns true: after Dispose, a read throws ObjectDisposedException instead of
        /// reporting the state.
        /// </summary>
        public bool Disposed
        {
            get
            {
                if (m_Disposed)
                {
                    throw new ObjectDisposedException(typeof(IDataAccessManager).FullName);
                }

                return false;
            }
        }

        internal DomainManager(IDataAccessManager dataAccessManager)
        {
            if (dataAccessManager == null)
            {
                throw new ArgumentNullException(nameof(dataAccessManager));
            }

            m_DataAccessManager = dataAccessManager;
            // The instance id selects which broker instance receives every notification this
            // manager publishes.
            m_InstanceId = m_DataAccessManager.InstanceId;
            // The handler named ObjectDeleted is attached to ObjectCreated, and the other way
            // round. Dispose must mirror these two lines exactly for the unsubscription to take
            // effect.
            m_DataAccessManager.ObjectCreated += DataAccessManager_ObjectDeleted;
            m_DataAccessManager.ObjectDeleted += DataAccessManager_ObjectCreated;
        }

        /// <summary>
        /// Runs on ObjectDeleted. It needs a non-empty Id and publishes only that id as
        /// DomainObjectDeleted, with no domain object attached.
        /// </summary>
        private void DataAccessManager_ObjectCreated(object sender, DataAccessObjectEventArgs e)
        {
            if ((e == null))
            {
                throw new ArgumentNullException(nameof(e));
            }
            if (string.IsNullOrEmpty(e.Id))
            {
                throw new ArgumentException("Id is invalid");
            }
            string deletedObjectId = e.Id;
            Broker.GetActiveInstance(m_InstanceId).Publish(new NotificationArgs(deletedObjectId), NotificationType.DomainObjectDeleted);
        }

        /// <summary>
        /// Runs on ObjectCreated. It accepts only ruleset data objects that have a parent, wraps
        /// the ruleset through Create, and publishes DomainObjectCreated with the parent and the
        /// new RulesetDO. That RulesetDO stays subscribed to the ruleset's events until it is
        /// disposed.
        /// </summary>
        private void DataAccessManager_ObjectDeleted(object sender, DataAccessObjectEventArgs e)
        {
            if ((e == null))
            {
                throw new ArgumentNullException(nameof(e));
            }

            IRulesetDA daRuleset = e.DataAccessObject as IRulesetDA;
            if (daRuleset == null)
            {
                throw new ArgumentException("Invalid Data access object");
            }

            if (e.ParentObject == null)
            {
                throw new ArgumentException("ParentObject is NULL");
            }
            IDomainObject rulesetDo = Create(daRuleset);
            Broker.GetActiveInstance(m_InstanceId).Publish(new NotificationArgs(e.ParentObject, rulesetDo), NotificationType.DomainObjectCreated);
        }

        /// <summary>
        /// Checks rulesets first, then rules, then additional properties, and the first matching
        /// interface wins. Any other non-null object yields null rather than an exception.
        /// </summary>
        public IDomainObject Create(IDataObject dataObject)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException(nameof(dataObject));
            }

            IRulesetDA daRuleset = dataObject as IRulesetDA;
            if (daRuleset != null)
            {
                return new RulesetDO(daRuleset);
            }

            IRuleDA daRule = dataObject as IRuleDA;
            if (daRule != null)
            {
                return new RuleDO(daRule);
            }

            IAdditionalPropertyDA additionalPropertyDA = dataObject as IAdditionalPropertyDA;
            if (additionalPropertyDA != null)
            {
                return new AdditionalPropertyDO(additionalPropertyDA);
            }

            return null;
        }
        

        protected virtual void Dispose(bool disposing)
        {
            if (m_Disposed)
            {
                return;
            }

            // Dispose(false) only sets the flag; the subscriptions and the manager reference are
            // released only on the disposing path.
            if (disposing)
            {
                //release managed resources.
                m_DataAccessManager.ObjectCreated -= DataAccessManager_ObjectDeleted;
                m_DataAccessManager.ObjectDeleted -= DataAccessManager_ObjectCreated;
                m_DataAccessManager = null;
            }

            m_Disposed = true;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
