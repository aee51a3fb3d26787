namespace Siemens.Welrator.Testsuite.Common.Entity
{
    /// <summary>
    /// Defines the delegate to handle <c>ScopeChanged</c> event.
    /// </summary>
    public delegate void ScopeChangedEventHandler(object sender, ScopeChangedEventArgs e);

    /// <summary>
    /// Defines the delegate to handle <c>PropertyChanged</c> event.
    /// </summary>
    public delegate void TestsuitePropertyChangedEventHandler(object sender, PropertyChangedEventArgs e);

    /// <summary>
    /// Defines the delegate to handle <c>ChildrenAdded</c> event.
    /// </summary>
    public delegate void ChildrenAddedEventHandler(object sender, ChildrenAddedEventArgs e);

    /// <summary>
    /// Defines the delegate to handle <c>ChildrenRemoved</c> event.
    /// </summary>
    public delegate void ChildrenRemovedEventHandler(object sender, ChildrenRemovedEventArgs e);
}
