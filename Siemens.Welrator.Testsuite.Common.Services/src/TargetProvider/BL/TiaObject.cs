using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL
{
    /// <summary>
    /// Defines the Tia Object
    /// </summary>
    public interface ITiaObject
    {
        /// <summary>
        /// Gets list of children for the Tia Object
        /// </summary>
        List<ITiaObject> Children { get; }

        /// <summary>
        /// Gets a value indicating whether or not the tia object has children
        /// </summary>
        bool HasChildren { get; }

        /// <summary>
        /// Gets the parent object of Tia Object
        /// </summary>
        ITiaObject ParentObject { get; }

        /// <summary>
        /// Gets or Sets a value indicating whether the Tia object is executable or Not
        /// </summary>
        bool IsExecutable { get; set; }

        /// <summary>
        /// Gets a value indicating whether the Tia object is readonly or Not
        /// </summary>
        bool IsReadonly { get; }

        /// <summary>
        /// Gets the Id of the Tia object
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets the Name of the Browsable object of STEP7/WinCC
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the type of the Tia Object
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Fetches the attribute for the specified attribute Id
        /// </summary>
        /// <param name="attributeId">Key for the attribute</param>
        /// <returns>Returns the matching attribute or null</returns>
        ITiaObjectAttribute GetAttribute(string attributeId);

        /// <summary>
        /// Provides a list of attributes for the given list of attribute Id.
        /// </summary>
        /// <param name="attributes">List of Attributes</param>
        /// <returns>List of attributes for the passed attribute id.</returns>
        IList<ITiaObjectAttribute> GetAttributes(IList<string> attributes);

        /// <summary>
        /// Provides the value of the attribute for the specified attribute name.
        /// </summary>
        /// <param name="attributeId">Name of the attribute</param>
        /// <returns>true or false depending upon the attribute value.</returns>
        bool GetAttributeValue(string attributeId);
    }

    /// <summary>
    /// Defines tia object attribute
    /// </summary>
    public interface ITiaObjectAttribute
    {
        /// <summary>
        /// Gets a value indicating whether the attribute is modifiable or not
        /// </summary>
        bool? IsChangable { get; }

        /// <summary>
        /// Gets the name of the attribute
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the value of the attribute
        /// </summary>
        object Value { get; }
    }
}
