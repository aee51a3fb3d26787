/*
 * Pairs a root address with an optional list of sibling addresses. The one-argument constructor
 * leaves Siblings null.
 */
using System.Collections.Generic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.BusinessLogic
{
    class TagStruct
    {
        public TagStruct(IAddress root)
        {
            Root = root;
        }

        public TagStruct(IAddress root, List<IAddress> siblings)
        {
            Root = root;
            Siblings = siblings;
        }

        public IAddress Root { get; set; }
        public List<IAddress> Siblings { get; set; }
    }
}
