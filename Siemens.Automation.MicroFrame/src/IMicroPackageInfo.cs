/*
 * Describes a package by full name and version, and lists the packages it references and its
 * object types.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Automation.MicroFrame
{
	public interface IMicroPackageInfo
	{
		#region ** Properties

		string FullName { get;}

		Version Version { get;}
		#endregion
		#region ** Methods

		ICollection<IMicroPackageInfo> GetReferencedPackages();
		ICollection<IMicroTypeInfo> GetObjectTypes();
		#endregion
	}
}
