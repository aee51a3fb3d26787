/*
 * Sets up the data-access entry point for one styleguide instance: it maps each
 * StyleguideOperation to a factory for an IOperation and runs the chosen operation against that
 * instance's data source. The instance id serves as the key for the storage data source, the
 * notification broker and the ruleset cache, so every operation and handler here works on the same
 * per-instance state. Besides running operations, it listens to storage notifications raised on
 * undo and repairs the ruleset cache and cached RulesetDA objects to match. It then raises
 * ObjectCreated or ObjectDeleted so listeners can follow the restored or removed ruleset. Dispose
 * clears the operation table, releases the data source and drops the four subscriptions.
 */
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.Notification;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Common.Services.Notification;
using Siemens.Welrator.Testsuite.Common.Services.Notification.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations.Create;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations.Update;
using Siemens.Welrator.Testsuite.Styleguide.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess
{
    /// <summary>
    /// Styleguide Data access.
    /// </summary>
    internal class DAManager : IDataAccessManager
    {
        #region Private Data Member

        /// <summary>
        /// Notification broker instance.
        /// </summary>
        private readonly IBroker m_NotificationProvider;

        /// <summary>
        /// The m_ Operation
        /// </summary>
        private readonly Dictionary<StyleguideOperation, Func<IPlatformWrapper, string, IOperation>> m_Operation;

        /// <summary>
        /// The m_ Cache name
        /// </summary>
        private readonly string m_CacheName;

        /// <summary>
        /// The m_ Disposed
        /// </summary>
        private bool m_Disposed = false;

        #endregion PrivateDataMember

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DAManager"/> class.
        /// </summary>
        /// <param name="instanceId">The instance identifier.</param>
        /// <exception cref="ArgumentNullException">instanceId</exception>
        internal DAManager(string instanceId)
        {
            // Only null or empty is rejected here; a whitespace-only id passes and becomes the key
            // for cache, broker and storage alike.
            if(string.IsNullOrEmpty(instanceId))
            {
                ////Exception if argument is null.
                throw new ArgumentNullException("instanceId");
            }
            // InstanceId is later handed to StorageFactory.DataSource in Execute and to
            // StorageFactory.Dispose, so it must stay the same for the object's life; the
            // getter-only property guarantees that.
            this.InstanceId = instanceId;
            // The cache name is the instance id itself, so each instance gets its own IRulesetDA
            // cache; it is passed to every operation factory and used by all undo handlers for
            // lookups.
            this.m_CacheName = instanceId;
            // The table holds factories, not operation objects, so GetOperation builds a fresh
            // IOperation on every call and no operation state carries over between Execute calls.
            // Adding a new StyleguideOperation needs an entry here, otherwise Execute returns null
            // for it.
            this.m_Operation = new Dictionary<StyleguideOperation, Func<IPlatformWrapper, string, IOperation>>
                               {
                                   {
                                       StyleguideOperation.CreateRulesetWithDefaultValues,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper parentObject, string cacheName) =>
                                               {
                                                   // Each factory passes both the wrapper given to
                                                   // Execute and the instance's cache name into the
                                                   // operation's constructor.
                                                   return new CreateRulesetWithDefaultValues(
                                                       parentObject,
                                                       cacheName);
                                               })
                                   },
                                   {
                                       StyleguideOperation.CreateRulesetWithImportedValues,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper parentObject, string cacheName) =>
                                               {
                                                   // Same shape as the default-values entry; the two
                                                   // ruleset creations differ only in the operation
                                                   // type built.
                                                   return new CreateRulesetWithImportedValues(
                                                       parentObject,
                                                       cacheName);
                                               })
                                   },
                                   {
                                       StyleguideOperation.UpdateRulesetForName,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper parentObject, string cacheName) =>
                                               {
                                                   // Each update operation gets the wrapper of the
                                                   // ruleset being changed together with the shared
                                                   // cache name.
                                                   return new UpdateRulesetForName(parentObject, cacheName);
                                               })
                                   },
                                   {
                                       StyleguideOperation.UpdateRulesetForPropertyInfo,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper parentObject, string cacheName) =>
                                               {
                                                   // Built the same way as the name update, but as a
                                                   // separate operation type keyed by its own enum
                                                   // value.
                                                   return new UpdateRulesetForPropertyInfo(
                                                       parentObject,
                                                       cacheName);
                                               })
                                   },
                                   {
                                       StyleguideOperation.UpdateRulesetForScope,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper parentObject, string cacheName) =>
                                               {
                                                   // Scope changes made through this operation can
                                                   // later be reversed through the StorageScopeModified
                                                   // subscription below.
                                                   return new UpdateRulesetForScope(
                                                       parentObject,
                                                       cacheName);
                                               })
                                   },
                                   {
                                       StyleguideOperation.UpdateRulesetWithImportedvalues,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper parentObject, string cacheName) =>
                                               {
                                                   // Like the other entries, this factory creates a new
                                                   // object for every call, so nothing from an earlier
                                                   // import is reused.
                                                   return new UpdateRulesetWithImportedValues(
                                                       parentObject,
                                                       cacheName);
                                               })
                                   },
                                   {
                                       StyleguideOperation.DeleteRuleset,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper parentObject, string cacheName) =>
                                               {
                                                   // Deleting a ruleset here can later be undone, which
                                                   // reaches OnUndoOfDeleteRuleset through the
                                                   // StorageObjectDeleted subscription.
                                                   return new DeleteRuleset(parentObject, cacheName);
                                               })
                                   },
                                   {
                                       StyleguideOperation.RulesetUniqueName,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper parentObject, string cacheName) =>
                                               {
                                                   // This factory ignores the wrapper and passes only
                                                   // the cache name, so a null platformWrapper given to
                                                   // Execute does not reach this operation.
                                                   return new RulesetUniqueName(cacheName);
                                               })
                                   },
                                   {
                                       StyleguideOperation.RuleUniqueName,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper parentObject, string cacheName) =>
                                               {
                                                   // Like the ruleset name check, only the cache name
                                                   // is handed over; the wrapper argument is unused.
                                                   return new RuleUniqueName(cacheName);
                                               })
                                   },
                                   {
                                       StyleguideOperation.LoadRuleset,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper parentObject, string cacheName) =>
                                               {
                                                   // The factory receives the parent wrapper and cache
                                                   // name like the create and update entries.
                                                   return new LoadRulesets(parentObject, cacheName);
                                               })
                                   },
                                   {
                                       StyleguideOperation.CreateRule,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper rulesetObject, string cacheName) =>
                                               {
                                                   // For rule operations the lambda parameter is named
                                                   // rulesetObject, but the value is still whatever
                                                   // wrapper the caller passed to Execute.
                                                   return new CreateRule(rulesetObject, cacheName);
                                               })
                                   },
                                   {
                                       StyleguideOperation.UpdateRule,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper rulesetObject, string cacheName) =>
                                               {
                                                   // Same factory shape as CreateRule, differing only
                                                   // in the operation type built.
                                                   return new UpdateRule(rulesetObject, cacheName);
                                               })
                                   },
                                   {
                                       StyleguideOperation.PasteRule,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper parentObject, string cacheName) =>
                                               {
                                                   // Unlike the neighbouring rule entries, this one
                                                   // names its parameter parentObject; the value passed
                                                   // is the same Execute argument.
                                                   return new PasteRule(parentObject, cacheName);
                                               })
                                   },
                                   {
                                       StyleguideOperation.DeleteRule,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper rulesetObject, string cacheName) =>
                                               {
                                                   // As with the other rule entries, the wrapper given
                                                   // to Execute is passed through unchanged.
                                                   return new DeleteRule(rulesetObject, cacheName);
                                               })
                                   },
                                   {
                                       StyleguideOperation.RefreshScope,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper parentObject, string cacheName) =>
                                               {
                                                   // The scope refresh uses the same pair of inputs as
                                                   // the scope update operation.
                                                   return new RefreshScope(parentObject, cacheName);
                                               })
                                   },
                                   {
                                       StyleguideOperation.PasteRuleset,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper parentObject, string cacheName) =>
                                               {
                                                   // Pasting a ruleset is its own operation, kept apart
                                                   // from updating a ruleset from a copied object
                                                   // below.
                                                   return new PasteRuleset(parentObject, cacheName);
                                               })
                                   },
                                   {
                                       StyleguideOperation.UpdateRulesetFromCopiedObject,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper parentObject, string cacheName) =>
                                               {
                                                   // Paired with PasteRuleset above; which of the two
                                                   // runs depends only on the enum value given to
                                                   // Execute.
                                                   return new UpdateRulesetFromCopiedObject(parentObject, cacheName);
                                               })
                                   },
                                   {
                                       StyleguideOperation.FindRulesetDalObject,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper parentObject, string cacheName) =>
                                               {
                                                   // The enum value is FindRulesetDalObject while the
                                                   // built type is FindRuleset; the key and the type
                                                   // name need not match.
                                                   return new FindRuleset(parentObject, cacheName);
                                               })
                                   },
                                   {
                                       StyleguideOperation.CreateAdditionalProperty,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper parentObject, string cacheName) =>
                                               {
                                                   // Additional-property operations follow the same
                                                   // factory pattern as the ruleset entries.
                                                   return new CreateAdditionalProperty(
                                                       parentObject,
                                                       cacheName);
                                               }
                                       )
                                   },
                                   {
                                       StyleguideOperation.UpdateAdditionalProperty,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper parentObject, string cacheName) =>
                                               {
                                                   // Works on the same wrapper-plus-cache-name inputs
                                                   // as CreateAdditionalProperty.
                                                   return new UpdateAdditionalProperty(
                                                       parentObject,
                                                       cacheName);
                                               }
                                       )
                                   },
                                   {
                                       StyleguideOperation.PasteAdditionalProperty,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper parentObject, string cacheName) =>
                                               {
                                                   // The paste variant for additional properties,
                                                   // parallel to PasteRule and PasteRuleset.
                                                   return new PasteAdditionalProperty(
                                                       parentObject,
                                                       cacheName);
                                               }
                                       )
                                   },
                                   {
                                       StyleguideOperation.DeleteAdditionalProperty,
                                       new Func<IPlatformWrapper, string, IOperation>(
                                           (IPlatformWrapper rulesetObject, string cacheName) =>
                                               {
                                                   // Last table entry; any StyleguideOperation value
                                                   // not listed above makes GetOperation return null.
                                                   return new DeleteAdditionalProperty(
                                                       rulesetObject,
                                                       cacheName);
                                               })
                                   }
                               };
            // The broker is fetched by the same instance id, so only notifications of this
            // instance reach the handlers registered below.
            this.m_NotificationProvider = Broker.GetActiveInstance(instanceId);
            // Each of the four subscriptions ties one storage notification type to one undo
            // handler; the same type and handler pairs must be given to Unsubscribe in Dispose.
            this.m_NotificationProvider.Subscribe(
                new NotificationHandler(this.OnUndoOfDeleteRuleset),
                NotificationType.StorageObjectDeleted);
            // A storage-level create notification is handled as the undo of a ruleset creation and
            // ends in ObjectDeleted.
            this.m_NotificationProvider.Subscribe(
                new NotificationHandler(this.OnUndoOfCreateRuleset),
                NotificationType.StorageObjectCreated);
            // Update notifications carry a dictionary of changed ruleset attributes that is
            // applied to the cached RulesetDA.
            this.m_NotificationProvider.Subscribe(
                new NotificationHandler(this.OnUndoOfUpdateRulesetAttribute),
                NotificationType.StorageObjectUpdated);
            // Scope notifications carry a list of scope storage data that replaces the cached
            // ruleset's scopes.
            this.m_NotificationProvider.Subscribe(
                new NotificationHandler(this.OnUndoUpdateRulesetScope),
                NotificationType.StorageScopeModified);
        }

        #endregion Constructor

        #region Public Member

        /// <summary>
        /// Gets the instance identifier.
        /// </summary>
        /// <value>The instance identifier.</value>
        public string InstanceId { get; }

        /// <summary>
        /// Gets the specified operation.
        /// </summary>
        /// <param name="parentInformation">The platform wrapper object.</param>
        /// <param name="operation">The operation.</param>
        /// <returns>Returns the specified operation used to manipulate data</returns>
        private IOperation GetOperation(IPlatformWrapper parentInformation, StyleguideOperation operation)
        {
            // ContainsKey is checked first because the indexer would throw KeyNotFoundException
            // for a missing key; after Dispose the table is empty, so every lookup ends here.
            if(!this.m_Operation.ContainsKey(operation))
            {
                // A null result makes Execute return null through its null-conditional call,
                // without touching storage.
                return null;
            }
            // The factory runs on each call, so two Execute calls with the same operation get two
            // separate IOperation instances.
            return this.m_Operation[operation].Invoke(parentInformation, this.m_CacheName);
        }

        /// <summary>
        /// Executes the operation.
        /// </summary>
        /// <param name="platformWrapper">The platform wrapper.</param>
        /// <param name="operation">The operation.</param>
        /// <param name="informationList">The information list.</param>
        /// <returns>Returns executed result.  </returns>
        /// <exception cref="ArgumentNullException">informationList</exception>
        public object Execute(IPlatformWrapper platformWrapper, Enum operation, List<TestsuiteInformation> informationList)
        {
            // Only the list is checked; platformWrapper may be null and is passed on as it is to
            // the factory.
            if(informationList == null)
            {
                // An empty list passes this check; only null is rejected.
                throw new ArgumentNullException("informationList");
            }
            // The cast from Enum unboxes, so an enum of another type throws InvalidCastException
            // and a null operation throws NullReferenceException. When GetOperation returns null,
            // the null-conditional skips the whole call, so StorageFactory.DataSource is not
            // evaluated at all.
            return this.GetOperation(platformWrapper, (StyleguideOperation)operation)?.
                Execute(StorageFactory.DataSource(this.InstanceId), informationList);
        }

        /// <summary>
        /// The object created
        /// </summary>
        public event DataAccessObjectCreated ObjectCreated;

        /// <summary>
        /// The object deleted
        /// </summary>
        public event DataAccessObjectDeleted ObjectDeleted;

        /// <summary>
        /// Called when the deletion of a ruleset is undone; raises <see cref="ObjectCreated"/>.
        /// </summary>
        /// <param name="parentObject">The parent object.</param>
        /// <param name="rulesetDataObject">The restored ruleset data object.</param>
        protected virtual void OnObjectDeleted(IPlatformWrapper parentObject, IRulesetDA rulesetDataObject)
        {
            // Undoing a deletion brings the ruleset back, so this raises ObjectCreated, not
            // ObjectDeleted. The args carry the parent and the restored ruleset. They are tagged
            // EventContext.UndoAction, the same context the undo handlers use for ruleset updates.
            DataAccessObjectEventArgs eventArguments = new DataAccessObjectEventArgs(
                parentObject,
                rulesetDataObject,
                EventContext.UndoAction);
            // The restored ruleset is already in the cache when this fires, so handlers can look
            // it up by id.
            ObjectCreated?.Invoke(this, eventArguments);
        }

        /// <summary>
        /// Called when the creation of a ruleset is undone; raises <see cref="ObjectDeleted"/>.
        /// </summary>
        /// <param name="objectId">The object identifier.</param>
        /// <exception cref="ArgumentNullException">objectId</exception>
        protected virtual void OnObjectCreated(string objectId)
        {
            // Both callers inside this class have already rejected null or empty ids, so this
            // check guards only calls from derived classes.
            if(string.IsNullOrEmpty(objectId))
            {
                //// Exception if argument is null.
                throw new ArgumentNullException("objectId");
            }
            // No parent is known for an undone creation, so the args carry null as parent and only
            // the id of the removed object, not a data object.
            DataAccessObjectEventArgs eventArguments = new DataAccessObjectEventArgs(null, objectId, EventContext.UndoAction);
            // Raised after the ruleset has left the cache, so handlers cannot find it there any
            // more.
            ObjectDeleted?.Invoke(this, eventArguments);
        }

        /// <summary>
        /// Called when undo operation of deleting Ruleset performed.
        /// </summary>
        /// <param name="operation">The <see cref="NotificationType"/> operation.</param>
        /// <param name="args">The <see cref="NotificationArgs"/> instance containing the event data.</param>
        private void OnUndoOfDeleteRuleset(NotificationType operation, NotificationArgs args)
        {
            // The broker could deliver null args; a null here would otherwise surface as
            // NullReferenceException on the next line.
            if(args == null)
            {
                // Thrown inside the notification callback, so it goes back through whatever broker
                // code called the handler.
                throw new ArgumentNullException("args");
            }
            // The parent is required because it is forwarded in the ObjectCreated args to tell
            // listeners where the ruleset belongs.
            if(args.ParentObject == null)
            {
                // Checked before the information is converted, so nothing is added to the cache
                // when the parent is missing.
                throw new ArgumentException("ParentObject is NULL");
            }
            // The type pattern also fails on null, so a missing Information is reported by the
            // same exception as a wrongly typed one.
            if(!(args.Information is IStorageData data))
            {
                // No cache change has happened yet when this throws.
                throw new ArgumentException("Information is invalid");
            }
            // The single storage record is wrapped in a list because the converter works on lists;
            // the cache name is passed so the new objects belong to this instance's cache.
            List<IRulesetDA> rulesetList = ConvertUtility.StorageDataToDaObjects(new List<IStorageData>() { data }, this.m_CacheName);
            // The restored ruleset is put back into the cache for the client session before the
            // event is raised, so later lookups by id, such as the undo update handlers, find it.
            CacheProvider.Instance.GetCache<IRulesetDA>(this.m_CacheName).AddRange(
                ConvertUtility.DaObjectsToCacheCollection(rulesetList),
                Testsuite.Common.Services.Caching.CacheLifetime.ClientSession);
            // Only the first converted entry is reported; this relies on the converter returning
            // at least one ruleset for the one record passed in.
            this.OnObjectDeleted(args.ParentObject, rulesetList[0]);
        }

        /// <summary>
        /// Called when undo operation of creating Ruleset performed.
        /// </summary>
        /// <param name="operation">The <see cref="NotificationType"/> operation.</param>
        /// <param name="args">The <see cref="NotificationArgs"/> instance containing the event data.</param>
        private void OnUndoOfCreateRuleset(NotificationType operation, NotificationArgs args)
        {
            // Null args would otherwise fail at the member access on the next line.
            if(args == null)
            {
                // Thrown inside the broker's callback like the other handler checks.
                throw new ArgumentNullException("args");
            }
            // The as cast gives null when Information is not a string, so a wrong type and a
            // missing id both end in the exception below.
            string objectId = args.Information as string;
            // An empty id is rejected as well, since it can name no cached ruleset.
            if(string.IsNullOrEmpty(objectId))
            {
                // The cache stays untouched when this throws.
                throw new ArgumentException("objectId is invalid");
            }
            // The ruleset is removed from the cache first, so listeners notified on the next line
            // already see it gone.
            CacheProvider.Instance.GetCache<IRulesetDA>(this.m_CacheName).Remove(objectId);
            // Raises ObjectDeleted, because undoing a creation removes the ruleset.
            this.OnObjectCreated(objectId);
        }

        /// <summary>
        /// Called when undo operation of update Ruleset Attribute performed.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="args">The <see cref="NotificationArgs" /> instance containing the event data.</param>
        private void OnUndoOfUpdateRulesetAttribute(NotificationType operation, NotificationArgs args)
        {
            // Null args would otherwise fail in the type pattern's member access below.
            if(args == null)
            {
                // Same guard as the other undo handlers.
                throw new ArgumentNullException("args");
            }
            // The pattern needs exactly Dictionary<string, object>; another dictionary type or
            // null ends here.
            if(!(args.Information is Dictionary<string, object> attributesToUpdate))
            {
                // Nothing has been changed yet at this point.
                throw new ArgumentException("Information has invalid data");
            }
            // The key is case-sensitive unless the dictionary was built with another comparer, so
            // an entry named "Id" does not satisfy it.
            if(!attributesToUpdate.ContainsKey("ID"))
            {
                // Without an id there is no way to find the cached ruleset to update.
                throw new InvalidOperationException("Invalid ID associated");
            }
            // The value is turned into text with ToString; a null value under ID would throw
            // NullReferenceException here.
            string objectId = attributesToUpdate["ID"].ToString();
            // The cast to the concrete RulesetDA is needed for the update methods used below;
            // another IRulesetDA implementation in the cache throws InvalidCastException.
            RulesetDA ruleset = (RulesetDA)CacheProvider.Instance.
                GetCache<IRulesetDA>(this.m_CacheName)[objectId];

            ////remove "ID" from attributes
            attributesToUpdate.Remove("ID");

            // Removal of ID above acts on the dictionary carried by args, not on a copy, so ID
            // never reaches this step. Name and Rules are still present here, since Name is
            // removed only afterwards.
            if(attributesToUpdate.ContainsKey("MetaInfo"))
            {
                // Each value becomes its ToString text, or null for a null value. Example:
                // {MetaInfo: m, Name: N} gives {MetaInfo: "m", Name: "N"}, and the whole map goes
                // to UpdateAttribute, not only MetaInfo.
                Dictionary<string, string> dictionary =
                    attributesToUpdate.ToDictionary(x => x.Key, x => x.Value?.ToString());
                // The UndoAction context lets listeners of the ruleset tell this change apart from
                // a user edit.
                ruleset.UpdateAttribute(dictionary, EventContext.UndoAction);
            }
            // Checked independently of MetaInfo, so a dictionary may drive both the attribute
            // update and the rename.
            if(attributesToUpdate.ContainsKey("Name"))
            {
                // The value is converted with ToString; a null value under Name would throw
                // NullReferenceException.
                ruleset.UpdateName(attributesToUpdate["Name"].ToString(), EventContext.UndoAction);
                // Removal happens after the rename, so a later step on the same dictionary no
                // longer sees Name.
                attributesToUpdate.Remove("Name");
            }
            // Rules is the only entry here that is not converted to text; it must hold the
            // ruleset's rule XML.
            if(attributesToUpdate.ContainsKey("Rules"))
            {
                // The direct cast requires an XElement; any other type under Rules throws
                // InvalidCastException.
                List<IRuleDA> rulesOnUndo = ConvertUtility.CreateRuleDaFromRulesetElement((XElement)attributesToUpdate["Rules"]);
                // The rebuilt rule objects are handed to the cached ruleset, which applies them
                // for undo and redo.
                ruleset.ProcessRulesOnUndoRedo(rulesOnUndo);
            }
        }

        /// <summary>
        /// Called when undo operation of Update Ruleset Scope performed.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="args">The <see cref="NotificationArgs" /> instance containing the event data.</param>
        private void OnUndoUpdateRulesetScope(NotificationType operation, NotificationArgs args)
        {
            // Null args would otherwise fail in the type pattern below.
            if(args == null)
            {
                // Same guard as the other undo handlers.
                throw new ArgumentNullException("args");
            }
            // The pattern demands a List<IBaseScopeStorageData>, and the count check makes sure
            // index 0 exists before it is read.
            if(!(args.Information is List<IBaseScopeStorageData> scopeDataList) || scopeDataList.Count < 1)
            {
                // An empty list is rejected together with a wrongly typed one.
                throw new ArgumentException("Information has invalid data");
            }
            // The parent id is read from the first entry only and then used for the whole list, so
            // all entries are taken to share one ruleset.
            string rulesetObjectId = scopeDataList[0].ParentId;
            // Without a parent id no cached ruleset can be looked up.
            if(string.IsNullOrEmpty(rulesetObjectId))
            {
                // Thrown before any cache access, so no ruleset is changed.
                throw new InvalidOperationException("Invalid ID associated");
            }
            // The cast to RulesetDA is required for UpdateScope; another IRulesetDA implementation
            // throws InvalidCastException.
            RulesetDA ruleset = (RulesetDA)CacheProvider.Instance.
                GetCache<IRulesetDA>(this.m_CacheName)[rulesetObjectId];

            // Every converted scope is given the first entry's ruleset id as its parent.
            List<IScopeDA> scopes = ConvertUtility.ConvertStorageDataToScopeDa(scopeDataList, rulesetObjectId);
            // The UndoAction context marks the scope change as coming from undo, as the other
            // handlers do.
            ruleset.UpdateScope(scopes, EventContext.UndoAction);
        }
        #endregion Public Member

        #region IDisposable

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // The bool overload does the work; the disposing flag is not used inside it.
            this.Dispose(true);
            // Tells the garbage collector not to run a finalizer for this object, as the standard
            // dispose pattern does.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged
        /// resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose call returns here, so storage is not released twice.
            if(this.m_Disposed)
            {
                // Returns without touching the broker or storage again.
                return;
            }
            // With the table empty, every later GetOperation returns null, so Execute returns null
            // instead of running an operation.
            this.m_Operation.Clear();
            // Releases the data source kept under this instance id, the same one Execute passed to
            // operations.
            StorageFactory.Dispose(this.InstanceId);
            // Each handler is passed as a new delegate bound to this instance and the same method
            // used in the constructor; .NET delegates built this way compare equal, so they match
            // the ones subscribed.
            this.m_NotificationProvider.Unsubscribe(
                NotificationType.StorageObjectDeleted,
                new NotificationHandler(this.OnUndoOfDeleteRuleset));
            // Type and handler pair mirror the StorageObjectCreated subscription made in the
            // constructor.
            this.m_NotificationProvider.Unsubscribe(
                NotificationType.StorageObjectCreated,
                new NotificationHandler(this.OnUndoOfCreateRuleset));
            // Mirrors the StorageObjectUpdated subscription, after which no further attribute undo
            // reaches this instance.
            this.m_NotificationProvider.Unsubscribe(
                NotificationType.StorageObjectUpdated,
                new NotificationHandler(this.OnUndoOfUpdateRulesetAttribute));
            // Last of the four unsubscriptions, mirroring the scope subscription.
            this.m_NotificationProvider.Unsubscribe(
                NotificationType.StorageScopeModified,
                new NotificationHandler(this.OnUndoUpdateRulesetScope));
            // Set only after all steps succeed; if one of them throws, the flag stays false and a
            // later Dispose runs the steps again.
            this.m_Disposed = true;
        }
        #endregion IDisposable
    }
}
