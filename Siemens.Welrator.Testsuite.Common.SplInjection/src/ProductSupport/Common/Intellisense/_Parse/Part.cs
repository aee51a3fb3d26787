/*
 * Represents one parsed segment: an identifier, whether it was written in double quotes, and an
 * optional list of array indices. ToString rebuilds the text form from these three values.
 */
using System.Text;
using System.Linq;


namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse
{
  public class Part
  {
    public bool HasQuotes { get; private set; }

    public string Identifier { get; private set; }

    public ArrayAccess ArrayAccess { get; private set; }

    public bool IsArrayAccess
    {
      get
      {
        return this.ArrayAccess != null;
      }
    }

    /// <summary>
    /// A part is empty only when it has no quotes, no array access and a null or empty identifier,
    /// so a quoted empty name such as "" is not empty.
    /// </summary>
    public bool IsEmpty
    {
      get
      {
        if (this.HasQuotes)
          return false;
        if (this.IsArrayAccess)
          return false;
        return string.IsNullOrEmpty(this.Identifier);
      }
    }

        public Part(string identifier, bool hasQuotes, ArrayAccess arrayAccess)
        {
            this.Identifier = identifier;
            this.HasQuotes = hasQuotes;
            this.ArrayAccess = arrayAccess;
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (this.HasQuotes)
                stringBuilder.Append('"').Append(this.Identifier).Append('"');
            else
                stringBuilder.Append(this.Identifier);
            // Example: identifier Motor, quoted, with indices 1 and 2, gives "Motor"[1, 2]. An
            // ArrayAccess with no items still appends [].
            if (this.ArrayAccess != null)
                stringBuilder.Append('[').Append(string.Join(", ", this.ArrayAccess.ToArray<string>())).Append(']');
            return stringBuilder.ToString();
        }
    }
}
