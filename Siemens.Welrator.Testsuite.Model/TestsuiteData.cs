namespace Siemens.Welrator.Testsuite.Model
{
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.Meta;

    /// <summary>
    /// The attribute set of a test suite object whose attributes are named by the application that stores it
    /// (test case text, meta information, scope settings, ...).
    /// </summary>
    public interface ITestsuiteExpandoAttributes : IAttributeSet
    {
    }

    /// <summary>
    /// The core-object type of test suite objects. Its name and attributes come from the core attributes; the
    /// application-specific content is in <see cref="ITestsuiteExpandoAttributes"/>; the execution scope (the
    /// PLC or folder a test runs against) is the relation <see cref="ExecutionScopeRelation"/>.
    /// </summary>
    public static class TestsuiteData
    {
        public const string FullName = "Siemens.Welrator.Testsuite.Model.TestsuiteData";

        public static readonly TypeId TypeId = new TypeId(9201);

        public static readonly RelationId ExecutionScopeRelation = new RelationId(9202);

        /// <summary>
        /// Creates a test suite object below <paramref name="parent"/>.
        /// </summary>
        public static ICoreObject CreateInstance(ICoreContext context, ICoreObject parent, ICreateParams createParams)
        {
            var meta = (CoreMetaInfo)context.Meta;
            IObjectTypeInfo type = meta.GetObjectType(FullName) ?? meta.RegisterObjectType(TypeId, FullName);
            return context.CreateInstance(type, parent, createParams);
        }
    }
}
