/*
 * Looks up an already existing domain object under the parent that matches the master, instead of
 * building a new one. CreateObjectInternal returns an AT_NULL pointer with false when nothing
 * matches; otherwise it returns a smart pointer to the match under the given adapter. With
 * folderIndex 0 the search goes through FindChild, which tries the adapter's visible child
 * relations and then, via FindChildOfInvisible, descends through invisible relations. Any other
 * folderIndex searches only the relations of that folder entry. Both paths use the overridable
 * Compare and stop at the first match.
 */
using System;
using System.Windows.Forms;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using ResultCode = Siemens.AutomationInterface.Logic.Interfaces.ResultCode;

namespace Siemens.Automation.AutomationInterface
{
	public class CreatedDomainObjectHandler : DomainObjectCreator
	{
		protected override bool CreateObjectInternal(AutomationDomainObject parent, IAutomationEnvironment environment, AdapterType adapter, IAutomationObject master, AutomationObjectBase targetPredecessor, string specializedTypeName, ProjectManager projectManager, ProjectManager.ProjectHandle project, int folderIndex, out AutomationObjectSmartPointer createdObject)
		{
			IDomainObject cfcChild = null;
			createdObject = new AutomationObjectSmartPointer();
			createdObject.AddressType = AutomationObjectAddressType.AT_NULL;


			if (folderIndex == 0)
			{
				#region predecessor handling old
				cfcChild = FindChild(parent.DomainObject, parent.AdapterType, environment, master, specializedTypeName, projectManager.ContextObjects);
				#endregion
			}
			else
			{
				#region predecessor handling new
				cfcChild = FindChildOfFolder( parent.DomainObject, parent.AdapterType, environment, master, specializedTypeName, folderIndex, projectManager.ContextObjects);
				#endregion
			}


			if (cfcChild == null)
				return false;

			createdObject = projectManager.ContextObjects.CreateSmartPointer( cfcChild, adapter.Name, adapter.SpecializedType, parent.Handle, project );
			return true;
		}


		/// <summary>
		/// Searches relation by relation and object by object. An object is taken only if its type
		/// id is listed among that relation's included types and Compare accepts it with the
		/// included type's adapter; a null collection is skipped.
		/// </summary>
		private IDomainObject FindChild(IDomainObject parent, AdapterType adapter, IAutomationEnvironment environment, IAutomationObject master, string specializedTypeName, ContextObjects contextObjects)
		{
			Int32 typeId;
			IDomainObject cfcChild = null;

			// visible relations
			foreach (AdapterInformation.ChildRelation childRelation in adapter.ChildRelations)
			{
				using (IDomainObjectCollection col = parent.GetLinkedObjects(childRelation.RelationId))
				{
					if (col != null)
					{
						foreach (IDomainObject o in col)
						{
							typeId = o.GetObjectType().Id;
							foreach (AdapterInformation.IncludedType includedType in childRelation.IncludedTypes)
							{
								if (includedType.TypeId == typeId)
								{
									if (Compare(o, environment, master, specializedTypeName, contextObjects.GetAdapter(includedType.AdapterName, includedType.SpecializedType, true)))
									{
										cfcChild = o;
										// This break only leaves the included-type loop. The two
										// checks below carry the hit out of the object loop and
										// the relation loop.
										break;
									}
								}
							}
							if (cfcChild != null)
								break;
						}
					}
				}
				if (cfcChild != null)
					break;
			}

			// Visible relations always win over invisible ones, because the invisible search runs
			// only when no visible child matched.
			if (cfcChild == null)
				cfcChild = FindChildOfInvisible(parent, adapter, environment, master, specializedTypeName, contextObjects);

			return cfcChild;
		}


		private IDomainObject FindChildOfInvisible(IDomainObject parent, AdapterType adapter, IAutomationEnvironment environment, IAutomationObject master, string specializedTypeName, ContextObjects contextObjects)
		{
			Int32 typeId;
			IDomainObject cfcChild = null;

			// invisible relations
			foreach (AdapterInformation.ChildRelation childRelation in adapter.InvisibleChildRelation)
			{
				using (IDomainObjectCollection col = parent.GetLinkedObjects(childRelation.RelationId))
				{
					if (col != null)
					{
						foreach (IDomainObject o in col)
						{
							typeId = o.GetObjectType().Id;
							foreach (AdapterInformation.IncludedType includedType in childRelation.IncludedTypes)
							{
								if (includedType.TypeId == typeId)
								{
									// The invisible child becomes the new parent and its own
									// adapter supplies the relations. FindChild then repeats the
									// whole visible-then-invisible search one level down, so the
									// search goes as deep as adapters keep declaring invisible
									// relations.
									cfcChild = FindChild(o, contextObjects.GetAdapter(includedType.AdapterName, includedType.SpecializedType, true), environment, master, specializedTypeName, contextObjects);
									if (cfcChild != null)
										break;
								}
							}
							// break means: do take the first that fulfills the search condition
							if (cfcChild != null)
								break;
						}
					}
				}
				// break means: do take the first that fulfills the search condition
				if (cfcChild != null)
					break;
			}

			return cfcChild;
		}

		private IDomainObject FindChildOfFolder(IDomainObject parent, AdapterType adapter, IAutomationEnvironment environment, IAutomationObject master, string specializedTypeName, int folderIndex, ContextObjects contextObjects)
		{
			Int32 typeId;
			// folderIndex selects an entry of the adapter's FolderChildRelations. Unlike
			// FindChild, there is no fallback to invisible relations, and the match is returned
			// straight from inside the loops.
			AdapterInformation.FolderChild folderChild = adapter.FolderChildRelations[folderIndex];

			foreach (AdapterInformation.FolderRelation childRelation in folderChild.Relations)
			{
				using (IDomainObjectCollection col = parent.GetLinkedObjects(childRelation.RelationId))
				{
					// A null collection skips to the next relation, as in FindChild.
					if (col == null)
						continue;

					foreach (IDomainObject o in col)
					{
						typeId = o.GetObjectType().Id;
						foreach (AdapterInformation.IncludedType includedType in childRelation.IncludedTypes)
						{
							if (includedType.TypeId == typeId)
							{
								if (Compare(o, environment, master, specializedTypeName, contextObjects.GetAdapter(includedType.AdapterName, includedType.SpecializedType, true)))
								{
									return o;
								}
							}
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Named objects match on name, and unnamed ones match on type. Example: an object named
		/// Motor1 matches only a master whose object name is Motor1. An object with an empty name
		/// matches when the master's type name equals adapter.Name and adapter.TypeName equals the
		/// object type's FullName. A failing name or type query counts as no match.
		/// </summary>
		protected virtual bool Compare(IDomainObject obj,
										IAutomationEnvironment environment,
										IAutomationObject master,
										string specializedTypeName,
										AdapterType adapter)
		{
			String name;

			if (obj.Name.Length > 0)
			{
				if (master.GetObjectName(environment, out name) != ResultCode.SUCCEED)
					return false;

				return obj.Name == name;
			}
			else
			{
				if (master.GetTypeName(environment, false, out name) != ResultCode.SUCCEED)
					return false;

				// requirements: same type, same dedicated type
				return adapter.Name == name && adapter.TypeName == obj.GetObjectType().FullName;
			}
		}

	}
}
