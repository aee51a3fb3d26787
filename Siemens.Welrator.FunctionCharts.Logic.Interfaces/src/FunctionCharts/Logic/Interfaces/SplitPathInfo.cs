namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;
   using System.Collections.Generic;

   /// <summary>
   /// Provides name and type information about a path.
   /// </summary>
   public struct SplitPathInfo
   {
      /// <summary>
      /// Constructs a new instance of the <see cref="SplitPathInfo"/> struct.
      /// </summary>
      /// <param name="parts">A list containing all path segments.</param>
      /// <param name="nodeTypes">A list containing the content types of the nodes.</param>
      /// <param name="absolute">True for a path that starts at the root node. This can be used only if the collection contains at least one element.</param>
      public SplitPathInfo(IReadOnlyList<String> parts, IReadOnlyList<LogicalPathNodeType> nodeTypes, Boolean absolute)
      {
         // The lists are stored as passed, without copying, so later changes to a mutable backing
         // list show up here. default(SplitPathInfo) has null Parts and NodeTypes and Absolute
         // false.
         this.Parts     = parts;
         this.NodeTypes = nodeTypes;
         this.Absolute  = absolute;
      }

      /// <summary>
      /// Determines if the path begins at the root node.
      /// </summary>
      public Boolean Absolute { get; }

      /// <summary>
      /// List containing information about the meaning of the nodes.
      /// </summary>
      public IReadOnlyList<LogicalPathNodeType> NodeTypes { get; }

      /// <summary>
      /// List containing all path segments.
      /// </summary>
      public IReadOnlyList<String> Parts  { get; }
   }
}
