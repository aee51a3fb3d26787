/*
 * Turns a browsable project object plus a selector string or an ObjectType value into a wrapper
 * built by the SplObjectFactory singleton, reads the name of a core object, and looks up a PLC by
 * name under a parent. The string overload of GetObject sorts selectors into three groups: whole
 * blocks and types, built without children; interface sections and members, built with children
 * and the caller's nesting flag; and tag table selectors, split the same way. Both GetObject
 * overloads reject a null target and return null for anything they do not recognise, so callers
 * must check the result.
 */
namespace Siemens.Welrator.Testsuite.Common.SplInjection.BL
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.DomainServices;
    using Siemens.Automation.ObjectFrame.HwConfigurationExtensions;
    using Siemens.Automation.ObjectFrame.Instances;
    using Siemens.Welrator.Hwcn;
    using Siemens.Welrator.Services.Diagnostics;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
    using Siemens.Welrator.PlcLanguages.BlockLogic;
    using Siemens.Automation.ObjectFrame.Extensions;
    /// <summary>
    /// Business Logic Data Provider.
    /// </summary>
    internal class BlDataProvider : ITargetBlDataProvider
    {
        /// <summary>
        /// Returns SpecificObject
        /// </summary>
        /// <param name="targetBrowsable">tiaobject.</param>
        /// <param name="attributeName">attribute name</param>
        /// <param name="objectSelector">object selector</param>
        /// <param name="skipNestedChildrens">Collect nested children.</param>
        /// <returns>The Tia Object.</returns>
        [System.CLSCompliant(false)]
        public ITiaObject GetObject(object targetBrowsable, string attributeName, string objectSelector, bool skipNestedChildrens)
        {
            // Selectors for block interface sections and for data type or data block members.
            // Objects made from these load their children and pass the caller's
            // skipNestedChildrens through. This list, like the next one, is rebuilt on every call.
            List<string> blockObjectSelectorsForInterface = new List<string> { SplObjectSelector.CodeBlock_Interface_Input_Output_InOut.ToString(),
                                                                                SplObjectSelector.CodeBlock_Interface_InOut.ToString(),
                                                                                SplObjectSelector.CodeBlock_Interface_Input.ToString(),
                                                                                SplObjectSelector.CodeBlock_Interface_Output.ToString(),
                                                                                SplObjectSelector.CodeBlock_Interface_Constant.ToString(),
                                                                                SplObjectSelector.CodeBlock_Interface_Static.ToString(),
                                                                                SplObjectSelector.CodeBlock_Interface_Temp.ToString(),
                                                                                SplObjectSelector.PLCDataType_Member.ToString(),
                                                                                SplObjectSelector.GlobalDataBlock_Static.ToString()};

            // Selectors for whole blocks, data types and data blocks. For these the factory gets
            // loadChildren false and skipNestedChildrens false, whatever the caller passed.
            List<string> blockObjectSelectorsWithoutInterface = new List<string>();
            blockObjectSelectorsWithoutInterface.Add(SplObjectSelector.CodeBlock_FB_FC_OB.ToString());
            blockObjectSelectorsWithoutInterface.Add(SplObjectSelector.CodeBlock_FB.ToString());
            blockObjectSelectorsWithoutInterface.Add(SplObjectSelector.CodeBlock_FC.ToString());
            blockObjectSelectorsWithoutInterface.Add(SplObjectSelector.CodeBlock_OB.ToString());
            blockObjectSelectorsWithoutInterface.Add(SplObjectSelector.PLCDataType.ToString());
            blockObjectSelectorsWithoutInterface.Add(SplObjectSelector.GlobalDataBlock.ToString());
            blockObjectSelectorsWithoutInterface.Add(SplObjectSelector.InstanceDataBlock.ToString());
            if (targetBrowsable == null)
            {
                throw new ArgumentNullException("targetBrowsable");
            }

            // A direct cast, so a non-null target that is not IBrowsable throws
            // InvalidCastException here instead of returning null.
            IBrowsable targetBrowsableObject = (IBrowsable)targetBrowsable;

            // List.Contains uses ordinal, case-sensitive string equality, so the selector must
            // match the enum name exactly: "CodeBlock_FB" is found, but "codeblock_FB" falls
            // through every branch to null. A null selector matches nothing here and ends at the
            // final return.
            if (blockObjectSelectorsWithoutInterface.Contains(objectSelector))
            {
                return SplObjectFactory.Instance().CreateBlockObject(new SplObjectCreateParameters(targetBrowsableObject, objectSelector, attributeName, loadChildren: false, skipNestedChildrens: false));
            }
            else if (blockObjectSelectorsForInterface.Contains(objectSelector))
            {
                return SplObjectFactory.Instance().CreateBlockObject(new SplObjectCreateParameters(targetBrowsableObject, objectSelector, attributeName, loadChildren: true, skipNestedChildrens: skipNestedChildrens));
            }
            else if (string.Compare(objectSelector, SplObjectSelector.PLCTagTable.ToString(), StringComparison.Ordinal) == 0)
            {
                // The tag table itself is built with no children loaded.
                return SplObjectFactory.Instance().CreateTagTable(new SplObjectCreateParameters(targetBrowsableObject, objectSelector, attributeName, loadChildren: false, skipNestedChildrens: false));
            }
            else if (string.Compare(objectSelector, SplObjectSelector.PLCTagTable_Tags.ToString(), StringComparison.Ordinal) == 0
                || string.Compare(objectSelector, SplObjectSelector.PLCTagTable_Constants.ToString(), StringComparison.Ordinal) == 0)
            {
                return SplObjectFactory.Instance().CreateTagTable(new SplObjectCreateParameters(targetBrowsableObject, objectSelector, attributeName, loadChildren: true, skipNestedChildrens: skipNestedChildrens));
            }
            // Reached for null, empty or unknown selectors, including a correct name written in a
            // different case.
            return null;
        }

        /// <summary>
        /// Returns SpecificObject
        /// </summary>
        /// <param name="targetBrowsable">tiaobject.</param>
        /// <param name="objectType">object type</param>
        /// <returns>The Tia Object.</returns>
        [System.CLSCompliant(false)]
        public ITiaObject GetObject(object targetBrowsable, Enum objectType)
        {
            if (targetBrowsable == null)
            {
                throw new ArgumentNullException("targetBrowsable");
            }

            IBrowsable targetBrowsableObject = (IBrowsable)targetBrowsable;

            // Only DataBlock and Tag produce an object. In both cases the parameters carry just
            // the browsable target, with no selector or attribute name.
            switch ((ObjectType)objectType)
            {
                case ObjectType.DataBlock:
                    return SplObjectFactory.Instance().CreateDataBlockObject(new SplObjectCreateParameters(targetBrowsableObject));
                case ObjectType.Tag:

                    return SplObjectFactory.Instance().CreateTagObject(new SplObjectCreateParameters(targetBrowsableObject));
                // Any other ObjectType value yields null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the name of the given tia object.
        /// </summary>
        /// <param name="tiaObject">tiaobject</param>
        /// <returns>The name of the tia object.</returns>
        public string GetTiaObjectName(object tiaObject)
        {
            if (tiaObject == null)
            {
                throw new ArgumentNullException("tiaObject");
            }

            // A soft cast: a non-null object that is not a core object gets an empty string
            // instead of an exception.
            var coreObject = tiaObject as Automation.ObjectFrame.ICoreObject;
            if (coreObject == null)
            {
                return string.Empty;
            }

            return coreObject.GetName();
        }

        /// <summary>
        /// Find PLC by name in the specified Tia project.
        /// </summary>
        /// <param name="plcName">PLC name to be searched.</param>
        /// <param name="parent">Parent to search under.</param>
        /// <returns>Found PLC.</returns>
        public object FindPlcByName(string plcName, object parent)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            // Null, empty or whitespace-only names return null before any device is searched. The
            // trimmed copy is used only for this test, and the loop compares the untrimmed name,
            // so " PLC_1" will not match "PLC_1".
            if (string.IsNullOrEmpty(plcName?.Trim()))
            {
                return null;
            }

            // Devices come from the parent's PLC core objects after filtering to supported ones,
            // and the first device whose name matches is returned. The match ignores case under
            // the invariant culture, so "plc_1" finds "PLC_1".
            foreach (var device in ProviderUtility.FilterSupportedDevices(ProviderUtility.GetAvailablePlcCoreObjects(parent as IBrowsable)))
            {
                if (string.Equals(device.GetName(), plcName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return device;
                }
            }

            // No supported device under the parent has the given name.
            return null;
        }
    }
}
