/*
 * Describes one package read from a Package element: its qualified name, version, the types
 * declared in its Namespace elements, and the packages it requires. Load registers the package
 * with MetaInfo before reading its children, then creates a TypeInfo or HostTypeInfo for each type
 * element and passes the reader on to that object's Load. Resolving the RequiredPackage entries is
 * deferred to a binder, so that packages defined in later files can still be found.
 * IsPackageReferenced and GetReferencedPackages rely on that binder having run.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.MicroFrame.Util;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// Metadata information about a definition module.
    /// </summary>
    internal sealed class PackageInfo : IMicroPackageInfo
    {
        private MetaInfo m_Meta;
        private string m_FullName;
        private Version m_Version;
        /// <summary>
        /// Stays null until the binder from Load runs; its entries follow the enumeration order of
        /// the required-package dictionary.
        /// </summary>
        private PackageInfo[] m_ReferencedPackages;
        private PEArray<TypeInfo> m_ObjectTypes;


        /// <summary>
        /// Every field except the metamodel stays unset until Load.
        /// </summary>
        public PackageInfo(MetaInfo meta)
        {
            m_Meta = meta;
        }


        public override string ToString()
        {
            return string.Format("MicroPackageInfo({0})", FullName);
        }


        // Helpers

        public MetaInfo Meta
        {
            get { return m_Meta; }
        }


        /// <summary>
        /// Name of definition module.
        /// </summary>
        public string FullName
        {
            get { return m_FullName; }
        }


        /// <summary>
        /// Loads this instance from XML.
        /// </summary>
        public void Load(MetaInfo.LoadContext context)
        {
            // <Package>
            SimpleXmlReader reader = context.Reader;

            // Name and version come from the Package element's attributes before the reader enters
            // it. Registering right afterwards means a repeated package name fails before any of
            // its types are read.
            m_FullName = context.ParseQualifiedName(reader.GetRequiredAttribute("name"), "name");
            m_Version = LoadVersion(context);

            // Register package in metamodel
            m_Meta.AddPackage(this, context);

            m_ObjectTypes = new PEArray<TypeInfo>();
            // Maps each required package name to the exact version it must have.
            Dictionary<string, Version> reqPackages = new Dictionary<string, Version>();

            reader.EnterElement();      // <Package>
            while (reader.ReadNextElement())
            {
                // <RequiredPackage>
                string name = reader.Name;
                if (name == "RequiredPackage")
                {
                    string packageName = context.ParseQualifiedName(reader.GetRequiredAttribute("package"), "package");
                    Version packageVersion = LoadVersion(context);
                    // A second reference to the same package is rejected with a plain XmlException
                    // that carries no reader position.
                    if (reqPackages.ContainsKey(packageName))
                        throw new XmlException(string.Format("Package '{0}' contains multiple references to package '{1}'", m_FullName, packageName));
                    reqPackages.Add(packageName, packageVersion);
                }
                // <Namespace>
                else if (name == "Namespace")
                {
                    string namespc = context.ParseQualifiedName(reader.GetRequiredAttribute("name"), "name");

                    reader.EnterElement();      // <Namespace>
                    while (reader.ReadNextElement())
                    {
                        name = reader.Name;
                        if (name == "MicroType")
                        {
                            // Each type receives the namespace of its enclosing Namespace element.
                            // HostType and CoreType both produce HostTypeInfo and differ only in
                            // the fourth constructor argument.
                            TypeInfo ot = new TypeInfo(m_Meta, this, namespc);
                            ot.Load(context);
                            m_ObjectTypes.Add(ot);
                        }
                        else if (name == "HostType")
                        {
                            HostTypeInfo ht = new HostTypeInfo(m_Meta, this, namespc, true, null);
                            ht.Load(context);
                            m_ObjectTypes.Add(ht);
                        }
                        else if (name == "CoreType")
                        {
                            HostTypeInfo ct = new HostTypeInfo(m_Meta, this, namespc, false, null);
                            ct.Load(context);
                            m_ObjectTypes.Add(ct);
                        }
                        else
                            throw reader.NewUnexpectedElementException();
                    }
                    reader.LeaveElement();  // </Namespace>
                }
                else
                    throw reader.NewUnexpectedElementException();
            }
            reader.LeaveElement();  // </Package>

            // Resolve package references at end of loading process
            context.Bind(() =>
            {
                // The installed version must equal the required one exactly under Version
                // equality. A requirement of "1.0" is not met by an installed "1.0.0", because
                // their Build components differ (-1 against 0).
                m_ReferencedPackages = new PackageInfo[reqPackages.Count];
                int n = 0;
                foreach (var reqPackage in reqPackages)
                {
                    PackageInfo p = m_Meta.GetPackage(reqPackage.Key);
                    if (p == null)
                        throw new XmlException(string.Format("Package '{0}' is not installed but required by package '{1}'", reqPackage.Key, m_FullName));
                    if (p.m_Version != reqPackage.Value)
                        throw new XmlException(string.Format("Package '{0}' is installed in version '{1}', but version '{2}' is required by package '{3}'", p.m_FullName, p.m_Version, reqPackage.Value, m_FullName));

                    m_ReferencedPackages[n++] = p;
                }
            });
        }


        /// <summary>
        /// Returns a value indicating whether the specified package is referenced by this package.
        /// </summary>
        public bool IsPackageReferenced(PackageInfo package)
        {
            // Returns false before the binder has run, and for any package that is not listed as
            // required.
            return m_ReferencedPackages != null && Array.IndexOf(m_ReferencedPackages, package) >= 0;
        }


        #region IMicroPackageInfo

        string IMicroPackageInfo.FullName
        {
            get { return m_FullName; }
        }


        Version IMicroPackageInfo.Version
        {
            get { return m_Version; }
        }


        ICollection<IMicroPackageInfo> IMicroPackageInfo.GetReferencedPackages()
        {
            return new InterfaceCollection<IMicroPackageInfo, PackageInfo>(m_ReferencedPackages);
        }


        ICollection<IMicroTypeInfo> IMicroPackageInfo.GetObjectTypes()
        {
            return new InterfaceCollection<IMicroTypeInfo, TypeInfo>(m_ObjectTypes);
        }

        #endregion


        /// <summary>
        /// Version.TryParse needs two to four numeric components, so "1.2" passes while "1" or
        /// "1.x" throws with the text quoted.
        /// </summary>
        private Version LoadVersion(MetaInfo.LoadContext context)
        {
            SimpleXmlReader reader = context.Reader;
            string text = reader.GetRequiredAttribute("version");
            Version version;
            if (!Version.TryParse(text, out version))
                throw reader.NewException(string.Format("Invalid version '{0}'", text));

            return version;
        }
    }
}
