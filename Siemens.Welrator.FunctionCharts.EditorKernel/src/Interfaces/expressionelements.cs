/*
 * Declares the element interfaces the editors work with. IEL is the base: a disposable service
 * provider with a name, test hooks, typed attributes, validation, command info and a change event.
 * The branch, collection, connection and connector interfaces build on it.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
    public interface IEL : IDisposable, IServiceProvider
    {
        event EventHandler<ELModificationsEventArgs> ObjectChanged;
        string Name { get; }
        string TestName { get; }
        string TestId { get; }
        string TestValue { get; }
        bool IsDeleted { get; }

        void VisibilityChanged(bool visible);
        object GetSelectionObject();
        IEL GetChart();
        /// <summary>
        /// The caller chooses the result type T, and registerOnlyIfVisible is passed through to the
        /// implementation.
        /// </summary>
        T GetAttribute<T>(string name, bool registerOnlyIfVisible);
        void SetAttribute(string name, object value);
        bool ValidateAttribute(string name, object value, ref ValidationInfo validation);
        string[] GetAttributeExtensions(string name);
        AttributeProperties GetAttributeProperties(string name);
        void GetCommandInfo(string commandId, out CommandInfo commandInfo);
        object GetGraphicsAttributes(string hint);
    }

    public interface IELBranch : IELElement
    {
        IList<IELSequence> Sequences { get; }
    }

    public interface IELCollection : IEnumerable<IEL>, IDisposable
    {
        int EstimatedSize { get; }
        event EventHandler<CollectionChangedEventArgs> CollectionChangedEvent;

    }

    public interface IELConnection : IEL
    {
        bool LeftNegation { get; }
        bool RightNegation { get; }
        /// <summary>
        /// Nullable, so a connection can report true, false or no value at all.
        /// </summary>
        bool? OnlineValue { get; }
        bool HasProperties { get; }

        /// <summary>
        /// Declares two pairs of getters: the plain left and right connectors, and their ForMargin
        /// variants.
        /// </summary>
        IELConnector GetLeftConnector();
        IELConnector GetRightConnector();
        IELConnector GetLeftConnectorForMargin();
        IELConnector GetRightConnectorForMargin();
        IELObjectLayout GetLayout();
        event EventHandler<EventArgs> ConnectionChangedEvent;
    }

    public interface IELConnector : IELObject
    {
        bool CanConnect(IELConnector target, IELConnection connection, bool replace);
        object GetTargetObject(bool remoteOnly);
        CommonGlobals.SfcContactType GetSfcContactTypes();
        IList<string> GetSfcContacts();
    }
}
