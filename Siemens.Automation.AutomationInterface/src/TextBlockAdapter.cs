/*
 * Pairs text blocks under two parent objects by position, and answers whether this adapter's block
 * and another block form such a pair. AreObjectsSimilar finds the parent of this block. Unless the
 * pair list cached in m_ProjectManager.ContextObjects already belongs to that parent, it has
 * CreateSimilarObjectList rebuild the list. The rebuild reads each child under both parents with
 * ReadObjects and asks FindNearest for a partner in the second list for each block of the first.
 * The cache is shared across calls, so later comparisons under the same first parent reuse it
 * without reading the children again.
 */
using System;
using System.Collections.Generic;

using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Logic;
using Siemens.Automation.ObjectFrame.Logic.Smart;
using Siemens.Automation.ObjectFrame.Meta;
using FC = Siemens.Welrator.FunctionCharts.Logic;

namespace Siemens.Automation.AutomationInterface
{

    /// <summary>
    /// This class implements the methods necessary for text block objects
    /// </summary>
    public class TextBlockAdapter : CfcPartitionMapper
    {
        /// <summary>
        /// Decides if the objects are similar.
        /// </summary>
        public override ResultCode AreObjectsSimilar(IAutomationEnvironment environment, AutomationObjectSmartPointer otherObject, out bool similar)
        {
            ResultCode result = ResultCode.Ok;
            AutomationObjectSmartPointer parentA = new AutomationObjectSmartPointer();
            AutomationObjectSmartPointer parentB = new AutomationObjectSmartPointer();
            // The out value is set before any early return, so a caller sees false on every error
            // path.
            similar = false;

            ServiceProvider serviceProvider = new ServiceProvider();
            IAutomationObjectFactory automationObjectFactory = serviceProvider.GetService(typeof(IAutomationObjectFactory)) as IAutomationObjectFactory;
            if (automationObjectFactory == null)
            {
                return ResultCode.GeneralError;
            }

            IAutomationObject automationObject = null;
            automationObject = automationObjectFactory.GetAutomationObject(environment.WorkingContext, m_Handle);
            // The parent of this adapter's own object is the key under which the pair list is
            // cached.
            if (automationObject.GetParent(environment, ref parentA) != ResultCode.Ok)
            {
                return ResultCode.GeneralError;
            }
            similar = false;
            // The cache is rebuilt only when none exists or it was built for another first parent;
            // the second parent is not part of this test.
            if (m_ProjectManager.ContextObjects.SimilarTextBlocks == null
                || m_ProjectManager.ContextObjects.SimilarTextBlocks.parentA.Handle != parentA.Handle)
            {
                automationObject = automationObjectFactory.GetAutomationObject(environment.WorkingContext, otherObject);
                result = automationObject.GetParent(environment, ref parentB);
                if (result != ResultCode.Ok)
                {
                    return ResultCode.GeneralError;
                }
                // Only this branch reads the other object's parent, because the list is built from
                // the children of both parents.
                result = CreateSimilarObjectList(environment, otherObject, parentA, parentB);
                if (result != ResultCode.Ok)
                {
                    return result;
                }
            }
            // A pair counts only in the direction this block to other block, so swapping the two
            // objects can give a different answer.
            foreach (ContextObjects.SimilarObject similarObj in m_ProjectManager.ContextObjects.SimilarTextBlocks.similarTextBlocks)
            {
                if (similarObj.objectA.Handle == m_Handle.Handle
                    && similarObj.objectB.Handle == otherObject.Handle)
                {
                    similar = true;
                    return ResultCode.Ok;
                }
            }
            similar = false;
            return ResultCode.Ok;
        }

        /// <summary>
        /// This method reads all objects in both editors and compares the position atributes
        /// to decide if they are similar
        /// </summary>
        ResultCode CreateSimilarObjectList(IAutomationEnvironment environment, AutomationObjectSmartPointer otherObject, AutomationObjectSmartPointer parentA, AutomationObjectSmartPointer parentB)
        {
            // The old cache is replaced before reading, and parentA is stored only after all pairs
            // are added.
            m_ProjectManager.ContextObjects.SimilarTextBlocks = new ContextObjects.SimilarObjectList();
            List<TextBlockData> textBlocksA;
            if (!ReadObjects(environment, m_Handle, parentA, out textBlocksA))
            {
                return ResultCode.GeneralError;
            }
            List<TextBlockData> textBlocksB;
            if (!ReadObjects(environment, otherObject, parentB, out textBlocksB))
            {
                return ResultCode.GeneralError;
            }
            TextBlockData textBlock;
            foreach (TextBlockData data in textBlocksA)
            {
                // The whole first list is passed so that FindNearest can reject a candidate that
                // another block of the first list is closer to.
                textBlock = FindNearest(data, textBlocksA, textBlocksB);
                // A handle of zero means FindNearest found no partner, and then no pair is
                // recorded for this block.
                if (textBlock.Handle.Handle != 0)
                {
                    ContextObjects.SimilarObject similarObject = new ContextObjects.SimilarObject();

                    similarObject.objectA = data.Handle;
                    similarObject.objectB = textBlock.Handle;
                    m_ProjectManager.ContextObjects.SimilarTextBlocks.similarTextBlocks.Add(similarObject);

                }
            }
            m_ProjectManager.ContextObjects.SimilarTextBlocks.parentA = parentA;
            return ResultCode.Ok;
        }

        /// <summary>
        /// This struct holds the handle and the attributes of a text block
        /// </summary>
        struct TextBlockData
        {
            internal AutomationObjectSmartPointer Handle;
            internal IList<ObjectAttribute> attributes;
        }

        /// <summary>
        /// This method determines the nearest object in List B to the parametertype List A
        /// </summary>
        TextBlockData FindNearest(TextBlockData dataA, List<TextBlockData> textBlocksA, List<TextBlockData> textBlocksB)
        {
            // This default value is what is returned when no block in the second list qualifies.
            TextBlockData result = new TextBlockData();
            int locationX = 0;
            int locationY = 0;
            int inx = 0;
            int outY = 0;
            string partitionA = "";
            string partitionB = "";
            foreach (ObjectAttribute attr in dataA.attributes)
            {
                switch (attr.name)
                {
                    case "LocationX":
                        locationX = Convert.ToInt32(attr.value);
                        break;
                    case "LocationY":
                        locationY = Convert.ToInt32(attr.value);
                        break;
                    case "Partition":
                        partitionA = attr.value;
                        break;
                }

            }
            // Closeness is measured on the sum of the two coordinates, not on a true distance. For
            // example, (3,7) and (7,3) both sum to 10, so they count as equally close.
            int distanceOrigin = locationX + locationY;
            int distanceObjB;
            // Only candidates whose sum differs from distanceOrigin by less than 21, so by at most
            // 20, can be accepted.
            int distance = 21; // initialized with a value greater than the maximum distance of 20


            foreach (TextBlockData data in textBlocksB)
            {
                inx = 0;
                outY = 0;
                foreach (ObjectAttribute attr in data.attributes)
                {
                    switch (attr.name)
                    {
                        case "LocationX":
                            inx = Convert.ToInt32(attr.value);
                            break;
                        case "LocationY":
                            outY = Convert.ToInt32(attr.value);
                            break;
                        case "Partition":
                            partitionB = attr.value;
                            break;
                    }
                }
                // Blocks in another partition are never paired.
                if (partitionA != partitionB)
                    continue;

                // An exact position match wins at once and ends the search, even if an earlier
                // candidate was already chosen.
                if (locationX == inx && locationY == outY)
                {
                    result = data;
                    break;

                }
                distanceObjB = inx + outY;
                // A candidate is taken only if it improves on the best difference so far. Each
                // accepted candidate lowers that bound.
                if (Math.Abs(distanceOrigin - distanceObjB) < distance)
                {
                    bool objectExists = false;
                    int locationXCheck = 0;
                    int locationYCheck = 0;
                    string checkPartition = "";
                    int distanceCheck;
                    // Before accepting the candidate, other blocks of the first list in the same
                    // partition are checked to see whether one of them lies closer to it.
                    foreach (TextBlockData check in textBlocksA)
                    {
                        // The block being matched is skipped, because it must not rule out its own
                        // candidate.
                        if (check.Handle.Handle == dataA.Handle.Handle)
                            continue;

                        foreach (ObjectAttribute attr in check.attributes)
                        {
                            switch (attr.name)
                            {
                                case "LocationX":
                                    locationXCheck = Convert.ToInt32(attr.value);
                                    break;
                                case "LocationY":
                                    locationYCheck = Convert.ToInt32(attr.value);
                                    break;
                                case "Partition":
                                    checkPartition = attr.value;
                                    break;
                            }
                        }
                        if (partitionA != checkPartition)
                            continue;

                        distanceCheck = locationXCheck + locationYCheck;
                        // Example: dataA sums to 15 and the candidate sums to 17, a difference of
                        // 2. Another first-list block summing to 18 is only 1 away from the
                        // candidate, so the candidate is left to that block.
                        if (Math.Abs(distanceOrigin - distanceObjB) > Math.Abs(distanceCheck - distanceObjB))
                        {
                            objectExists = true;
                            break;

                        }
                    }
                    // A candidate that is closer to another block is skipped, and the best
                    // difference stays unchanged.
                    if (objectExists)
                        continue;
                    // This difference becomes the new upper bound for the remaining candidates.
                    distance = Math.Abs(distanceOrigin - distanceObjB);
                    result = data;

                }

            }
            return result;
        }

        /// <summary>
        /// This method reads all TextBlock objects into a list and gets their attributes
        /// </summary>
        bool ReadObjects(IAutomationEnvironment environment, AutomationObjectSmartPointer handle, AutomationObjectSmartPointer parent, out List<TextBlockData> textBlockList)
        {
            // The list is created first, so the out value is never null, even when the method
            // returns false.
            textBlockList = new List<TextBlockData>();

            ServiceProvider serviceProvider = new ServiceProvider();
            IAutomationObjectFactory automationObjectFactory = serviceProvider.GetService(typeof(IAutomationObjectFactory)) as IAutomationObjectFactory;
            if (automationObjectFactory == null)
            {
                return false;
            }

            IDataExchangeService dataExchangeService = serviceProvider.GetService(typeof(IDataExchangeService))
                as IDataExchangeService;
            if (dataExchangeService == null)
            {
                return false;
            }
            IAutomationObject automationObject = null;

            // All children of the parent are read, with no filter on their kind. The handle
            // parameter is not used for this lookup.
            IList<AutomationObjectSmartPointer> children = dataExchangeService.GetChildObjectsService(environment.Transaction, environment.WorkingContext, parent, m_Unattended);

            foreach (AutomationObjectSmartPointer child in children)
            {
                TextBlockData data = new TextBlockData();
                automationObject = automationObjectFactory.GetAutomationObject(environment.WorkingContext, child);
                IList<MultilingualObjectAttribute> multiLanguage;
                // A failure on any child ends the read with false. The children added before it
                // stay in the partial list.
                if (automationObject.GetAttributes(environment, true, false, false, false, out data.attributes, out multiLanguage) != ResultCode.Ok)
                {
                    return false;
                }
                else
                {
                    // The child's handle is kept next to its attributes so that pairs can later be
                    // matched by handle value.
                    data.Handle = child;
                    textBlockList.Add(data);
                }
            }

            return true;

        }
    }
}
