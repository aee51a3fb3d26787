namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    using Siemens.Welrator.Testsuite.Common.OpcuaInjection;
    using IDataAccess = Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense.IDataAccess;
    using Part = Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse.Part;

    /// <summary>
    /// Xml Parsed Data
    /// </summary>
    internal class CacheItemSolution : AutoCompleteSolution<IDataAccess>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CacheItemSolution"/> class.
        /// </summary>
        /// <param name="access">The Data Access </param>
        internal CacheItemSolution(IDataAccess access)
            : base(access)
        {
        }

        /// <summary>
        /// Gets DisplayName from XmlData
        /// </summary>
        public override string Name
        {
            get
            {
                // Shown and sorted by DisplayName, but Matches compares against Name.
                return this.DataObject.DisplayName;
            }
        }

        /// <summary>
        /// Gets DisplayName from XmlData
        /// </summary>
        public override string SortName
        {
            get
            { 
                return this.DataObject.DisplayName;
            }
        }

        /// <summary>
        /// Gets DataType from XmlData.
        /// </summary>
        public override string Type
        {
            get
            {
                return this.DataObject.DataType;
            }
        }

        /// <summary>
        /// Gets AccessLevel from XmlData.
        /// </summary>
        public override string AccessLevel
        {
            get
            {
                return this.DataObject.AccessLevel;
            }
        }

        /// <summary>
        /// Gets Comment from XmlData.
        /// </summary>
        public override string Comment
        {
            get
            {
                return this.DataObject.Comment;
            }
        }

        /// <summary>
        /// Gets TagType from XmlData.
        /// </summary>
        public override string TagType
        {
            get
            {
                return this.DataObject.TagType;
            }
        }


        /// <summary>
        /// Checks whether this instance matches the specified input.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>true, if this instance matches for the specified input; otherwise, false.</returns>
        /// <exception cref="System.ArgumentNullException">input</exception>
        protected override bool Matches(AutoCompletionInput input)
        {
            // Null input throws rather than returning false.
            if (input == null)
            {
                throw new System.ArgumentNullException("input");
            }

            // Invalid symbolic input never matches.
            if (!input.Symbolic.IsValid)
            {
                return false;
            }

            // Only the last symbolic part is compared, so earlier parts of the typed path do not
            // restrict the match.
            Part inputPart = input.Symbolic.Parts.Last;
            // Case-insensitive prefix test against Name, not DisplayName; for example, identifier
            // tank matches Name Tank_Level.
            return this.DataObject.Name.StartsWith(inputPart.Identifier, System.StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
