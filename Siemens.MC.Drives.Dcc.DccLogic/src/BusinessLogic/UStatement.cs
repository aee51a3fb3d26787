/*
 * Wraps a chart statement together with the object it refers to, accepting either the statement or
 * that object as its starting point. The constructor resolves the other half through linked
 * objects, and the properties build UBlock or UChart wrappers on demand.
 * TraverseStatementsInSequenceOrder walks a list of these wrappers with visitor callbacks and can
 * recurse into subcharts. ValidateName checks statement names against an allowed character set.
 */
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
   internal class UStatement
   {
	  /// <summary>
	  /// Valid format of statement names.
	  /// </summary>
	  private static readonly Regex s_DccStatementNameValidatorFormat =
		 new Regex("^[a-zA-Z0-9_]+$", RegexOptions.Compiled | RegexOptions.Singleline);

	  private readonly IDomainObject m_Statement;

	  public IDomainObject AssociatedDomainObject { get; }

	  /// <summary>
	  /// Each access builds a new wrapper around the associated object.
	  /// </summary>
	  public UBlock UBlock => new UBlock(AssociatedDomainObject);

	  public UChart UChart => new UChart(AssociatedDomainObject);

      public bool IsBlockStatement => DomainObjectTools.IsTypeOf(m_Statement, 38);

      public bool IsProgramStatement => DomainObjectTools.IsTypeOf(m_Statement, 40);

      /// <summary>
      /// A block statement's parent is the chart of its block; any other statement's parent is the
      /// parent of the chart it wraps.
      /// </summary>
      public UChart ParentUChart =>
		 IsBlockStatement ?
			UBlock.UChart :
			UChart.ParentChart;

      public string Name => AssociatedDomainObject.Name;

      public UStatement(IDomainObject initializer)
      {
		 // Each branch stores the statement and its associated object, fetching whichever one the
		 // initializer is not through a link; any other object type throws.
		 if (DomainObjectTools.IsTypeOf(initializer, 40)) // ProgramStatement
		 {
			m_Statement = initializer;
			AssociatedDomainObject = initializer.GetLinkedObject(40501);
		 }
		 else if (DomainObjectTools.IsTypeOf(initializer, 6)) // Program
		 {
			m_Statement = initializer.GetLinkedObject(6503);
			AssociatedDomainObject = initializer;
		 }
         else if (DomainObjectTools.IsTypeOf(initializer, 38)) // BlockStatement
         {
            m_Statement = initializer;
            AssociatedDomainObject = initializer.GetLinkedObject(36501);
         }
		 else if (DomainObjectTools.IsTypeOf(initializer, 26)) // VariableRoot
         {
			m_Statement = initializer.GetLinkedObject(26501);
			AssociatedDomainObject = initializer;
		 }
		 else
		 {
			throw new ArgumentException($"Statement is required as IDomainObject of {{ProgramInclusion, Program, FbInvocation, VariableRoot}}!");
		 }
	  }

      /// <summary>
      /// Traverses all <see cref="UStatement"/> in sequence order.
      /// </summary>
      public static bool TraverseStatementsInSequenceOrder(IEnumerable<UStatement> firstLevelStatements, 
         Func<UBlock, bool> blockVisitor, Func<UChart, bool> subchartVisitor, bool depthSearch = false)
      {
         // Statements that are neither block nor program statements are skipped. A false from
         // either visitor stops the walk at once and is passed up, including out of nested charts.
         foreach (var statement in firstLevelStatements)
         {
            if (statement.IsBlockStatement)
            {
               UBlock uBlock = statement.UBlock;
               if (blockVisitor(uBlock) == false)
               {
                  return false;
               }
            }
            else if (statement.IsProgramStatement)
            {
               UChart uChart = statement.UChart;
               // The subchart visitor runs before the subchart's contents are descended into, and
               // descent happens only when depthSearch is set.
               if (subchartVisitor(uChart) == false || (depthSearch &&
                  uChart.TraverseStatementsInSequenceOrder(blockVisitor, subchartVisitor, depthSearch) == false))
               {
                  return false;
               }
            }
         }

         return true;
      }

      /// <summary>
      /// Sets the instruction pointer to the BlockStatement.
      /// </summary>
      internal void SetAsInsertPosition()
      {
		 ((IStatement)m_Statement).SetAsInsertPosition();
      }

      /// <summary>
      /// Returns <see langword="true"/> if the <see cref="UStatement"/> is the InsertPosition.
      /// </summary>
      internal bool IsInsertPosition()
      {
         // The cast throws if the statement object does not implement IStatement.
         return ((IStatement)m_Statement).IsInsertPosition();
      }

      internal static IEsResult ValidateName(object value)
      {
         // Values that are not strings are accepted without a check.
         if (value is string statementName && !s_DccStatementNameValidatorFormat.Match((string)statementName).Success)
         {
            return new SinamicsResult(SinamicsResultCode.Error_InvalidName);
         }

         return SinamicsResult.Ok;
      }

      #region Equals, GetHashCode

      public override bool Equals(object other)
      {
		 // Equality needs both the statement and its associated object to match, and the hash
		 // combines the same two, so equal wrappers hash alike.
		 return other is UStatement uStatement && 
               AssociatedDomainObject.Equals(uStatement.AssociatedDomainObject) && 
               m_Statement.Equals(uStatement.m_Statement);
      }

      public override int GetHashCode()
      {
		 return AssociatedDomainObject.GetHashCode() ^
				m_Statement.GetHashCode();
      }

      #endregion
   }
}
