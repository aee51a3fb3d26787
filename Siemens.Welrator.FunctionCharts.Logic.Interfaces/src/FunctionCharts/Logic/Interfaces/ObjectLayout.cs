namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   /// <summary>
   /// Provides information about the layout of a program, block or other objects.
   /// </summary>
   public class ObjectLayout
   {
      #region Constructors

      /// <summary>
      /// Constructs a new instance of the <see cref="ObjectLayout"/> class representing a built-in layout.
      /// </summary>
      public ObjectLayout(string name)
      {
         // A built-in layout has no description, so it equals another built-in layout only if that
         // layout's description is null as well.
         m_Type = EditorLayoutType.BuiltIn;
         m_Name = name;
      }

      /// <summary>
      /// Constructs a new instance of the <see cref="ObjectLayout"/> class.
      /// </summary>
      /// <param name="type">The type of the layout.</param>
      /// <param name="name">A unique name of the layout.</param>
      /// <param name="description">A detailed information about the layout.</param>
      public ObjectLayout(EditorLayoutType type, string name, string description)
      {
         m_Type = type;
         m_Name = name;
         m_Description = description;
      }
      #endregion

      #region Public Properties

      /// <summary>
      /// Gets the type of the layout providing more detailed information about the semantics of the name.
      /// </summary>
      public EditorLayoutType LayoutType
      {
         get { return m_Type; }
      }

      /// <summary>
      /// Gets the name of the layout unique in their scope.
      /// </summary>
      public string LayoutName
      {
         get { return m_Name; }
      }

      /// <summary>
      /// Gets the user provided description of the layout.
      /// </summary>
      /// <remarks>
      /// This is the name of the layout from the components configuration.
      /// </remarks>
      public string Description
      {
         get { return m_Description; }
      }
      #endregion

      #region Object Overrides

      /// <inheritdoc />
      public override bool Equals(object obj)
      {
         ObjectLayout other = obj as ObjectLayout;
         // Uses ordinal string comparison on all three fields. The class is not sealed, so a
         // derived instance with the same fields compares equal.
         return other != null && other.m_Type == m_Type && other.m_Name == m_Name && other.m_Description == m_Description;
      }

      /// <inheritdoc />
      public override int GetHashCode()
      {
         // Consistent with Equals: null strings contribute 0, e.g. a built-in layout hashes as its
         // type hash XOR its name hash.
         return m_Type.GetHashCode() ^ (m_Name?.GetHashCode() ?? 0) ^ (m_Description?.GetHashCode() ?? 0);
      }
      #endregion

      #region Private Fields

      private readonly EditorLayoutType m_Type;
      private readonly string m_Name;
      private readonly string m_Description;

      #endregion
   }
}
