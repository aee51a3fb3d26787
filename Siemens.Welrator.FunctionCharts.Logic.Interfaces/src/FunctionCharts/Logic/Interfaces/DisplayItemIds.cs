/*
 * Integer ids for display items, grouped by the kind of item in nested static classes. Several
 * groups reuse ids instead of defining their own.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces {
  using Siemens.Welrator.ES.Interfaces;
  using System;

  #region Constants
  public static class DisplayItemIds {
    public static class Task {
      public const int Name = 801;
      public const int Comment = 802;
    }

    public static class Catalog {
      /// <summary>
      /// Catalog.Name and Catalog.Comment reuse the Task ids 801 and 802, and Value.Name reuses 801
      /// as well, so one id names all of them.
      /// </summary>
      public const int Name = Task.Name;
      public const int Comment = Task.Comment;
      public const int Icon = 804;
      public const int HelpReference = 805;
      public const int TooltipHelpId = 806;
      public const int IconName = 809;
    }

    public static class Value {
      public const int Name = Task.Name;
    }

    public static class Type {
      public const int DataType = 807;
    }
  }
  #endregion
}
