/*
 * Holds one logical address suggestion: address, module name and a validity flag. Its text form
 * combines address and name and serves both as the chosen solution value and as the single "Name"
 * display property. Equality and hashing cover all three fields, and == and != use the same
 * comparison, so two separately created solutions with equal values compare equal. Factory methods
 * give a default empty solution and an invalid one that carries the raw text as its name.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Presentation
{
    internal class LaddrAutoCompleteSolution : IAutoCompleteSolution, IEquatable<LaddrAutoCompleteSolution>
    {
        public LaddrAutoCompleteSolution(uint laddr, string name, bool isValid = true)
        {
            Laddr = laddr;
            Name = name;
            IsValid = isValid;
        }


        public uint Laddr { get; }


        public string Name { get; }


        public bool IsValid { get; }


        public object Solution
        {
            // Returns the text form rather than the object, so the selected value is e.g. 256 "DI"
            // for address 256 and name DI.
            get { return this.ToString(); }
        }


        public IPropertyContainer DisplayData
        {
            get
            {
                // The property id "Name" matches the single column declared in
                // LaddrAutoCompleteDisplayInfo.
                var properties = new StandardPropertyAdapter<string>[]
                {
                    StandardPropertyAdapterFactory.ReadOnly("Name", ToString()).Build()
                };
                
                return new GenericPropertyContainer(properties);
            }
        }


        public bool IsIntermediate => false;
    

        public bool Equals(LaddrAutoCompleteSolution other)
        {
            return other != null &&
                   Laddr == other.Laddr &&
                   Name == other.Name &&
                   IsValid == other.IsValid;
        }


        /// <summary>
        /// Address 0 is left out and quotes are added only when an address precedes the name: (256,
        /// "DI") gives 256 "DI", (0, "DI") gives DI, (256, null) gives 256, (0, "") gives an empty
        /// string.
        /// </summary>
        public override string ToString()
        {
            var s = "";
            if (Laddr > 0) s +=  Laddr.ToString(); 
            if (!string.IsNullOrWhiteSpace(Name)) s += Laddr > 0 ? " \"" + Name + "\"" : Name;
            return s;
        }


        public override bool Equals(object obj) => Equals(obj as LaddrAutoCompleteSolution);


        public override int GetHashCode()
        {
            var hashCode = -1789907237;
            hashCode = hashCode * -1521134295 + Laddr.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
            hashCode = hashCode * -1521134295 + IsValid.GetHashCode();
            return hashCode;
        }


        /// <summary>
        /// The default comparer handles nulls before calling Equals, so two nulls are equal and
        /// null never equals an instance.
        /// </summary>
        public static bool operator ==(LaddrAutoCompleteSolution solution1, LaddrAutoCompleteSolution solution2) =>
            EqualityComparer<LaddrAutoCompleteSolution>.Default.Equals(solution1, solution2);


        public static bool operator !=(LaddrAutoCompleteSolution solution1, LaddrAutoCompleteSolution solution2) => !(solution1 == solution2);


        public static LaddrAutoCompleteSolution CreateDefault() => new LaddrAutoCompleteSolution(0, string.Empty, true);


        /// <summary>
        /// The address is 0, so ToString shows just the raw value, e.g. "70000".
        /// </summary>
        public static LaddrAutoCompleteSolution CreateInvalid(string value=null) => new LaddrAutoCompleteSolution(0, value, false);
    }
}
