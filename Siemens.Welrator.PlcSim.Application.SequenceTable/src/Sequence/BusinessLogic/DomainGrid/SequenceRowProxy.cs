/*
 * Abstract base for sequence-table row proxies. It forwards the grid collection to RowProxy and
 * requires each subclass to supply EnsureEmptyRowExists.
 */
using System;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common.Presentation.DomainGrid;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.DomainGrid
{
    public abstract class SequenceRowProxy<T> : RowProxy<T> where T : class, IDomainGridObject,
        IDomainGridObjectEvents, IServiceProvider, IPropertyContainer
    {
        protected abstract void EnsureEmptyRowExists();

        protected SequenceRowProxy(IDomainGridObjectCollection grid) : base(grid)
        {
        }
    }
}
