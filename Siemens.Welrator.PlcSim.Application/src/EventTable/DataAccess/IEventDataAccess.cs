/*
 * Contract for reaching one event row and its core object, with changes passed to Update along
 * with an optional undo text, and disposal.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Proto = Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;

namespace Siemens.Welrator.PlcSim.Application.EventTable.DataAccess
{
    internal interface IEventDataAccess
        : System.IDisposable
    {
        Proto.EventRow EventRow { get; }

        ICoreObject CoreObject { get; }

        void Update(System.Action update, MultiLanguageString undoText = null);
    }
}
