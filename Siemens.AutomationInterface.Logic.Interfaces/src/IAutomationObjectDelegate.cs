/*
 * Type-level counterpart of IAutomationObject: many members ask the same questions, but each names
 * the object it concerns through an explicit currentObject handle, so one delegate can answer for
 * any object of its type. GetTypeName is the only member without such a handle. CreateObject and
 * ImportObject place a new object under targetParent after targetPredecessor and return its handle
 * through ref. Every member takes an IAutomationEnvironment and returns a ResultCode.
 */
using System;
using System.Collections.Generic;

namespace Siemens.AutomationInterface.Logic.Interfaces
{
   /// <summary>
   /// Type-level services of an adapter: what it answers for an object type, and creating or
   /// importing objects of that type under a parent.
   /// </summary>
   public interface IAutomationObjectDelegate
   {
      /// <summary>
      /// Compares two objects by handle; the verdict is the out flag, separate from the ResultCode.
      /// </summary>
      ResultCode AreSimilar(IAutomationEnvironment environment, AutomationObjectSmartPointer objectA, AutomationObjectSmartPointer objectB, out bool similar);
      ResultCode CheckAttributeFilter(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, string attributeName, Int32 filter, out bool inProjection);
      ResultCode CheckObjectFilter(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, Int32 filter, out bool inProjection);
      /// <summary>
      /// initializers supply starting attribute name/value pairs; the caller's createdObject
      /// variable goes in by ref and comes back holding the new object's handle.
      /// </summary>
      ResultCode CreateObject(IAutomationEnvironment environment, AutomationObjectSmartPointer targetParent, AutomationObjectSmartPointer targetPredecessor, string typeName, string specializedTypeName, IList<AutomationObjectAttribute> initializers, ref AutomationObjectSmartPointer createdObject);
      /// <summary>
      /// Follows the named relation from currentObject and writes the related object's handle into
      /// associatedObject through ref.
      /// </summary>
      ResultCode GetAssociatedObject(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, String relationName, ref AutomationObjectSmartPointer associatedObject);
      ResultCode GetDisplayNameOfAttribute(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, string attributeName, out string displayName);
      ResultCode GetIcon(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, out AIIcon objectIcon);
      ResultCode GetIdentifier(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, out String identifier);
      ResultCode GetNameSubstitute(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, out String nameSubstitute);
      ResultCode GetPrintName(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, out String printName);
      ResultCode GetRelation(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, String relationName, out bool isWellKnown, out string relationPath);
      ResultCode GetRelationIcon(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, String relationName, out AIIcon relationIcon);
      ResultCode GetStandardizedValue(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, string attributeName, string attributeValue, out string standardizedValue);
      /// <summary>
      /// Takes no object handle, so the answer depends only on the delegate and the language flag.
      /// </summary>
      ResultCode GetTypeName(IAutomationEnvironment environment, bool dependentOnForeignLanguage, out String typeName);
      ResultCode GetIdentificationCriterion(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, out bool caseSensitive, out IdentificationCriterion identificationCriterion);
      ResultCode GetSortCriterion(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, out bool caseSensitive, out SortCriterion sortCriterion);
      ResultCode GetDisplayTypeName(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, string specializedTypeName, out string displayName);
      ResultCode GetDefaultValue(IAutomationEnvironment environment, AutomationObjectSmartPointer currentObject, String attributeName, out String defaultValue);
      /// <summary>
      /// Like CreateObject but with no initializers; the source is named by the masterObject and
      /// masterRootObject handles instead.
      /// </summary>
      ResultCode ImportObject(IAutomationEnvironment environment, AutomationObjectSmartPointer masterObject, AutomationObjectSmartPointer masterRootObject, AutomationObjectSmartPointer targetParent, AutomationObjectSmartPointer targetPredecessor, string typeName, string specializedTypeName, ref AutomationObjectSmartPointer createdObject);
   }
}
