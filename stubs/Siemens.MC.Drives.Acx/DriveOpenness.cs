// Stand-in for the drive host's part of the scripting API (Siemens.MC.Drives.Acx, outside host): the API objects of a drive
// as the platform's scripting layer browses them. A device item's drive-object service (DriveObjectContainer) and its drive
// objects (DriveObject) are browsables whose "Parent" relation leads back to the device item and that give their core object
// as a service. Any other relation of an API object is served by the browsing extensions registered for its type
// (IGenericBrowserBrowsingExtension.GetChildren), as 046's RoleProviderDlc serves the drive object's DCC chart container.
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;

namespace Siemens.MC.Drives.Acx.Openness
{
    /// <summary>An API object of the drive host: its type, name, core object and parent.</summary>
    public class DriveApiObject : IBrowsable, IBrowsableTypeInfo, IServiceProvider
    {
        public const string s_DriveObjectContainerType = "Siemens.MC.Drives.Acx.Openness.DriveObjectContainer";
        public const string s_DriveObjectType = "Siemens.MC.Drives.Acx.Openness.DriveObject";

        private readonly ICoreObject m_CoreObject;
        private readonly IBrowsable m_Parent;

        private DriveApiObject(string typeName, string name, ICoreObject coreObject, IBrowsable parent)
        {
            TypeName = typeName;
            Name = name;
            m_CoreObject = coreObject;
            m_Parent = parent;
        }

        /// <summary>The device item's service that holds its drive objects (the device item being the drive object's rack).</summary>
        public static DriveApiObject DriveObjectContainer(ICoreObject deviceItem)
            => new DriveApiObject(s_DriveObjectContainerType, "DriveObjectContainer", deviceItem, (IBrowsable)deviceItem);

        public string TypeName { get; }

        public string Name { get; }

        /// <summary>A drive object service's drive objects: the drive object of its device item.</summary>
        public IEnumerable<DriveApiObject> DriveObjects
            => TypeName != s_DriveObjectContainerType ? Enumerable.Empty<DriveApiObject>()
                : new[] { DccDeviceNavigation.GetDriveObject(m_CoreObject) }.Where(d => d != null)
                    .Select(d => new DriveApiObject(s_DriveObjectType, ((ICoreAttributes)d.GetAttributeSet(typeof(ICoreAttributes))).Name, d, this));

        public bool IsLink => false;
        public bool IsDeleted => m_CoreObject.IsDeleted;
        public bool SupportsMultiRelationQuery => false;
        public IBrowsableTypeInfo GetBrowsableType() => this;

        public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter = null, IBrowsingSorter sorter = null, string[] preloadAttributes = null, BrowsableCollectionBehavior collectionBehavior = BrowsableCollectionBehavior.Default)
        {
            string relation = relationNames?.FirstOrDefault();
            if (relation == "Parent" || relation == "DriveObjects")
            {
                return new BrowsableCollection(relation == "Parent" ? new[] { m_Parent } : DriveObjects.Cast<IBrowsable>().ToArray(), sorter, filter, collectionBehavior);
            }
            var related = new BrowsableCollection(new IBrowsable[0], sorter, filter, collectionBehavior);
            IWorkingContext workingContext = ((CoreObject)m_CoreObject).WorkingContext;
            foreach (string extension in CoreObject.BrowsingExtensions.Where(e => e.Key == TypeName).Select(e => e.Value).ToList())
            {
                var children = ((IGenericBrowserBrowsingExtension)workingContext.DlcManager.Load(extension)).GetChildren(this, relationNames ?? new string[0], filter, sorter, collectionBehavior);
                foreach (IBrowsable child in children.Cast<IBrowsable>().ToList())
                {
                    related.Add(child);
                }
            }
            return related;
        }

        public object GetService(Type serviceType) => serviceType == typeof(ICoreObject) ? m_CoreObject : serviceType.IsInstanceOfType(this) ? this : null;

        IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes() => new IBrowsableTypeInfo[0];
        ImageResource IBrowsableTypeInfo.GetIcon() => null;
        MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName) => new MultiLanguageString(attributeName);
        MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural) => new MultiLanguageString(TypeName);
        string IBrowsableTypeInfo.GetNameOfNameAttribute() => "Name";
    }
}
