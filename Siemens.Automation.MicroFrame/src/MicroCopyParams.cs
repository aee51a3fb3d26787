// Defines the types MicroCopyParams.
namespace Siemens.Automation.MicroFrame
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents a set of parameters that are used during object copy operations.
    /// </summary>
    /// <remarks>
    /// The parameters passed into the object copy operations.
    /// </remarks>
    public sealed class MicroCopyParams
    {
        /// <summary>
        /// One job per distinct pair of target parent and relation; a job's position in this list
        /// is the target number that AddSource takes.
        /// </summary>
        private readonly List<Job> m_Jobs;
       
        /// <summary>
        /// Number of distinct sources summed over all jobs: a source added to two jobs counts
        /// twice, one added twice to the same job counts once.
        /// </summary>
        private int m_Count;

        /// <summary>
        /// Initializes a new instance of the <see cref="MicroCopyParams"/> class.
        /// </summary>
        public MicroCopyParams()
        {
            // Starts with no targets, so AddSource throws until AddTarget has been called.
            m_Jobs = new List<Job>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MicroCopyParams"/> class.
        /// </summary>
        /// <param name="targetParent">The target parent of the copy.</param>
        /// <param name="targetRelationId">The target relation ID.</param>
        /// <exception cref="System.ArgumentNullException">Target parent cannot be null</exception>
        public MicroCopyParams(IMicroObject targetParent, MicroRelationId targetRelationId)
            : this()
        {
            // Index -1 matches the two-argument AddTarget, so a later call of that overload for
            // the same parent and relation returns job 0 instead of throwing.
            this.AddTarget(targetParent, targetRelationId, -1);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MicroCopyParams"/> class.
        /// </summary>
        /// <param name="targetParent">The target parent of the copy.</param>
        /// <param name="targetRelationId">The target relation ID.</param>
        /// <param name="targetIndex">Index of the target within the link collection.</param>
        /// <exception cref="System.ArgumentNullException">If the target parent is null</exception>
        public MicroCopyParams(IMicroObject targetParent, MicroRelationId targetRelationId, int targetIndex)
            : this()
        {
            // Becomes job 0; a later AddTarget for the same parent and relation must pass this
            // same index or it throws.
            this.AddTarget(targetParent, targetRelationId, targetIndex);
        }

        /// <summary>
        /// Gets the job count.
        /// </summary>
        /// <value>
        /// The job count.
        /// </value>
        public int Count => m_Count;

        /// <summary>
        /// Gets or sets a value indicating whether the copy operation will only copy
        /// aggregated children regardless of what the copyability settings specify.
        /// </summary>
        /// <value>
        ///   <c>true</c> if only aggregation should be copied; otherwise, <c>false</c>.
        /// </value>
        public bool AggregationOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the copied objects will be merged to
        /// the target objects with same the uniquness measure values instead of creating new objects as copies.
        /// </summary>
        /// <value>
        ///   <c>true</c> if copied objects will be merged instead of creating new ones; otherwise, <c>false</c>.
        /// </value>
        public bool MergeCopy { get; set; }

        /// <summary>
        /// Gets or sets the CUSTOM handle object used within CUSTOM copy handlers. This property can also be used by
        /// MicroFrame internally during the copy. However, the value is preserved through the operation.
        /// </summary>
        /// <value>
        /// The CUSTOM handle object.
        /// </value>
        /// <remarks>
        /// In the most general terms, the CUSTOM handle object has no use internally in MicroFrame; it is passed
        /// to the event handlers without processing in any other manner. Users can set desired values to this
        /// property any time, especially in their copy event handlers. Invalid usage of this property internally
        /// inside MicroFrame might have adverse affects on copy operations.
        /// </remarks>
        public object CustomHandleObject { get; set; }

        /// <summary>
        /// Gets or sets the copy lookup container.
        /// </summary>
        /// <value>
        /// The copy lookup container.
        /// </value>
        /// <remarks>
        /// If the copy lookup container is not provided in the copy parameters, each copy operation
        /// will start with an empty lookup container. This may result in different simultaneous
        /// copies (that share the common parts of the source model) to contain different copies of
        /// the same object. However, if this property is set, different copy operations using the same
        /// parameter object will generate the same result there copy of the same source has been already
        /// created via another copy operation using the same parameters.
        /// </remarks>
        public MicroCopyLookupContainer CopyLookupContainer { get; set; }

        /// <summary>
        /// Adds a target to the collection.
        /// </summary>
        /// <param name="targetParent">The target parent.</param>
        /// <param name="targetRelationId">The target relation identifier.</param>
        /// <returns>
        /// The index of the added target.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">Target parent cannot be null</exception>
        public int AddTarget(IMicroObject targetParent, MicroRelationId targetRelationId)
        {
            return this.AddTarget(targetParent, targetRelationId, -1);
        }

        /// <summary>
        /// Adds a target to the collection.
        /// </summary>
        /// <param name="targetParent">The target parent.</param>
        /// <param name="targetRelationId">The target relation ID.</param>
        /// <param name="targetIndex">The target index.</param>
        /// <returns>
        /// The index of the added target.
        /// </returns>
        /// <exception cref="System.ArgumentException">Target has already been added with different index</exception>
        /// <exception cref="System.ArgumentNullException">If the target parent is null</exception>
        public int AddTarget(IMicroObject targetParent, MicroRelationId targetRelationId, int targetIndex)
        {
            MicroObject top = targetParent.ToImplNonNull("targetParent");
            var relationInfo = top.Type.ResolveRelationId(targetRelationId);
            // Serves as loop cursor and result: when the loop ends it equals m_Jobs.Count, which
            // is the index the new job receives.
            int count = 0;

            // search for an existing job
            while (count < m_Jobs.Count)
            {
                Job job = m_Jobs[count];
                // The parent is matched by GlobalRef, so different wrappers of the same object
                // match; the relation is matched by reference, so both must resolve to the same
                // RelationInfo instance.
                if (job.Parent.GlobalRef == top.GlobalRef && (object)job.Relation == (object)relationInfo)
                {
                    // Each parent and relation pair has exactly one index; asking for a second
                    // index is rejected instead of creating another job.
                    if (job.Index != targetIndex)
                    {
                        throw new System.ArgumentException("Target has already been added with different index");
                    }
                    else
                    {
                        // return the index of the exiting job
                        return count;
                    }
                }

                ++count;
            }

            // if we haven't terminated above, create a new job
            Job newJob = new Job
            {
                Parent = top,
                Relation = relationInfo,
                Index = targetIndex,
                Sources = new List<MicroObject>(),
            };
            // Example: targets A then B get numbers 0 and 1; adding A again with its original
            // index returns 0 and adds no job.
            m_Jobs.Add(newJob);

            // return the index of the newly added job
            return count;
        }

        /// <summary>
        /// Adds a copy source object.
        /// </summary>
        /// <param name="sourceObject">The source object.</param>
        /// <exception cref="System.ArgumentNullException">Source object cannot be null</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">Target number is larger than the number of targets in the collection of existing targets.</exception>
        public void AddSource(IMicroObject sourceObject)
        {
            this.AddSource(sourceObject, -1);
        }

        /// <summary>
        /// Adds a copy source object.
        /// </summary>
        /// <param name="sourceObject">The source object.</param>
        /// <param name="targetNumber">The target number.</param>
        /// <exception cref="System.ArgumentNullException">Source object cannot be null</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">Target number is larger than the number of targets in the collection of existing targets.</exception>
        public void AddSource(IMicroObject sourceObject, int targetNumber)
        {
            MicroObject sourceImpl = sourceObject.ToImplNonNull("sourceObject");

            // if the target number is less than 0, use the last added target as a default
            if (targetNumber < 0)
            {
                // Example: with three jobs any negative number becomes 2, the last job in the
                // list, even when the latest AddTarget call returned an earlier existing job.
                targetNumber = m_Jobs.Count - 1;
            }

            // With no jobs the default becomes -1 and is rejected here.
            if (targetNumber < 0 || targetNumber >= m_Jobs.Count)
            {
                throw new System.ArgumentOutOfRangeException("targetNumber");
            }

            Job job = m_Jobs[targetNumber];
            // A duplicate within one job is ignored and not counted; Contains makes each add
            // linear in the job's source count.
            if (!job.Sources.Contains(sourceImpl))
            {
                job.Sources.Add(sourceImpl);
                ++m_Count;
            }
        }

        /// <summary>
        /// Adds copy source objects.
        /// </summary>
        /// <param name="sourceObjects">The source objects.</param>
        /// <exception cref="System.ArgumentNullException">Source object collection cannot be null</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">Target number is larger than the number of targets in the collection of existing targets.</exception>
        public void AddSources(IEnumerable<IMicroObject> sourceObjects)
        {
            this.AddSources(sourceObjects, -1);
        }

        /// <summary>
        /// Adds the copy source objects with the given target index as the copy target.
        /// </summary>
        /// <param name="sourceObjects">The source objects.</param>
        /// <param name="targetNumber">The target number.</param>
        /// <exception cref="System.ArgumentNullException">Source object collection cannot be null</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">Target number is larger than the number of targets in the collection of existing targets.</exception>
        public void AddSources(IEnumerable<IMicroObject> sourceObjects, int targetNumber)
        {
            // Unlike the lookup container, null elements are skipped silently here.
            Tools.CheckNonNull(sourceObjects, "sourceObjects");
            foreach (IMicroObject so in sourceObjects)
            {
                if (so != null)
                {
                    // Every element uses the same target number, so an invalid number throws at
                    // the first non-null element before any source is added.
                    this.AddSource(so, targetNumber);
                }
            }
        }

        /// <summary>
        /// Gets the copy of the given source object. If available, the lookup container provided
        /// in the properties are used.
        /// </summary>
        /// <param name="sourceObject">The source object.</param>
        /// <returns>
        /// The object which is the copy of the given source object.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">Source object cannot be null</exception>
        public IMicroObject GetCopy(IMicroObject sourceObject)
        {
            // Returns null when no lookup container is set, in which case sourceObject is not
            // checked for null.
            return CopyLookupContainer?.GetCopy(sourceObject);
        }

        /// <summary>
        /// Exposes the live job list, not a copy.
        /// </summary>
        internal List<Job> Jobs => m_Jobs;

        /// <summary>
        /// Index holds the value passed to AddTarget, which is -1 for the overloads without an
        /// index.
        /// </summary>
        internal sealed class Job
        {
            public MicroObject Parent;

            public RelationInfo Relation;

            public int Index;

            public List<MicroObject> Sources;
        }
    }
}
