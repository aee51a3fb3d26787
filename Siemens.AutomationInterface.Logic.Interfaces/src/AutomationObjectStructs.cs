/*
 * Plain value records passed between the core and its adapters: string pairs for attributes,
 * relations, app ids and parameters, identifiers that join a persistent reference with type names,
 * and records built around smart pointers. Records holding a smart pointer embed that struct by
 * value, so its handle and address type travel inline with the strings. The file ends with the
 * data-model record, the working-context scope enum and the holder of an adapter transaction's id
 * bytes.
 */
using System.Globalization;
using System.Runtime.InteropServices;

namespace Siemens.AutomationInterface.Logic.Interfaces
{
   // Value records exchanged with the data-exchange core. Strings cross as UTF-16.

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
   public struct AutomationObjectAttribute
   {
      public string Name;
      public string Value;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
   public struct AutomationObjectAttributeName
   {
      public string Name;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
   public struct AutomationObjectRelation
   {
      public string Name;
      public string RelatedObject;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
   public struct AutomationObjectAppId
   {
      public string AppName;
      public string Value;
   }

   /// <summary>
   /// Same two string fields as AutomationObjectAppId but with no StructLayout attribute, so if
   /// passed to native code its strings take the default ANSI character set rather than UTF-16.
   /// </summary>
   public struct AutomationAppId
   {
      public string AppName;
      public string Value;
   }

   /// <summary>
   /// Names the object by its persistent reference (address type name plus address bytes) instead
   /// of a working-context handle, together with both type names.
   /// </summary>
   public struct AutomationObjectIdentifier
   {
      public AutomationObjectReference ObjectReference;
      public string TypeName;
      public string SpecializedTypeName;
   }

   public struct AutomationObjectName
   {
      public string Name;
      public string TypeName;
      public string SpecializedTypeName;
   }

   public struct AutomationObjectOfTemplate
   {
      public AutomationObjectReference ObjectReference;
      public string TemplateName;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
   public struct AutomationObjectSmartPointerAndTypeInfo
   {
      public AutomationObjectSmartPointer ObjectHandle;
      public string ObjectName;
      public string TypeName;
      public string SpecializedTypeName;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
   public struct AutomationObjectSmartPointerIncludingIdentifier
   {
      public AutomationObjectSmartPointer ObjectHandle;
      public string Identifier;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
   public struct AutomationObjectSmartPointerAndObjectName
   {
      public AutomationObjectSmartPointer ObjectHandle;
      public string ObjectName;
   }

   /// <summary>
   /// Two smart pointers laid out in sequence, parent first and child second, so native code reads
   /// them in that order.
   /// </summary>
   [StructLayout(LayoutKind.Sequential)]
   public struct AutomationObjectParentChildLink
   {
      public AutomationObjectSmartPointer Parent;
      public AutomationObjectSmartPointer Child;
   }

   [StructLayout(LayoutKind.Sequential)]
   public struct AutomationObjectSmartPointerOfInstanceAndCorrespondingTemplate
   {
      public AutomationObjectSmartPointer Instance;
      public AutomationObjectSmartPointer Template;
   }

   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
   public struct AutomationParameter
   {
      public string Name;
      public string Value;
   }

   /// <summary>
   /// Holds a CultureInfo reference, a managed object, which is why it carries no native layout
   /// attribute like its neighbours.
   /// </summary>
   public struct CultureDependentAttributeValue
   {
      public CultureInfo cultureinfo;
      public string value;
   }

   /// <summary>
   /// Name and version of the data model an exchange is done in.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
   public struct DataExchangeModel
   {
      public string Name;
      public string Version;
   }

   /// <summary>
   /// Which objects a working context holds.
   /// </summary>
   public enum AutomationObjectScope
   {
      /// <summary>
      /// Explicit values keep the numbers fixed; WholeWorkingContext is 0 and is therefore what an
      /// unset field of this type holds.
      /// </summary>
      WholeWorkingContext = 0,
      SelectedObjects = 1
   }

   /// <summary>
   /// An adapter's own transaction, known to the core by its id bytes.
   /// </summary>
   public class Transaction
   {
      /// <summary>
      /// Starts as an empty array, so a freshly created transaction reports an id of length 0
      /// rather than null until an adapter assigns one.
      /// </summary>
      public byte[] TransactionID = new byte[0];
   }
}
