namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    using System;
    using System.Collections.Generic;

    using Siemens.Automation.CommonServices.Library;
    using Siemens.Automation.ObjectFrame;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;

    /// <summary>
    /// Brief overview of the Library Volatile Model Objects -
    /// 
    /// LibraryTypeObjects have a parent (DeviceCoreObject) on the operational model side and UObjectVariable (TIA Library side) as its children.
    /// A library typeobject type cannot exist without a device core object on the operational model side and it has one or more volatile library
    /// versions on the TIA library side. Library type objects are created either at start-up (for linking the TIA library with the operational model) 
    /// or when a new library item is added to it.
    /// 
    /// LibraryVersionObjects have a parent (Library Object) on the operational model side and UObjectVariableValue (TIA Library Side) as its child.
    /// A library version object cannot exist without a library object type on the operational model and it has a one or more defined dcbtype versions on
    /// TIA library side. Library version objects are created either at start up time (for linking the tIA library and the operational model at start-up).
    /// </summary>
    public interface IULibraryDcbTypeTypeObject
    {
        /// <summary>
        /// Gets the DCB type name of the DCB type type object.
        /// </summary>
        /// <value>The name of the DCB type.</value>
        string Name { get; }

        /// <summary>
        /// Gets or sets the TiaLibraryTypeGuid stored in UObjectVariable of 
        /// the respective DcbType.
        /// </summary>
        /// <value>
        /// The id of the TIA library Object.
        /// </value>
        Guid TiaLibTypeGuid { get; set; }

        /// <summary>
        /// Gets the version object a UDcbTypeVersionObject is associated to.
        /// </summary>
        IEnumerable<IVersionObject> VersionObjects { get; }

        /// <summary>
        /// Gets the default dcb type version object.
        /// </summary>
        /// <value>The default dcb version object.</value>
        IULibraryDcbTypeVersionObject DefaultVersionObject { get; }
    }

    /// <summary>
    /// UDcbTypeVersionObject defines the data residing in the operational model for a 
    /// certain DCB type.
    /// </summary>
    public interface IULibraryDcbTypeVersionObject
    {
        /// <summary>
        /// Gets the dcbtype name for which variables should be read from the UObjectVariable.
        /// </summary>
        /// <value>The DCB type.</value>
        string DcbTypeName { get; }

        /// <summary>
        /// Gets or sets the tia library version GUID.
        /// </summary>
        /// <value>The tia library version GUID.</value>
        Guid TiaLibVersionGuid { get; set; }

        /// <summary>
        /// Gets a reference to the dcb type core object.
        /// </summary>
        /// <value>The dcb type (DCBI) CoreObject.</value>
        ICoreObject CoreObject { get; }

        /// <summary>
        /// Gets an TIA library version object the volatile dcb type version object is associated to.
        /// </summary>
        IVersionObject VersionObject { get; }

        /// <summary>
        /// Gets a reference to the <see cref="IULibraryDcbTypeTypeObject"/> this version is associated to.
        /// </summary>
        /// <returns>The reference.</returns>
        IULibraryDcbTypeTypeObject GetDcbTypeObject();

        /// <summary>
        /// Get the DccTypeVersion for this ULibraryDcbVersionObject
        /// </summary>
        IULibraryVersionObject ULibraryVersionObject { get; }
    }

    /// <summary>
    /// ULibraryTypeObject defines the type specific library data residing in the 
    /// operational model. One library type object may refer to several volatile 
    /// library version objects. This is the case after library upgrade, when 
    /// the upgraded library and the older one are defined. Every library object 
    /// refers to a specific library, but different library objects may refer to 
    /// the same library.
    /// </summary>
    public interface IULibraryTypeObject
    {
        /// <summary>
        /// Gets the library name 
        /// </summary>
        /// <value>The name of the library.</value>
        string Name { get; }

        /// <summary>
        /// Gets or sets the tia library type GUID.
        /// </summary>
        /// <value>The tia library type GUID.</value>
        Guid TiaLibTypeGuid { get; set; }

        /// <summary>
        /// Returns collection of IULibraryVersionObject which are Children of this ULibraryTypeObject
        /// </summary>
        /// <returns> List of IULibraryVersionObject which are Children of this ULibraryTypeObject</returns>
        IEnumerable<IULibraryVersionObject> GetVersionObjects();

        /// <summary>
        /// Deletes this library type object.
        /// </summary>
        void Delete();
    }

    /// <summary>
    /// ULibraryVersionObject represents exactly one specific version of a library.
    /// Usually the value version number increases with every new library version, 
    /// but it may happen that the value remains the same for different library 
    /// versions. In such a case the defined library versions can be distinguished 
    /// on the volatile side only thanks to different GUIDs.
    /// </summary>
    public interface IULibraryVersionObject
    {
        /// <summary>
        /// Gets the volatile parent of ULibraryVersionObject
        /// </summary>
        IULibraryTypeObject LibraryTypeObject { get; }

        /// <summary>
        /// Gets or sets the TiaLibraryVersionGuid stored in UObjectVariable of 
        /// the respective library.
        /// </summary>
        /// <value>
        /// The id of the TIA version Object.
        /// </value>
        Guid TiaLibVersionGuid { get; set; }

        /// <summary>
        /// Gets the Operational Agent (OA) in the core model which contains data defined in a certain library. This data is 
        /// e.g. global variables, DCB version, DCB types or Parameter XML files.
        /// </summary>
        DccOaApplicationDescriptor OaDescriptor { get; }

        /// <summary>
        /// Returns all the DCBs defined in this Library
        /// </summary>
        IEnumerable<IULibraryDcbTypeVersionObject> GetDefinedDcbTypeVerObjects();

        /// <summary>
        /// Deletes this UObject variable value.
        /// </summary>
        void Delete();
    }
}
