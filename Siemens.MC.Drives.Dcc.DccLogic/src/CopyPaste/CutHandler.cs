/*
 * Carries out the cut part of cut-and-paste within one drive object, using a map from destination
 * domain objects to source domain objects. ExecuteCut checks the first map entry, rejects moves
 * between different drive objects, and passes the block and program entries on to MoveStatements.
 * MoveStatements handles blocks through MoveBlock and charts through MoveSubChart, which pairs a
 * chart's statements by name and recurses into MoveStatements. The first non-OK result stops the
 * walk and is returned.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.CopyPaste
{
    internal class CutHandler
    {
        private readonly IWorkingContext m_WorkingContext;

        public CutHandler(IWorkingContext workingContext)
        {
            m_WorkingContext = workingContext;
        }

        /// <summary>
        /// Only the first pair is used for the null and drive-object checks. Dictionary enumeration
        /// order is not defined, and the remaining pairs are not compared. An empty map yields a
        /// default pair with null key and value, so the method returns Ok.
        /// </summary>
        public IEsResult ExecuteCut(Dictionary<IDomainObject, IDomainObject> destToSrcMap)
        {
            ArgumentForSQ.VerifyNotNull(destToSrcMap, "destToSrcMap");

            var firstPair = destToSrcMap.FirstOrDefault();
            var destinationDomainObject = firstPair.Key;
            var sourceDomainObject = firstPair.Value;

            // Case when copy block or cut & paste validity failed or copy & paste between UI view
            if (sourceDomainObject == null || destinationDomainObject == null)
            {
                return SinamicsResult.Ok;
            }

            // Validate if copy or cut action is from different device or between two drives
            if (NavigationHelper.GetDriveObject(destinationDomainObject) != NavigationHelper.GetDriveObject(sourceDomainObject))
            {
                return new SinamicsResult(SinamicsResultCode.CutAndPaste_Error_ActionIsNotAllowedBetweenDeviceOrDriveObject);
            }

            // Only variable-root (block) and program (chart) entries are moved. Other mapped
            // objects are not touched here.
            var destinationStatementToSourceStatementMap = destToSrcMap.Where(kvp => kvp.Key.IsTypeOf(DomainObjectIds.VariableRoot.Type) || kvp.Key.IsTypeOf(DomainObjectIds.Program.Type));
            return MoveStatements(destinationStatementToSourceStatementMap);
        }

        /// <summary>
        /// result holds the last handled entry's outcome. An entry of neither type leaves it
        /// unchanged, and it is always Ok at that point because any failure has already returned.
        /// </summary>
        private IEsResult MoveStatements(IEnumerable<KeyValuePair<IDomainObject, IDomainObject>> destToSourceStatements)
        {
            IEsResult result = SinamicsResult.Ok;
            foreach (var destToSourceStatement in destToSourceStatements)
            {
                if (destToSourceStatement.Key.IsTypeOf(DomainObjectIds.Program.Type))
                {
                    result = MoveSubChart(destToSourceStatement);
                }

                else if (destToSourceStatement.Key.IsTypeOf(DomainObjectIds.VariableRoot.Type))
                {
                    result = MoveBlock(destToSourceStatement);
                }

                if (!result.IsOK)
                {
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Published pins move their parameters before the source block's delete hook runs. The
        /// destination's create hook runs only if the delete succeeded, and its result is returned.
        /// </summary>
        private IEsResult MoveBlock(KeyValuePair<IDomainObject, IDomainObject> destToSourceStatement)
        {
            UBlock destinationBlock = new UBlock(destToSourceStatement.Key);
            UBlock sourceBlock = new UBlock(destToSourceStatement.Value);

            foreach (UBlockPin publishedUBlockPin in sourceBlock.UPins.Where(pin => pin.IsPublished))
            {
                MoveParameter(publishedUBlockPin, destinationBlock);
            }

            IEsResult deleteResult = sourceBlock.OnDelete(m_WorkingContext);
            if (!deleteResult.IsOK)
            {
                return deleteResult;
            }
            return destinationBlock.OnCreate(m_WorkingContext);
        }

        private IEsResult MoveSubChart(KeyValuePair<IDomainObject, IDomainObject> destToSourceStatement)
        {
            UChart destinationChart = new UChart(destToSourceStatement.Key);
            UChart sourceChart = new UChart(destToSourceStatement.Value);

            // A root chart is not moved. SilentOperationCancelled is returned instead of recursing
            // into its statements.
            if (sourceChart.IsRootChart)
            {
                return new SinamicsResult(SinamicsResultCode.SilentOperationCancelled);
            }

            var destinationToSourceStatements = GetDestToSourceStatements(destinationChart, sourceChart);
            return MoveStatements(destinationToSourceStatements);
        }

        /// <summary>
        /// Pins are matched by PinId. A source pin with no counterpart on the destination block is
        /// skipped without any result.
        /// </summary>
        private void MoveParameter(UBlockPin sourceBlockUPin, UBlock destinationBlock)
        {
            UBlockPin destinationBlockUPin = destinationBlock.GetPinById(sourceBlockUPin.PinId);
            if (destinationBlockUPin != null)
            {
                BusinessLogic.ParameterHandler.GetInstance(m_WorkingContext, sourceBlockUPin.DriveObject.CoreObject).MoveParameter(m_WorkingContext, sourceBlockUPin, destinationBlockUPin);
            }
        }

        /// <summary>
        /// Pairs statements by Name. Names must be unique within the destination chart, and every
        /// source name must exist there. Otherwise Add throws ArgumentException, or the indexer
        /// throws KeyNotFoundException.
        /// </summary>
        private static Dictionary<IDomainObject, IDomainObject> GetDestToSourceStatements(UChart destinationChart, UChart sourceChart)
        {
            Dictionary<IDomainObject, IDomainObject> map = new Dictionary<IDomainObject, IDomainObject>();

            SortedDictionary<string, IDomainObject> destinationSortedDictionary = new SortedDictionary<string, IDomainObject>();

            foreach (UStatement destStmt in destinationChart.UStatements)
            {
                destinationSortedDictionary.Add(destStmt.Name, destStmt.AssociatedDomainObject);
            }

            foreach (UStatement sourceStatement in sourceChart.UStatements)
            {
                map.Add(destinationSortedDictionary[sourceStatement.Name], sourceStatement.AssociatedDomainObject);
            }

            return map;
        }
    }
}
