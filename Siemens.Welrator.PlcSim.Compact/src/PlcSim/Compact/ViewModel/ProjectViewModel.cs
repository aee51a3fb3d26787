/*
 * Holds a project name that starts as a fixed placeholder text.
 */
using System;

namespace PlcSim.Compact.ViewModel
{
    class ProjectViewModel
    {
        public ProjectViewModel()
        {
            Name = "<No Project>";
        }
        public String Name { get; set; }
    }
}
