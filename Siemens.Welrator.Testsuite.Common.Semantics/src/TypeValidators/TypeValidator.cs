/*
 * Maps PLC data types to value checkers in three tables. A general table covers 28 types, a
 * narrower in-range assert table covers only the integer and real types, and a custom table covers
 * STRING and WSTRING. The constructor fills all three tables, and each lookup builds a new checker
 * through its factory, so callers never share a checker instance. A type missing from a table
 * yields null instead of an exception, so every caller must test the result before using it.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators
{
   public class TypeValidator
   {
      Dictionary<DataType, Func<ITypeChecker>> m_TypeValidators;
      Dictionary<DataType, Func<ITypeChecker>> m_InRangeAssertValidators;
      Dictionary<DataType, Func<ICustomTypeChecker>> m_CustomTypeValidators;

      public TypeValidator()
      {
         Init();
         InitInRangeAssert();
         InitCustom();
      }
      private void Init()
      {
         m_TypeValidators = new Dictionary<DataType, Func<ITypeChecker>>()
         {
             {DataType.BYTE, () => new ByteChecker()},
             {DataType.WORD, () => new WordChecker()},
             {DataType.DWORD, () => new DwordChecker()},
             {DataType.LWORD, () => new LwordChecker()},
             {DataType.INT, () => new IntegerChecker()},
             {DataType.SINT, () => new SignedIntChecker()},
             {DataType.DINT, () => new DoubleIntChecker()},
             {DataType.USINT, () => new UnsignedIntChecker()},
             {DataType.UINT, () => new UintChecker()},
             {DataType.UDINT, () => new UdIntChecker()},
             {DataType.LINT, () => new LongIntChecker()},
             {DataType.ULINT, () => new UnsignedLongIntChecker()},
             {DataType.REAL, () => new RealChecker()},
             {DataType.LREAL, () => new LRealChecker()},
             {DataType.TIME, () => new TimeChecker()},
             {DataType.S5TIME, () => new S5TimeChecker()},
             {DataType.LTIME, () => new LTimeChecker()},
             {DataType.BOOL, () => new BoolChecker()},
             {DataType.CHAR, () => new CharChecker()},
             {DataType.WCHAR, () => new WCharChecker()},
             {DataType.STRING, () => new StringChecker()},
             {DataType.WSTRING, () => new WStringChecker()},
             {DataType.DATE, () => new DateChecker()},
             {DataType.DATE_AND_TIME, () => new DateAndTimeChecker()},
             {DataType.LTIME_OF_DAY, () => new LTimeOfDayChecker() },
             {DataType.TIME_OF_DAY, () => new TimeOfDayChecker() },
             {DataType.DTL, () => new DTLChecker()},
             {DataType.LDT, () => new LDTChecker()}

         };
      }

      /// <summary>
      /// Only the eight integer types plus REAL and LREAL qualify. For example, BYTE, TIME or
      /// STRING return null from GetInRangeAssertChecker even though GetCheckerBasedOnType handles
      /// them. The factories here build the same checker classes as the general table.
      /// </summary>
      private void InitInRangeAssert()
      {
         m_InRangeAssertValidators = new Dictionary<DataType, Func<ITypeChecker>>()
         {
             {DataType.INT, () => new IntegerChecker()},
             {DataType.SINT, () => new SignedIntChecker()},
             {DataType.DINT, () => new DoubleIntChecker()},
             {DataType.USINT, () => new UnsignedIntChecker()},
             {DataType.UINT, () => new UintChecker()},
             {DataType.UDINT, () => new UdIntChecker()},
             {DataType.LINT, () => new LongIntChecker()},
             {DataType.ULINT, () => new UnsignedLongIntChecker()},
             {DataType.REAL, () => new RealChecker()},
             { DataType.LREAL , () => new LRealChecker()}
         };
      }

      /// <summary>
      /// Custom checkers implement ICustomTypeChecker rather than ITypeChecker and exist only for
      /// the two string types. GetCustomChecker therefore returns null for every other type,
      /// including CHAR and WCHAR.
      /// </summary>
      private void InitCustom()
      {
         m_CustomTypeValidators = new Dictionary<DataType, Func<ICustomTypeChecker>>()
         {
             {DataType.STRING, () => new CustomStringChecker()},
             {DataType.WSTRING, () => new CustomWStringChecker()}
         };
      }

      /// <summary>
      /// Looks up the factory and invokes it. For example, DataType.UINT yields a new UintChecker,
      /// while any DataType outside the 28 listed in Init returns null.
      /// </summary>
      public ITypeChecker GetCheckerBasedOnType(DataType type)
      {
         if (!m_TypeValidators.ContainsKey(type))
         {
            return null;
         }
         return m_TypeValidators[type]();
      }

      public ITypeChecker GetInRangeAssertChecker(DataType type)
      {
         if (!m_InRangeAssertValidators.ContainsKey(type))
         {
            return null;
         }
         return m_InRangeAssertValidators[type]();
      }

      public ICustomTypeChecker GetCustomChecker(DataType type)
      {
         if (!m_CustomTypeValidators.ContainsKey(type))
         {
            return null;
         }
         return m_CustomTypeValidators[type]();
      }
   }
}
