/*
 * Marshalling structs that pass automation objects, attributes and transactions to native code and
 * back. Each wrapper's constructor copies a managed object into a sequential-layout struct and
 * cuts its strings at the first NUL. A matching Get method rebuilds the managed object. Byte
 * identifiers go into fixed 513-byte inline arrays, with a private length field that records how
 * many bytes are in use, so only that prefix is copied back. Init methods fill the string fields
 * with spaces, each to its size constant. The last four structs hold only integer ids used by the
 * transaction and working-context proxies.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.AutomationInterface.Logic.Common
{
    public class CppDefinitions
    {
        /// <summary>
        /// AI_SIZE_ADDR_MAX and AI_SIZE_TRANSACTION_MAX are also the SizeConst of the inline byte
        /// arrays, so changing either one changes the struct layout seen by native code. The
        /// attribute sizes set how many spaces Init writes.
        /// </summary>
        public const int AI_SIZE_NAME_MAX = 257;
        public const int AI_SIZE_VALUE_MAX = 513;
        public const int AI_SIZE_TYPE_NAME_MAX = 65;
        public const int AI_SIZE_ADDR_MAX = 513;
        public const int AI_ADDR_TYPE_MAX   = 101;
        public const int AI_SIZE_TRANSACTION_MAX = 513;
        public const int AI_SIZE_PATH_MAX = 513;
        public const int AI_SIZE_ATTR_NAME_MAX = 65;
        public const int AI_SIZE_ATTR_VALUE_MAX = 513;

        /// <summary>
        /// Cut a string at first '\0'.
        /// </summary>
        /// <param name="str">The zero-terminated string.</param>
        /// <returns>The cutted string.</returns>
        public static string CutString(string str)
        {
            if (str != null)
            {
                // Only the first NUL counts: "abc\0de\0" gives "abc". A string with no NUL comes
                // back unchanged, and null falls through to the final return as null.
                int ix = str.IndexOf('\0');
                if (ix >= 0)
                {
                    return str.Substring(0, ix);
                }
            }
            return str;
        }

        /// <summary>
        /// Field order is the native layout: a pointer to a UTF-16 address-type string, then 513
        /// inline bytes, then the private count of bytes in use. That count is marshalled with the
        /// struct even though outside code can't read it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct AutomationObjectReferenceWrapper
        {
            [ MarshalAs(UnmanagedType.LPWStr) ]
            public string AddressType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=AI_SIZE_ADDR_MAX)]
            public byte[] Address;
            private int AddressLength;
            public AutomationObjectReferenceWrapper(AutomationObjectReference reference)
            {
                AddressType = reference.AddressType;
                Address = new byte[AI_SIZE_ADDR_MAX];
                // An empty AddressType means no address: the buffer stays all zero, the length is
                // 0, and reference.Address is never read. A null AddressType throws here when
                // Length is read.
                if (AddressType.Length < 1)
                {
                    AddressLength = 0;
                    return;
                }
                // reference.Address can be at most 513 bytes; a longer array makes this loop throw
                // IndexOutOfRangeException. For a 4-byte address, bytes 0 to 3 are filled, the
                // other 509 stay zero, and AddressLength becomes 4.
                for (int ix = 0; ix < reference.Address.Length; ix++)
                {
                    Address[ix] = reference.Address[ix];
                }
                AddressLength = reference.Address.Length;
            }

            public AutomationObjectReference GetAutomationObjectReference()
            {
                AutomationObjectReference result = new AutomationObjectReference();
                result.AddressType = CppDefinitions.CutString(AddressType);
                // The array is sized to AddressLength, not to the 513-byte buffer. Stored length 4
                // gives back a 4-byte array; length 0 gives an empty one.
                result.Address = new byte[AddressLength];
                for (int ix = 0; ix < result.Address.Length; ix++)
                {
                    result.Address[ix] = Address[ix];
                }
                return result;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct AutomationAppIdWrapper
        {
            [ MarshalAs(UnmanagedType.LPWStr) ]
            public string AppName;
            [ MarshalAs(UnmanagedType.LPWStr) ]
            public string Value;

            public AutomationAppIdWrapper(AutomationAppId ApplicationID)
            {
                // NUL cutting happens only on the way in. GetAutomationAppId hands the strings
                // back exactly as the struct holds them.
                AppName = CppDefinitions.CutString(ApplicationID.AppName);
                Value = CppDefinitions.CutString( ApplicationID.Value );
            }

            public void Init()
            {
                // This gives AppName 65 spaces and Value 513 spaces and replaces any earlier
                // contents.
                AppName = new String(' ', AI_SIZE_ATTR_NAME_MAX);
                Value = new String(' ', AI_SIZE_ATTR_VALUE_MAX);
            }

            public AutomationAppId GetAutomationAppId()
            {
                return new AutomationAppId(){AppName=AppName, Value=Value};
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct AutomationObjectIdentifierWrapper
        {
            /// <summary>
            /// The reference wrapper is embedded by value, so its string pointer, 513 bytes and
            /// length sit inline ahead of TypeName.
            /// </summary>
            public AutomationObjectReferenceWrapper ObjectReference;
            [ MarshalAs(UnmanagedType.LPWStr) ]
            public string TypeName;
            [ MarshalAs(UnmanagedType.LPWStr) ]
            public string SpecializedTypeName;

            public AutomationObjectIdentifierWrapper(AutomationObjectIdentifier identifier)
            {
                // The usual reference rules apply: an empty address type drops the address bytes.
                ObjectReference = new AutomationObjectReferenceWrapper(
                    identifier.ObjectReference);
                TypeName = CppDefinitions.CutString(identifier.TypeName);
                SpecializedTypeName = CppDefinitions.CutString(
                    identifier.SpecializedTypeName);
            }

            public AutomationObjectIdentifier GetAutomationObjectIdentifier() 
            {
                // The nested wrapper trims the address back to its stored length. TypeName and
                // SpecializedTypeName come back uncut.
                return new AutomationObjectIdentifier() {
                    ObjectReference = ObjectReference.GetAutomationObjectReference(), 
                    TypeName = TypeName,
                    SpecializedTypeName = SpecializedTypeName
                };
            }
        }
        
        [StructLayout(LayoutKind.Sequential)]
        public struct AutomationObjectNameWrapper
        {
            [ MarshalAs(UnmanagedType.LPWStr) ]
            public string Name;
            [ MarshalAs(UnmanagedType.LPWStr) ]
            public string TypeName;
            [ MarshalAs(UnmanagedType.LPWStr) ]
            public string SpecializedTypeName;

            public AutomationObjectNameWrapper (AutomationObjectName objectName)
            {
                Name = CppDefinitions.CutString(objectName.Name);
                TypeName = CppDefinitions.CutString(objectName.TypeName);
                SpecializedTypeName = CppDefinitions.CutString(
                    objectName.SpecializedTypeName);
            }

            public AutomationObjectName GetAutomationObjectName()
            {
                return new AutomationObjectName() {
                    Name = Name,
                    TypeName = TypeName,
                    SpecializedTypeName = SpecializedTypeName
                };
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct AutomationObjectOfTemplateWrapper
        {
            /// <summary>
            /// This is embedded inline, as in AutomationObjectIdentifierWrapper, so it holds the
            /// 513-byte address buffer ahead of TemplateName.
            /// </summary>
            public AutomationObjectReferenceWrapper ObjectReference;
            [ MarshalAs(UnmanagedType.LPWStr) ]
            public string TemplateName;
            
            public AutomationObjectOfTemplateWrapper(AutomationObjectOfTemplate template)
            {
                ObjectReference = new AutomationObjectReferenceWrapper( 
                    template.ObjectReference);
                TemplateName = CppDefinitions.CutString(template.TemplateName);
            }

            public AutomationObjectOfTemplate GetAutomationObjectOfTemplate( )
            {
                return new AutomationObjectOfTemplate() {
                    ObjectReference = ObjectReference.GetAutomationObjectReference(),
                    TemplateName = TemplateName
                };
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct TransactionWrapper
        {
            /// <summary>
            /// The struct has the same fixed-buffer layout as the reference wrapper: 513 inline
            /// bytes, then a private count of bytes in use.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=AI_SIZE_TRANSACTION_MAX)]
            public byte[] Transaction_ID;
            private int TransactionLength;

            public TransactionWrapper(Transaction transaction)
            {
                if (transaction == null)
                {
                    throw new ArgumentNullException("transaction");
                }
                
                Transaction_ID = new byte[AI_SIZE_TRANSACTION_MAX];
                // TransactionID can be at most 513 bytes, and a longer one throws
                // IndexOutOfRangeException. A null TransactionID throws NullReferenceException
                // here even though the transaction itself was checked.
                for (int ix = 0; ix < transaction.TransactionID.Length; ix++)
                {
                    Transaction_ID[ix] = transaction.TransactionID[ix];
                }
                TransactionLength = transaction.TransactionID.Length;
            }

            public Transaction GetTransaction()
            {
                Transaction result = new Transaction();
                // Only the first TransactionLength bytes are copied back, so a 16-byte id returns
                // as a 16-byte array.
                result.TransactionID = new byte[TransactionLength];
                for (int ix = 0; ix < result.TransactionID.Length; ix++)
                {
                    result.TransactionID[ix] = Transaction_ID[ix];
                }
                return result;
            }
        }
        
        [StructLayout(LayoutKind.Sequential)]
        public struct ObjectAttributeWrapper
        {
            [ MarshalAs(UnmanagedType.LPWStr) ]      
            public string name;
            [ MarshalAs(UnmanagedType.LPWStr) ]
            public string value;
            [ MarshalAs(UnmanagedType.LPWStr) ]
            public string unit;
            [ MarshalAs(UnmanagedType.LPWStr) ]
            public string length;
            /// <summary>
            /// Raw icon handle. The constructor reads attr.attrIcon.IntPtr, or uses IntPtr.Zero
            /// when attr.attrIcon is null.
            /// </summary>
            public IntPtr attrIcon;
            /// <summary>
            /// The smart pointer is copied by plain assignment in both directions, with no
            /// conversion.
            /// </summary>
            public AutomationObjectSmartPointer addressTarget;

            public ObjectAttributeWrapper (ObjectAttribute attr)
            {
                // Each string is taken from attr and then cut at its first NUL before it is
                // marshalled.
                name = attr.name;
                name = CppDefinitions.CutString(name);
                value = attr.value;
                value = CppDefinitions.CutString(value);
                unit = attr.unit;
                unit = CppDefinitions.CutString(unit);
                length = attr.length;
                length = CppDefinitions.CutString(length);
                // Only the raw handle is kept. GetObjectAttribute builds a new AIIcon from it.
                attrIcon = attr.attrIcon != null ? attr.attrIcon.IntPtr : IntPtr.Zero;
                addressTarget = attr.addressTarget;
            }

            public void Init()
            {
                this.name = new String(' ', AI_SIZE_ATTR_NAME_MAX);
                this.value = new String(' ', AI_SIZE_ATTR_VALUE_MAX);
                this.unit = new String(' ', AI_SIZE_ATTR_VALUE_MAX);
                this.length = new String(' ', AI_SIZE_ATTR_VALUE_MAX);
            }

            /// <summary>
            /// The four flags are not part of the marshalled struct, so the caller must supply them
            /// when the managed attribute is rebuilt.
            /// </summary>
            public ObjectAttribute GetObjectAttribute(bool isRelation,
                bool isGeneric, bool caseSensitive, bool available)
            {
                ObjectAttribute attr = new ObjectAttribute();
                attr.isRelation = isRelation;
                attr.isGeneric = isGeneric;
                attr.caseSensitive = caseSensitive;
                attr.available = available;
                attr.name  = name;
                attr.value = value;
                attr.unit = unit;
                attr.length = length;
                // A zero handle gives a null icon. Otherwise Icon.FromHandle wraps the handle in a
                // new Icon each time this method is called.
                if (attrIcon != IntPtr.Zero)
                {
                    attr.attrIcon = new AIIcon (System.Drawing.Icon.FromHandle(attrIcon));
                }
                else
                {
                    attr.attrIcon = null;
                }
                attr.addressTarget = addressTarget;
                return attr;
            }
        } // ObjectAttribute

        [StructLayout(LayoutKind.Sequential)]
        public struct MultiLingualAttributeWrapper
        {
            public int lcid;
            [ MarshalAs(UnmanagedType.LPWStr) ]
            public string value;

            public MultiLingualAttributeWrapper(CultureDependentAttributeValue attr)
            {
                // The culture travels as its numeric LCID, for example 1033 for en-US, and is
                // rebuilt from that number in GetSubAttribute.
                this.lcid = attr.cultureinfo.LCID;
                this.value = attr.value;
                this.value = CppDefinitions.CutString(this.value);
            }

            public void Init()
            {
                // Only value is filled, with 513 spaces; lcid keeps whatever it held before.
                this.value = new String(' ', AI_SIZE_ATTR_VALUE_MAX);
            }

            public CultureDependentAttributeValue GetSubAttribute()
            {
                CultureDependentAttributeValue attribute = new CultureDependentAttributeValue();
                // new CultureInfo(lcid) throws CultureNotFoundException when the LCID is not
                // supported on this system.
                attribute.cultureinfo = new System.Globalization.CultureInfo(lcid);
                attribute.value = value;
                return attribute;
            }
        } // MultiLingualAttribute
        
        [StructLayout(LayoutKind.Sequential)]
        public struct ObjectAttributeValueWrapper
        {
            [ MarshalAs(UnmanagedType.LPWStr) ]      
            public string name;
            [ MarshalAs(UnmanagedType.LPWStr) ]
            public string value;

            public ObjectAttributeValueWrapper (AutomationObjectAttribute attrValue)
            {
                // CutString works here without the class prefix because the struct is nested
                // inside CppDefinitions.
                name = CutString(attrValue.Name);
                value = CutString(attrValue.Value);
            }

            public void Init()
            {
                name = new String(' ', AI_SIZE_ATTR_NAME_MAX);
                value = new String(' ', AI_SIZE_ATTR_VALUE_MAX);
            }

            public AutomationObjectAttribute GetObjectAttributeValue()
            {
                AutomationObjectAttribute attribute = new AutomationObjectAttribute();
                attribute.Name = name;
                attribute.Value = value;
                return attribute;
            }
        } // ObjectAttributeValue

        [StructLayout(LayoutKind.Sequential)]
        public struct ObjectRelationWrapper
        {
            [ MarshalAs(UnmanagedType.LPWStr) ]      
            public string name;
            [ MarshalAs(UnmanagedType.LPWStr) ]
            public string relatedObject;

            public ObjectRelationWrapper (AutomationObjectRelation relation)
            {
                // As in the other wrappers, names are cut at NUL on the way in but not on the way
                // back out.
                name = CppDefinitions.CutString(relation.Name);
                relatedObject = CppDefinitions.CutString(relation.RelatedObject);
            }

            public void Init()
            {
                name = new String(' ', AI_SIZE_ATTR_NAME_MAX);
                relatedObject = new String(' ', AI_SIZE_ATTR_VALUE_MAX);
            }

            public AutomationObjectRelation GetObjectRelation() 
            {
                return new AutomationObjectRelation() 
                    {Name=name, RelatedObject=relatedObject};
            }
        } // ObjectRelation

        /// <summary>
        /// These id structs hold only integers, so they marshal as blittable values with no
        /// conversion.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct AutomationEnvironmentWrapper
        {
            public int WorkingContextID;
            public long TransactionID;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct AutomationTransactionWrapper
        {
            public long TransactionID;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct AutomationTreeNodeReferenceWrapper
        {
            public int TreeNodeIndex;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct AutomationWorkingContextWrapper
        {
            public int WorkingContextID;
        }
    }
}
