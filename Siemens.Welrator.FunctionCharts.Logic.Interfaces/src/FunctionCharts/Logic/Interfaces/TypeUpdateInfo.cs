namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System.Collections.Generic;
   using Siemens.Welrator.ES.ErrorHandling;

   /// <summary>
   /// Provides information about the results of a type definition update.
   /// </summary>
   public class TypeUpdateInfo
   {
      #region Private Fields

      /// <summary>
      /// Each list stays null until code in this assembly sets it, so readers must handle null as
      /// well as empty lists.
      /// </summary>
      private IList<IEsResult> m_DeletedAssignments;
      private IList<IEsResult> m_ResetValues;
      private IList<IEsResult> m_ChangedValues;
      #endregion
      #region Public Properties

      /// <summary>
      /// Gets a list containing all <see cref="IOAssignment"/> objects that were removed from the affected definition during type update.
      /// </summary>
      public IList<IEsResult> DeletedIOAssignments
      {
         get { return m_DeletedAssignments; }
         // Internal setters: plug-ins read the results but cannot replace the lists. The list
         // contents remain mutable through IList.
         internal set { m_DeletedAssignments = value; }
      }

      /// <summary>
      /// Gets a list containing informational messages about <see cref="IOAssignment"/> sink values that were reseted during type update.
      /// </summary>
      public IList<IEsResult> ResetValues
      {
         get { return m_ResetValues; }
         internal set { m_ResetValues = value; }
      }

      /// <summary>
      /// Gets a list containing informational messages about collapsing <see cref="IOAssignment.Assignment"/> sorce values.
      /// </summary>
      public IList<IEsResult> ChangedValues
      {
         get { return m_ChangedValues; }
         internal set { m_ChangedValues = value; }
      }

      #endregion
   }
}
