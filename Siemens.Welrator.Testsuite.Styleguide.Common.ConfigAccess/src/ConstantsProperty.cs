namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    /// <summary>
    /// The keys of a rule's attributes as the rule engine (028) reads them: the rule's properties,
    /// its additional properties and the data of the object it is run on (TargetData).
    /// </summary>
    public static class ConstantsProperty
    {
        public const string Name = "Name";
        public const string Type = "Type";
        public const string Enabled = "Enabled";
        public const string ObjectSelector = "ObjectSelector";
        public const string Target = "Target";
        public const string Category = "Category";
        public const string Comment = "Comment";
        public const string ViolationCondition = "ViolationCondition";
        public const string Value = "Value";
        public const string MatchType = "MatchType";
        public const string Context = "Context";
        public const string Casing = "Casing";
        public const string Property = "Property";
        public const string TargetData = "TargetData";
        public const string AdditionalProperties = "AdditionalProperties";
        public const string AdditionalProperty = "AdditionalProperty";
    }
}
