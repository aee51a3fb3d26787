namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;
   using Siemens.Automation.Basics;
   using Siemens.Automation.Basics.DataBinding;

   /// <summary>
   /// Provides display information about a task.
   /// </summary>
   public class TaskDisplayItem : IDisplayItem, IObjectInfo
   {
      #region Private Fields

      private readonly String m_Id;
      private readonly MultiLanguageString m_Name;
      private readonly MultiLanguageString m_Comment;
      #endregion

      #region Public Properties

      /// <summary>
      /// Gets the task name in the language suitable for current culture.
      /// </summary>
      public MultiLanguageString Name
      {
         get { return m_Name; }
      }

      /// <summary>
      /// Gets the task description.
      /// </summary>
      public MultiLanguageString Comment
      {
         get { return m_Comment; }
      }

      #endregion

      #region Constructors

      /// <summary>
      /// Constructs a new instance of the <see cref="TaskDisplayItem"/> class.
      /// </summary>
      /// <param name="id">An unique identifier of that display item.</param>
      /// <param name="comment">The task comment.</param>
      public TaskDisplayItem(String id, MultiLanguageString comment)
         : this(id, (MultiLanguageString)id, comment)
      {
      }

      /// <summary>
      /// Constructs a new instance of the <see cref="TaskDisplayItem"/> class.
      /// </summary>
      /// <param name="id">An unique identifier of that display item.</param>
      /// <param name="name">The task name.</param>
      /// <param name="comment">The task comment.</param>
      public TaskDisplayItem(String id, MultiLanguageString name, MultiLanguageString comment)
      {
         // The two-argument form passes the id as the name as well, so it too rejects a null id.
         if (id == null)
         {
            throw new ArgumentNullException("id");
         }

         // Cast to Object so that the test compares references and bypasses any == operator that
         // MultiLanguageString defines.
         if ((Object)name == null)
         {
            throw new ArgumentNullException("name");
         }

         m_Id = id;
         m_Name = name;
         // The comment may be null.
         m_Comment = comment;
      }
      #endregion

      #region Object Overrides

      /// <inheritdoc />
      public override String ToString()
      {
         return String.Format("{0}({1})", this.GetType().Name, m_Id);
      }
      #endregion

      #region IDisplayItem Implementation

      /// <inheritdoc />
      public String Id
      {
         get { return m_Id; }
      }

      /// <inheritdoc />
      public IDisplayItemCollection GetSubItems()
      {
         return null;
      }

      /// <inheritdoc />
      public Int32 TypeId => 2;

      /// <inheritdoc />
      public event EventHandler<EventArgs> ObjectChangedEvent
      {
         // The item never changes, so handlers are dropped and the event never fires.
         add { }
         remove { }
      }

      /// <inheritdoc />
      public virtual Object GetPropertyValue(Int32 id)
      {
         switch (id)
         {
            case 801:
            {
               // The name is returned as its text, while the comment is returned as the
               // MultiLanguageString itself, possibly null. Other ids yield null.
               return m_Name.ToString();
            }

            case 802:
            {
               return m_Comment;
            }
         }

         return null;
      }

      #endregion
   }
}
