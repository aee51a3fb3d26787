using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Represents a URuntimeGroup
    /// </summary>
    internal struct URuntimeGroup
    {
        #region private members

        /// <summary>
        /// The IDomainObject corresponding to this URuntimeGroup
        /// </summary>
        private readonly IDomainObject m_RuntimeGroup;

        /// <summary>
        /// The UChart to which this URuntimeGroup belongs
        /// </summary>
        private readonly UChart m_Chart;

        /// <summary>
        /// The id of this URuntimeGroup
        /// </summary>
        private readonly ushort m_Id;

        /// <summary>
        /// To store the custom attributes at the RTG. 
        /// </summary>
        private ICustomAttributeSet TargetAttributes
        {
            // Reads and writes of the time slice settings below all go through this attribute set
            // of the task.
            get
            {
                return this.m_RuntimeGroup.GetCustomAttributeSet(DomainObjectIds.Common.AttributeSets.TargetAttributes);
            }
        }
        #endregion
        /// <summary>
        /// Returns a collection of all the Function blocks associated with this URuntimeGroup
        /// </summary>
        public IEnumerable<IDomainObject> AssociatedBlocks
        {
            get
            {
                return m_RuntimeGroup.EnumerateLinkedObjects(DomainObjectIds.Task.Relations.AssociatedStatements);
            }
        }

        /// <summary>
        /// Returns the id of this URuntimeGroup
        /// </summary>
        public ushort Id
        {
            get
            {
                return m_Id;
            }
        }

        /// <summary>
        /// Gets or sets the assigned Sinamics time slice Id.
        /// </summary>
        public int AssignedSinamicsTimeSliceId
        {
            get
            {
                // The stored value must be a boxed int; otherwise the cast throws.
                object timeSliceId = TargetAttributes.GetAttribute(SinamicsTargetAttributes.s_RunsInTimeSliceId);
                if (timeSliceId == null)
                {
                    //Default is EXE-DP
                    return RtgTimeSliceSettings.s_DefaultTimeSliceId;
                }
                else
                {
                    return (int)timeSliceId;
                }
            }
            set
            {
                TargetAttributes.SetAttribute(
                    SinamicsTargetAttributes.s_RunsInTimeSliceId, value);
            }
        }

        /// <summary>
        /// Gets or sets the parameter number and index of the runtime group, which controls
        /// if the runtime group in an adv-time-slice shall run now or not. The data type is re295.R
        /// </summary>
        public Tuple<int, int> AssignedSinamicsTsgCfgParamNum
        {
            get
            {
                object assocTimesliceParamNoObj = TargetAttributes.GetAttribute(SinamicsTargetAttributes.s_AssocTimeSliceParamNum);
                object assocTimesliceParamIdxObj = TargetAttributes.GetAttribute(SinamicsTargetAttributes.s_AssocTimeSliceParamIdx);

                // Only the number is checked for presence. If it is set, the index must be set as
                // well, as the setter does; otherwise the unboxing of null throws.
                if (assocTimesliceParamNoObj == null)
                {
                    return new Tuple<int, int>(0, 0);
                }
                else
                {
                    int assocTimesliceParamNo = (int)assocTimesliceParamNoObj;
                    int assocTimesliceParamIdx = (int)assocTimesliceParamIdxObj;
                    return new Tuple<int, int>(assocTimesliceParamNo, assocTimesliceParamIdx);
                }
            }
            set
            {
                // Number and index are always written together.
                TargetAttributes.SetAttribute(SinamicsTargetAttributes.s_AssocTimeSliceParamNum, value.Item1);
                TargetAttributes.SetAttribute(SinamicsTargetAttributes.s_AssocTimeSliceParamIdx, value.Item2);
            }
        }

        /// <summary>
        /// Gets a string representing the id of the runtime group.
        /// </summary>
        public string RuntimeGroupId
        {
            get
            {
                var paramnum = this.AssignedSinamicsTsgCfgParamNum;
                var left = paramnum.Item1.ToString();
                var right = paramnum.Item2.ToString();

                // For example, number 1234 with index 5 gives "1234.5"; if nothing is assigned,
                // the result is "0.0".
                return left + "." + right;
            }
        }

        #region Scenarios

        /// <summary>
        /// The public constructor of URuntimeGroup.
        /// </summary>
        /// <param name="task">The Task corresponding to this URuntimeGroup</param>
        /// <exception cref="System.ArgumentException">In case the payload's type is not Task</exception>
        public URuntimeGroup(IDomainObject task)
        {
            // A null task fails on GetObjectType before this check.
            if (task.GetObjectType().Id != DomainObjectIds.Task.Type)
                throw new ArgumentException("DomainObject must be a Task!");

            m_RuntimeGroup = task;
            // A group built through this constructor always has id 0.
            m_Id = 0;
            // Takes the first chart linked to the task; First throws if the task has none.
            m_Chart = new UChart(task.EnumerateLinkedObjects(DomainObjectIds.Task.Relations.AssociatedPrograms).First());
        }

        /// <summary>
        /// A private constructor of URuntimeGroup.
        /// </summary>
        /// <param name="task">The Task corresponding to this URuntimeGroup</param>
        /// <param name="uChart">The UChart to which this URuntimeGroup belongs to</param>
        /// <param name="id">Id of this URuntimeGroup</param>
        private URuntimeGroup(IDomainObject task, UChart uChart, ushort id)
        {
            m_RuntimeGroup = task;
            m_Chart = uChart;
            m_Id = id;
        }

        /// <summary>
        /// Creates a new RTG Task at the Resource level
        /// </summary>
        /// <param name="resource">The Resource to create the RTG under</param>
        /// <param name="rtgName">The name of the RTG</param>
        /// <returns>IDomainObject corresponding to the created RTG</returns>
        public static IDomainObject CreateNewRtg(IDomainObject resource, string rtgName)
        {
            ObjectParams cpo = new ObjectParams(DomainObjectIds.Task.Type);
            cpo[DomainObjectIds.Common.Attributes.Name] = rtgName;
            // The name is the caller's rtgName, while the comment is always the fixed runtime
            // group text (a string attribute: its text in the project's default language).
            cpo[DomainObjectIds.Task.Attributes.Comment] = "RuntimeGroup";
            return resource.CreateChild(cpo).Object;
        }

        /// <summary>
        /// Creates and returns a URuntimeGroup for this UChart
        /// </summary>
        /// <param name="uChart">UChart whose URuntimeGroup is required</param>
        /// <param name="rtgName">The name of New RTG in case it needs to be created</param>
        /// <returns>The URuntimeGroup for the UChart</returns>
        public static URuntimeGroup GetOrCreateRuntimeGroup(UChart uChart, string rtgName)
        {
            IDomainObject resource = uChart.ResourceObject;

            if (resource == null)
                throw new ArgumentException("Resource must be provided!");

            // A Task with this name is reused if one exists, so repeated calls with the same name
            // return the same group. The id is always 0.
            IDomainObject rtg = resource.LookupChild(new int[] { DomainObjectIds.Task.Type }, rtgName);
            if (rtg == null)
                rtg = CreateNewRtg(resource, rtgName);

            return new URuntimeGroup(rtg, uChart, 0);
        }

        /// <summary>
        /// Assigns the RTG Task to the chart.
        /// </summary>
        /// <remarks>
        /// This is similar to what we do in saving the new chart and adding a child to the resource in MCDParam.cpp or within CreateRunTimeGrpSetting(), but more precise with links
        /// </remarks>
        public IEsResult AddTask()
        {
            // Requires the chart's Program to implement IProgram.
            var iProgram = this.m_Chart.Program as Siemens.Welrator.FunctionCharts.Logic.Interfaces.IProgram;
            return iProgram.SetAssociatedTask(this.m_RuntimeGroup);
        }

        /// <summary>
        /// Gets the statements of this RTG.
        /// </summary>
        /// <param name="filter">(Optional) The filter</param>
        /// <returns>The enumerated domain objects.</returns>
        public IEnumerable<IDomainObject> GetOrderedStatements(Condition filter = null)
        {
            // Uses the first chart linked to the task. A null filter returns all task call
            // references, in link order.
            return this.m_RuntimeGroup.EnumerateLinkedObjects(DomainObjectIds.Task.Relations.AssociatedPrograms).
                First().GetLinkedObject(DomainObjectIds.Program.Relations.Body).
                EnumerateLinkedObjects(DomainObjectIds.Cfc.Relations.Statements, filter);
        }
        #endregion
    }
}
