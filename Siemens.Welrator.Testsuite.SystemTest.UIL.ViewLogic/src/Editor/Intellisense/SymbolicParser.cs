using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
  using _Parse = Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse;

  /// <summary>
  /// Represents inforamtion about symbolic elements within a text. 
  /// </summary>
  /// <remarks>
  /// This class is responsible for parsing symbolic elements.
  /// It can for example be used to split input like '"Object Name"[3,2]' or '"Object Name"[3,other."Object Name"."with some index"]' into parts.
  /// </remarks>
  internal class SymbolicInfo
  {
    /// <summary>
    /// Gets the text which was used as input for parsing.
    /// </summary>
    internal string Text { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the parsing was successful.
    /// </summary>
    internal bool IsValid { get; private set; }

    /// <summary>
    /// Gets the parts of the input in a parsed form.
    /// </summary>
    internal _Parse.PartList Parts { get; private set; }

    /// <summary>
    /// Gets the count of the objects parts.
    /// </summary>
    internal int Level
    {
      get
      {
        // Parse always passes a list, so 0 here only comes from an instance built with null parts.
        if (Parts == null)
        {
          return 0;
        }

        return Parts.Count;
      }
    }

    /// <summary>
    /// Initializes a new instance.
    /// </summary>
    /// <param name="input">The input text.</param>
    /// <param name="isValid">Indicates whether the parsing was successful.</param>
    /// <param name="parts">The parsed paarts of the input.</param>
    /// <remarks>
    /// Although the passed text is not changed while parsing it can be valid or not valid.
    /// */PlannedItems[TC] with index 0,1,2,... are valid. 
    /// *PlannedItemsTC]/[TC]*, "*PlannedItemsTC*"*[TC]*[*PlannedItemsTC*]*, *PlannedItemsTC], "*PlannedItemsTC, "PlannedItemsTC] and '"PlannedItemsTC"]PlannedItemsTC' are not valid items.
    /// </remarks>
    internal SymbolicInfo(string input, bool isValid, _Parse.PartList parts)
    {
      Text = input;
      IsValid = isValid;
      Parts = parts;
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    /// <remarks>
    /// This method returns the string representation of the parts added by '.' in between.
    /// One exception: if there is a string with a '.' inside this character is replaced by '.' again.
    /// '"P.C.3.XX [  buggy   |"DB "" P""".aa [ 3 , 1]'.ToString() -> '"P.C.3.XX [  buggy   |"."DB "" P""|.aa [ 3 , 1]'
    /// </remarks>
    public override string ToString()
    {
      if (Parts == null)
      {
        // Empty when Parts is null; otherwise each part's text is joined with '.' in between.
        return string.Empty;
      }

      return string.Join(".", Parts.Select(part => part.ToString()).ToArray());
    }
  }

  /// <summary>
  /// This class searches in symbolic expressions.
  /// </summary>
  /// <remarks>
  /// The class splits symbolic expressions by different information.
  /// The symbolic expression can have the following form 
  /// *'s.'"SD p"[2,new."PlannedItemsTC"."varid"b" "[3]].r. , "s". r . .t[2,a.b]'*
  /// can be spited into 'Object Name'[Index].
  /// Object Name can be '"DB Tc"' or 'A'.
  /// The index in brackets can be a value '1' or an expression 'DB'. The expression can be any symbolic too.
  /// '1', 'DB', 'new."PlannedItemsTC".*varid"b" ""[3]]', 'b"s d . b "".t' and 'a.b' are registered and can be searched.
  /// 'a.b' is in result of '"s". r . .t[2,a.b] and not 'a' or 'b' as you may expect.
  /// 'PlannedItemsTC' and '"b" ""[3]]' are not in the object parts list because this are quoted object names.
  /// The parsing is case-sensitive.
  /// </remarks>
  internal class SymbolicParser
  {
    /// <summary>
    /// Parse a text which can be symbolic.
    /// </summary>
    /// <param name="text">The text which is potentially symbolic expression.</param>
    /// <returns>Returns the information objecta about the parsed text.</returns>
    /// <exception cref="System.ArgumentNullException"><paramref name="text"/> is null.</exception>
    /// <remarks>
    /// Search is made to find all possible object parts first.
    /// If there is at least one object part identified the search continues for the index part.
    /// The search for the index part is only done for the last object part.
    /// </remarks>
    internal static SymbolicInfo Parse(string text)
    {
      if (text == null)
      {
        throw new ArgumentNullException(nameof(text));
      }

      bool isValid = true;

      List<_Parse.Part> parts = new List<_Parse.Part>();

      // Each quote toggles string mode. Inside quotes, '[', ']' and '.' do not count. A doubled
      // quote toggles twice and stays inside the string.
      bool isInValueString = false;

      // Nesting depth keeps dots inside an index from splitting: 'a[x.y].b' gives the parts
      // 'a[x.y]' and 'b'.
      int bracketLevel = 0;
      int begin = 0;

      int i;

      for (i = 0; i < text.Length; i++)
      {
        switch (text[i])
        {
          case '"':
            isInValueString = !isInValueString;
            break;

          case '[':
            if (!isInValueString)
            {
              bracketLevel++;
            }

            break;

          case ']':
            if (!isInValueString)
            {
              bracketLevel--;
            }

            break;

          case '.':
            if (!isInValueString && bracketLevel == 0)
            {
              // Each top-level dot ends the segment begun after the previous one. Empty segments
              // such as those in 'a..b' are parsed too.
              if (!ParsePart(text.Substring(begin, i - begin), parts))
              {
                isValid = false;
              }

              begin = i + 1;
            }

            break;
        }

        // A ']' without a matching '[' marks the result invalid, but scanning goes on so every
        // segment still becomes a part. An unclosed '[' does not set invalid here.
        if (bracketLevel < 0)
        {
          isValid = false;
        }
      }

      // Parse the last object which was not added within the string iteration because it could not be identified as object within the loop.
      if (begin <= text.Length)
      {
        if (!ParsePart(text.Substring(begin, i - begin), parts))
        {
          isValid = false;
        }
      }

      _Parse.PartList partList = new _Parse.PartList(parts);

      return new SymbolicInfo(text, isValid, partList);
    }

    /// <summary>
    /// Parses a part of an expression.
    /// </summary>
    /// <param name="input">The text which possibly contains a part like '"With strange .  . . in it" [Can look strange], just normal, other is it ["WA [LL."]'.</param>
    /// <param name="list">The List to which the result of ParseIt is added.</param>
    /// <returns>True the parsing was successfull.</returns>
    private static bool ParsePart(string input, List<_Parse.Part> list)
    {
      bool isQuoted = false;
      string name = string.Empty;

      bool isInValueString = false;

      bool isValid = true;

      // Index which indicates that the string end was not reached but the text was identified.
      bool foundArrayAccess = false;

      int pos = 0;

      if (pos < input.Length)
      {
        if (input[pos] == '"')
        {
          // A leading quote marks a quoted name; the name text starts after it.
          isQuoted = true;
          pos++;
        }
      }

      int i;

      for (i = pos; i < input.Length; i++)
      {
        switch (input[i])
        {
          // In a quoted name the first quote closes the name, and from then on isInValueString
          // means "name closed". A quote inside an unquoted name is invalid.
          case '"':
            if (isInValueString)
            {
              isValid = false;
            }
            else
            {
              if (isQuoted)
              {
                name = input.Substring(pos, i - pos);

                isInValueString = true;
              }
              else
              {
                isValid = false;
              }
            }

            break;

          // After a closed quoted name, '[' starts the index. In an unquoted name the name ends at
          // '['. Inside an open quoted name '[' stays part of the name.
          case '[':
            if (isInValueString)
            {
              foundArrayAccess = true;
            }
            else
            {
              if (!isQuoted)
              {
                name = input.Substring(pos, i - pos);

                isInValueString = true;
                foundArrayAccess = true;
              }
            }

            break;

          // Once the name is closed, any character other than '[' is invalid. Even a space counts,
          // so '"A" [1]' is invalid while '"A"[1]' is valid.
          default:
            if (isInValueString)
            {
              isValid = false;
            }

            break;
        }

        // Stops at the first '[' after the name or at the first error; i then points at that
        // character.
        if (!isValid || foundArrayAccess)
        {
          break;
        }
      }

      // No Identified text found up to this point. Object name is not quoted.
      if (!isInValueString)
      {
        name = input.Substring(pos, i - pos);
      }

      // When an index was found, pos now points at its '[', where the array scan begins.
      pos = i;

      // If this index was set the string end was not reached but the text was identified.
      // These is an additional array access part at the end.

      _Parse.ArrayAccess arrayAccess;

      // The index is scanned only when the name is valid and '[' was found; otherwise arrayAccess
      // stays null.
      isValid = GetRemainingString(input, isValid, foundArrayAccess, pos, out arrayAccess);

      _Parse.Part myPart = new _Parse.Part(name, isQuoted, arrayAccess);

      // The part is added even when invalid, so Parts holds one entry per top-level segment.
      list.Add(myPart);

      return isValid;
    }

    /// <summary>
    /// Analyze the remaining string.
    /// </summary>
    /// <param name="input">The origin input.</param>
    /// <param name="isValid">Index which tells whether the parsing was ok.</param>
    /// <param name="foundArrayAccess">Is the array access index set.</param>
    /// <param name="selStart">The position of the selection start.</param>
    /// <param name="arrayAccess">The parsed remaining part.</param>
    /// <returns>True if the current state is vaild.</returns>
    private static bool GetRemainingString(string input, bool isValid, bool foundArrayAccess, int selStart, out _Parse.ArrayAccess arrayAccess)
    {
      arrayAccess = null;

      // If either flag is false, arrayAccess stays null and isValid is returned unchanged.
      if (isValid & foundArrayAccess)
      {
        var remainingString = selStart < input.Length ? input.Substring(selStart, input.Length - selStart) : string.Empty;
        isValid = ScanArrayAccess(remainingString, out arrayAccess);
      }

      return isValid;
    }

    /// <summary>
    /// Parse the part which signals that the array access is used for the given object.
    /// </summary>
    /// <param name="input">The text which possibly contains something like '[5, Other."Name .] ."Index"]'.</param>
    /// <param name="result">Gets the parsed array access.</param>
    /// <returns>True if the parsing was complete.</returns>
    private static bool ScanArrayAccess(string input, out _Parse.ArrayAccess result)
    {
      // Holds one trimmed string per index entry. Nested brackets and quoted text stay inside an
      // entry: '[3, a.b]' gives "3" and "a.b", and '[1][2]' gives "1" and "2".
      List<string> arrayAccess = new List<string>(8);

      bool isValid = true;

      bool isInValueString = false;

      int openBrackets = 0;
      int selStart = 0;

      int i;

      for (i = selStart; i < input.Length; i++)
      {
        switch (input[i])
        {
          case '"':
            isInValueString = !isInValueString;
            break;

          case '[':
            if (!isInValueString)
            {
              // Only an outermost '[' starts a new entry.
              if (openBrackets == 0)
              {
                selStart = i + 1;
              }

              openBrackets++;
            }

            break;

          case ']':
            if (!isInValueString)
            {
              openBrackets--;

              // Closing the outermost bracket ends the current entry: '[2,x[1]]' gives "2" and
              // "x[1]".
              if (openBrackets == 0)
              {
                string part = input.Substring(selStart, i - selStart);
                arrayAccess.Add(part.Trim());
                selStart = i + 1;
              }
              else if (openBrackets < 0)
              {
                isValid = false;
              }
            }

            break;

          case ',':
            // Commas split entries only at depth 1, so 'x[1,2]' inside an index stays one entry.
            if (!isInValueString && openBrackets == 1)
            {
              string part = input.Substring(selStart, i - selStart);
              arrayAccess.Add(part.Trim());
              selStart = i + 1;
            }

            break;

          default:
            // Outside all brackets, any other character is invalid, including a space between ']['
            // or text after the last ']'.
            if (openBrackets == 0)
            {
              isValid = false;
            }

            break;
        }

        if (!isValid)
        {
          break;
        }
      }

      // Also runs after a break. While brackets are still open, the text up to i is kept as a
      // partial entry: '[3, ab' gives "3" and "ab".
      GetLastAccessPart(input, openBrackets, selStart, i, arrayAccess);

      result = new _Parse.ArrayAccess(arrayAccess);

      return isValid;
    }

    /// <summary>
    /// Gets the last array access part.
    /// </summary>
    /// <param name="input">The origin input.</param>
    /// <param name="openBrackets">The count of open brackets</param>
    /// <param name="selStart">The position of the selection start.</param>
    /// <param name="selEnd">The position of the selection end.</param>
    /// <param name="arrayAccess">The collection to which the parsed last part will be added.</param>
    private static void GetLastAccessPart(string input, int openBrackets, int selStart, int selEnd, ICollection<string> arrayAccess)
    {
      // Nothing is added when all brackets are closed.
      if (openBrackets > 0)
      {
        string part = input.Substring(selStart, selEnd - selStart);
        arrayAccess.Add(part.Trim());
      }
    }
  }
}
