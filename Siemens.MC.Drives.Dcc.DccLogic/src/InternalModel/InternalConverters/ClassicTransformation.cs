/*
 * Converts an imported chart model into the layout and references the target drive object needs.
 * Execute stores the working context, device and drive object, then walks the root chart and its
 * sub charts recursively. That walk splits oversized text blocks, converts positions, rewrites
 * BOOL pin values, and cuts the root chart into several charts of three tabs each. It then binds
 * the container to its navigation context and handles connections, publishing pins as BICO
 * parameters and rewriting textual external references. Fields set in Execute are shared by every
 * later step, so Execute must be the entry point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalProperties;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using Siemens.MC.Drives.Dcc.Ydb;
using Siemens.Welrator.ES.Interfaces;


namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalConverters
{
    internal class ClassicTransformation : InternalObjectProcessor
    {
        #region private variables
        /// <summary>
        /// Next BICO parameter number to try. It starts at 21500 and only grows, so each
        /// PublishAsBico call resumes the search where the previous one stopped instead of
        /// rescanning from the start.
        /// </summary>
        private ushort m_LastAssignedParameterNumber = 21500;
        private Chart m_RootChart;
        private IWorkingContext m_WorkingContext;
        private UDriveObject m_DriveObject;
        /// <summary>
        /// Highest tab index found on the root chart. SplitChart sets it before any part name is
        /// built, and GenerateChartPartName uses it to drop letters for tabs that do not exist.
        /// </summary>
        private int m_MaxChartTabIndex;
        private UChartContainer m_UChartContainer;

        /// <summary>
        /// Number of consecutive tabs that go into one split chart. Integer division by it gives
        /// the partition, and the remainder gives the tab slot inside that partition.
        /// </summary>
        private const int s_TabChartSplittingSize = 3;
        /// <summary>
        /// Upper limit for a split chart name, including the part postfix and the counter.
        /// ChartNameWithoutPostfix shortens the root name to keep within it.
        /// </summary>
        private const int s_MaxChartNameLegth = 22;
        private Device m_Device;

        /// <summary>
        /// Parameter reference forms resolved by GetConnectionPartner, tried in order: a bit
        /// (_device#Name.r123.4), an index (_device#Name.p123[4]) and a plain parameter
        /// (_device#Name.r123). The prefix is a single r or p with up to five digits.
        /// </summary>
        static List<Regex> s_ConnectionStringFormats = new List<Regex>() 
        {new Regex("^(_device\\#(?<doName>[A-Za-z0-9_]+))\\.(?<prefix>[rp]{1,1})(?<parameterNumber>\\d{1,5})\\.(?<bit>\\d{1,3})$", RegexOptions.Singleline | RegexOptions.Compiled), 
            new Regex("^(_device\\#(?<doName>[A-Za-z0-9_]+))\\.(?<prefix>[rp]{1,1})(?<parameterNumber>\\d{1,5})\\[(?<index>\\d{1,3})\\]$", RegexOptions.Singleline | RegexOptions.Compiled), 
            new Regex("^(_device\\#(?<doName>[A-Za-z0-9_]+))\\.(?<prefix>[rp]{1,1})(?<parameterNumber>\\d{1,5})$", RegexOptions.Singleline | RegexOptions.Compiled)};

        /// <summary>
        /// Textual reference forms as they arrive from the import: a parameter number, a number
        /// with a bit suffix, or a number with an index. Each form may carry an optional leading
        /// "driveObjectID." part. TransformTextualReferenceString tries them in this order.
        /// </summary>
        static List<Regex> s_TextualConnectionStringFormats = new List<Regex>()
        {new Regex("^((?<driveObjectID>[0-9]+)\\.)?(?<parameterDefinition>[0-9]+)$", RegexOptions.Singleline | RegexOptions.Compiled), 
            new Regex("^((?<driveObjectID>[0-9]+)\\.)?(?<parameterDefinition>[0-9]+\\.\\d{1,3})$", RegexOptions.Singleline | RegexOptions.Compiled),
            new Regex("^((?<driveObjectID>[0-9]+)\\.)?(?<parameterDefinition>[0-9]+\\[\\d{1,3}\\])$", RegexOptions.Singleline | RegexOptions.Compiled)};

        /// <summary>
        /// Pin-to-pin reference form: an optional "_device\ChartName" part, then "._Block.Pin". The
        /// backslash is matched literally.
        /// </summary>
        static Regex s_PinPinConnectionStringFormat = new Regex("^(_device\\\\(?<chartName>[A-Za-z0-9_]+))?\\._(?<blockName>[A-Za-z0-9_]+)\\.(?<pinName>[A-Za-z0-9_]+)", RegexOptions.Compiled | RegexOptions.Singleline);
        #endregion private variables

        #region Process

        /// <summary>
        /// The navigation container created or fetched here becomes the Context that Execute wraps
        /// in m_UChartContainer. That wrapper is needed later for parameter lookups, so this call
        /// must come before any connection is processed.
        /// </summary>
        protected override void Process(ChartContainer chartContainer)
        {          
            chartContainer.Context = NavigationChartContainer.GetOrCreateChartContainer(m_WorkingContext, m_DriveObject.CoreObject);            
        }

        protected override void Process(Chart chart)
        {            
            // The loop iterates over a copy because SplitBigTextBlock appends clones to the same
            // list, and changing a list while enumerating it would throw.
            foreach (var textBlock in chart.ListOfTextBlock.ToList())
            {
                SplitBigTextBlock(textBlock);
            }

            // This pass also covers the clones added by the split above, so every piece gets its
            // coordinates converted.
            foreach (var textBlock in chart.ListOfTextBlock)
            {
                Process(textBlock);
            }
            
            foreach (var block in chart.MapOfBlock.Values)
            {
                Process(block);
            }

            // Only the root chart is cut into parts. Sub charts keep their content, but they get
            // converted coordinates, a default size and a place in the parent's sequence.
            if (chart.IsRootChart)
            {
                SplitChart();
            }
            else
            {
                SetPosition(chart);
                SetSubChartDefaultSize(chart);
                AddEmptySubCharts(chart);
            }

            // The recursion into sub charts runs after splitting, so for the root it walks
            // whatever charts the split has left in the map.
            foreach (var subChart in chart.ChartNameToChartMap.Values)
            {
                Process(subChart);
            }
        }

        protected override void Process(TextBlock textBlock)
        {
            SetPosition(textBlock);
        }

        protected override void Process(Block block)
        {
            SetPosition(block);
            foreach (Pin pin in block.MapOfPin.Values)
            {
                Process(pin);
            }
        }

        /// <summary>
        /// A BOOL pin value has its first character replaced by a letter chosen from the numeric
        /// rest. 51050–51059 gives "F" and 51060–51069 gives "A"; any other number, or a rest that
        /// is not a ushort, stops the import. Example: "X51063" parses to 51063 and becomes
        /// "A51063".
        /// </summary>
        protected override void Process(Pin pin)
        {
            if (pin.PinType.IecDataType == Welrator.FunctionCharts.Logic.Interfaces.IecDataType.BOOL)
            {
                string binaryPart = pin.PinValue.Substring(1);
                ushort value;
                if (!ushort.TryParse(binaryPart, out value))
                {
                    throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
                }
                string extraPart = string.Empty;
                if (value >= 51050 && value <= 51059)
                {
                    extraPart = "F";
                }
                else if (value >= 51060 && value <= 51069)
                {
                    extraPart = "A";
                }else
	            {
                    throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
	            }
                pin.PinValue = extraPart+binaryPart;
            }
        }

        protected override void Process(Connection connection)
        {
            // The XOR selects connections where exactly one end is a pin. Pin-to-pin connections
            // and connections with no pin fall through to the check below, and only the
            // ChartInterface–ExternalVariable pair among those is rejected.
            if ((connection.From is Pin) ^ (connection.To is Pin))
            {
                Pin pin = (connection.From is Pin ? connection.From as Pin : connection.To as Pin);
                // A pin wired to an external variable must be a BICO parameter, so it is published
                // first. The variable is then swapped for a partner resolved from its transformed
                // reference string.
                if (connection.From is ExternalVariable || connection.To is ExternalVariable)
                {
                    if (pin.PinState != PinState.Bico)                    
                    {
                        PublishAsBico(pin);
                    }

                    if (connection.From is ExternalVariable)
                    {
                        connection.From = ChangeConnectionPartner(connection.From as ExternalVariable);
                    }
                    else
                    {
                        connection.To = ChangeConnectionPartner(connection.To as ExternalVariable);
                    }
                }
                else if (connection.From is ChartInterface || connection.To is ChartInterface)
                {
                    if (pin.IsPublished)
                    {
                        throw new XmlImportException(SinamicsResultCode.Import_Error_CannotCreateConnection, connection.From.ConnectionString, connection.To.ConnectionString);
                    }
                }
                else
                {
                    throw new XmlImportException(SinamicsResultCode.Import_Error_IllegalConnection);
                }
            }
            else if (((connection.From is ChartInterface) && (connection.To is ExternalVariable)) ||
                    ((connection.From is ExternalVariable) && (connection.To is ChartInterface)))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_CannotCreateConnection, connection.From.ConnectionString, connection.To.ConnectionString);
            }
        }
        #endregion Process

        /// <summary>
        /// The order matters. The charts are processed first, then the container gets its Context,
        /// and only then can m_UChartContainer be built. Connection handling depends on all of
        /// these fields.
        /// </summary>
        internal void Execute(IWorkingContext workingContext, ICoreObject driveObject, ChartContainer chartContainer, Device device)
        {
            m_WorkingContext = workingContext;
            m_Device = device;
            m_DriveObject = new UDriveObject(driveObject);
            m_RootChart = chartContainer.ChartNameToChartMap.Values.First();
            Process(m_RootChart);
            Process(chartContainer);
            m_UChartContainer = new UChartContainer((IDomainObject)chartContainer.Context);

            // Interface connections are postponed until every other connection is handled, because
            // their IsPublished check must run after any BICO publishing caused by
            // external-variable connections.
            List<Connection> interfaceConnections = new List<Connection>();
            foreach (Connection connection in chartContainer.ConnectionSet)
            {
                if (connection.From is ChartInterface || connection.To is ChartInterface)
                {
                    interfaceConnections.Add(connection);
                }
                else
                {
                    Process(connection);
                }
            }

            foreach (Connection connection in interfaceConnections)
            {
                Process(connection);
            }
        }

        #region split chart

        /// <summary>
        /// The chart is split only when the statements and text blocks span more than one part
        /// name. Otherwise nothing moves and the root chart stays as it is. Both pair builders fill
        /// chartSplittingNumberByName, so text-only partitions also count.
        /// </summary>
        private void SplitChart()
        {
            Dictionary<string, int> chartSplittingNumberByName = new Dictionary<string, int>();
            m_MaxChartTabIndex = MaxTabChartNumber();
            Dictionary<InternalObjectBase, string> bnPairs = GenerateBlockAndChartNamePairsToSplitting(
                m_RootChart.OrderedStatements, chartSplittingNumberByName
            );
            List<Tuple<TextBlock, string>> tnPairs = GenerateTextblockAndChartNamePairsToSplitting(
                chartSplittingNumberByName);

            if (chartSplittingNumberByName.Count > 1)
            {
                // The container's chart map is emptied before the new charts are registered, so
                // the map ends up holding only the split charts created below.
                string basicChartName = ChartNameWithoutPostfix(chartSplittingNumberByName);
                m_RootChart.ChartContainer.ChartNameToChartMap.Clear();

                // move blocks
                GenerateSplittedChartsByBlocks(bnPairs, chartSplittingNumberByName, basicChartName);
                // copy textblocks
                GenerateSplittedChartsByTextBlocks(tnPairs, chartSplittingNumberByName, basicChartName);
            }
        }        

        /// <summary>
        /// The result is the largest ChartPartitionNumber among the root chart's statements and
        /// text blocks, and 0 when both lists are empty.
        /// </summary>
        private int MaxTabChartNumber()
        {
            int result = 0;
            foreach (Statement statement in m_RootChart.OrderedStatements.Values)
            {
                int statementChartNumber = statement.ChartPartitionNumber.Value;
                if (statementChartNumber > result)
                {
                    result = statementChartNumber;
                }
            }
            foreach (TextBlock textBlock in m_RootChart.ListOfTextBlock)
            {
                int textBlockChartNumber = textBlock.ChartPartitionNumber.Value;
                if (textBlockChartNumber > result)
                {
                    result = textBlockChartNumber;
                }
            }
            return result;
        }

        /// <summary>
        /// The root name is cut so that it plus the longest postfix fits in s_MaxChartNameLegth.
        /// Example: a longest postfix of 7 leaves 15 characters, so a 23-character root name keeps
        /// only its first 15.
        /// </summary>
        private string ChartNameWithoutPostfix(Dictionary<string, int> chartSplittingNumberByName)
        {
            int postfixMaxLength = MaxPostfixLength(chartSplittingNumberByName);
            string basicName = m_RootChart.Name;
            int allowedLength = s_MaxChartNameLegth - postfixMaxLength;
            if (basicName.Length <= allowedLength)
            {
                return basicName;
            }
            return basicName.Substring(0, allowedLength);
        }

        /// <summary>
        /// A postfix is the part key plus one, plus the counter's digits and one more when the part
        /// has several runs. Example: key "_ABC" with count 2 gives 4+1+1+1 = 7; with count 1 it
        /// gives 5.
        /// </summary>
        private int MaxPostfixLength(Dictionary<string, int> chartSplittingNumberByName)
        {
            int maxLength = 0;
            foreach (KeyValuePair<string, int> pair in chartSplittingNumberByName)
            {
                int currentLength = pair.Key.Length + 1; // underline before postfix
                if (pair.Value > 1)
                {
                    currentLength += pair.Value.ToString().Length + 1; // underline for the counter
                }
                if (currentLength > maxLength)
                {
                    maxLength = currentLength;
                }
            }
            return maxLength;
        }

        /// <summary>
        /// Each statement in sequence order is given a part name from its tab partition. Whenever
        /// the name differs from the previous statement's, that name's run counter goes up, so a
        /// part revisited later gets its own chart. Example with tabs A–F: partitions 0,0,1,0 give
        /// "_ABC_1", "_ABC_1", "_DEF_1", "_ABC_2", and the counts become {_ABC: 2, _DEF: 1}.
        /// </summary>
        private Dictionary<InternalObjectBase, string> GenerateBlockAndChartNamePairsToSplitting(SortedList<int, Statement> sequence, 
        Dictionary<string, int> chartSplittingNumberByName)
        {
            Dictionary<InternalObjectBase, string> result = new Dictionary<InternalObjectBase, string>();
            string lastName = null;
            string actualName = null;
            foreach (Statement statement in sequence.Values)
            {                
                int partitionId = CalculateRootChartPartitionId(statement);
                actualName = GenerateChartPartName(partitionId);
                if (lastName == null)
                {
                    lastName = actualName;
                    chartSplittingNumberByName[actualName] = 1;
                }
                if (!lastName.Equals(actualName))
                {
                    if (chartSplittingNumberByName.ContainsKey(actualName))
                    {
                        chartSplittingNumberByName[actualName] = chartSplittingNumberByName[actualName] + 1;
                    }
                    else
                    {
                        chartSplittingNumberByName[actualName] = 1;
                    }
                    lastName = actualName;
                }
                string blockChartName = actualName + "_" + chartSplittingNumberByName[actualName].ToString();
                result.Add(statement, blockChartName);
            }
            return result;
        }

        /// <summary>
        /// The method walks up through parent charts until it reaches a statement placed directly
        /// on the root chart. It then maps that statement's tab to a partition, for example tab 4 /
        /// 3 = partition 1.
        /// </summary>
        private int CalculateRootChartPartitionId(Statement statement)
        {
            Chart parentChart = statement.ParentChart;
            if (parentChart.IsRootChart)
            {
                int realTabNumber = statement.ChartPartitionNumber.Value;
                return realTabNumber / s_TabChartSplittingSize;
            }

            return CalculateRootChartPartitionId(parentChart);
        }

        /// <summary>
        /// Text blocks use their own tab partition, with no run counter in the returned name. A
        /// partition that holds only text blocks is registered with count 1, so it still produces a
        /// chart.
        /// </summary>
        private List<Tuple<TextBlock, string>> GenerateTextblockAndChartNamePairsToSplitting(
            Dictionary<string, int> chartSplittingNumberByName)
        {
            List<Tuple<TextBlock, string>> result = new List<Tuple<TextBlock, string>>();
            string actualName = null;
            foreach (TextBlock textBlock in m_RootChart.ListOfTextBlock)
            {
                int partitionId = textBlock.ChartPartitionNumber.Value;
                partitionId = partitionId / s_TabChartSplittingSize ;
                actualName = GenerateChartPartName(partitionId);
                if (!chartSplittingNumberByName.ContainsKey(actualName))
                {
                    chartSplittingNumberByName[actualName] = 1;
                }
                result.Add(new Tuple<TextBlock, string>(textBlock, actualName));
            }
            return result;
        }

        private void GenerateSplittedChartsByBlocks(Dictionary<InternalObjectBase, string> blockAndChartNamePairs, 
            Dictionary<string, int> chartNameAndSplittingNumber, string basicChartName)
        {
            foreach (KeyValuePair<InternalObjectBase, string> pair in blockAndChartNamePairs)
            {
                string newChartName = pair.Value;
                // The run counter after the last underscore is dropped when the part had only one
                // run. Example: "_DEF_1" with count 1 becomes basic name + "_DEF", while "_ABC_2"
                // with count 2 stays basic name + "_ABC_2".
                string chartNameWithoutSplittingNo = newChartName.Substring(0, newChartName.LastIndexOf("_"));
                if (chartNameAndSplittingNumber[chartNameWithoutSplittingNo] == 1)
                {
                    newChartName = chartNameWithoutSplittingNo;
                }
                newChartName = basicChartName+newChartName;

                Chart oldChart = (pair.Key as Block)?.ParentChart ?? (pair.Key as Chart)?.ParentChart;
                if (oldChart == null)
                {
                    throw new XmlImportException(SinamicsResultCode.Import_Error_ChartCreation);
                }
                ChartContainer ch = oldChart.ChartContainer;
                // GetOrCloneChart either returns the chart already created for this name or a new
                // one cloned from the old parent. Later blocks of the same run therefore land in
                // the same chart.
                Chart otherChart = ch.GetOrCloneChart(newChartName, oldChart);
                if (otherChart == null)
                {
                    throw new XmlImportException(SinamicsResultCode.Import_Error_ChartCreation, "30");
                }
                ch.ChartNameToChartMap[otherChart.Name] = otherChart;
                
                MoveBlockToOtherChart(pair.Key, otherChart);
            }
        }

        /// <summary>
        /// A text block is copied into every run chart of its partition, so each piece of a split
        /// part shows the same text. Example: "_ABC" with count 2 adds a copy to both
        /// basic+"_ABC_1" and basic+"_ABC_2".
        /// </summary>
        private void GenerateSplittedChartsByTextBlocks(List<Tuple<TextBlock, string>> textblockAndChartNames, 
            Dictionary<string, int> chartSplittingNumberByName, string basicChartName)
        {
            string newChartName;
            
            foreach (Tuple<TextBlock, string> pair in textblockAndChartNames)
            {
                string partChartName = pair.Item2;
                if (chartSplittingNumberByName[partChartName] > 1)
                {
                    for (int index = 1; index <= chartSplittingNumberByName[partChartName]; index++)
                    {
                        newChartName = basicChartName+partChartName + "_" + index.ToString();
                        AddTextblockToOtherChart(pair.Item1, newChartName);
                    }
                }
                else
                {
                    partChartName = basicChartName + partChartName;
                    AddTextblockToOtherChart(pair.Item1, partChartName);
                }
            }
        }

        /// <summary>
        /// Moved objects are appended to the target's sequence: the position equals the current
        /// statement count, so the order of the moves becomes the run order in the new chart. Any
        /// type other than Block or Chart stops the import.
        /// </summary>
        private void MoveBlockToOtherChart(InternalObjectBase obj, Chart otherChart)
        {
            if (obj is Block)
            {
                Block block = obj as Block;
                block.ParentChart.MapOfBlock.Remove(block.Name);

                block.ParentChart = otherChart;
                otherChart.MapOfBlock.Add(block.Name, block);

                block.LocalSequencePosition = otherChart.OrderedStatements.Count;
                otherChart.OrderedStatements.Add(block.LocalSequencePosition, block);
            }
            else if (obj is Chart)
            {
                Chart chart = obj as Chart;
                chart.ParentChart.MapOfBlock.Remove(chart.Name);

                chart.ParentChart = otherChart;
                otherChart.ChartNameToChartMap.Add(chart.Name, chart);

                chart.LocalSequencePosition = otherChart.OrderedStatements.Count;
                otherChart.OrderedStatements.Add(chart.LocalSequencePosition, chart);
            }
            else
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error);
            }
        }

        /// <summary>
        /// The text block itself is not moved. A clone is added, and the target chart is registered
        /// in the container only if it is not there yet, because the same chart can be reached from
        /// several text blocks.
        /// </summary>
        private void AddTextblockToOtherChart(TextBlock textBlock, string otherChartName)
        {
            ChartContainer ch = textBlock.Chart.ChartContainer;
            Chart otherChart = ch.GetOrCloneChart(otherChartName, textBlock.Chart);
            if (otherChart == null)
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_ChartCreation, "30");
            }
            if (!ch.ChartNameToChartMap.ContainsKey(otherChart.Name))
            {
                ch.ChartNameToChartMap.Add(otherChart.Name, otherChart);
            }

            TextBlock newTB = textBlock.Clone();
            newTB.Chart = otherChart;
            otherChart.ListOfTextBlock.Add(newTB);
        } 

        #endregion split chart

        /// <summary>
        /// The name is "_" followed by one letter per tab of the partition, with tab 0 shown as
        /// 'A'. Tabs above m_MaxChartTabIndex are left out. Example: partition 1 with a highest tab
        /// index of 4 covers tabs 3, 4 and 5 and gives "_DE".
        /// </summary>
        private string GenerateChartPartName(int chartPartitionId)
        {
            StringBuilder retChartName = new StringBuilder("_");
            if (retChartName.Length > 19)
            {
                retChartName.Remove(19, retChartName.Length - 19);
            }

            for (int i = 0; i < s_TabChartSplittingSize; i++)
            {
                int tabLetterNumber = s_TabChartSplittingSize * chartPartitionId + i;
                if (tabLetterNumber <= m_MaxChartTabIndex)
                {
                    retChartName.Append((char)(tabLetterNumber + 'A'));
                }
            }
            return retChartName.ToString();
        }
        
        /// <summary>
        /// Long text is split into pieces. The first piece stays in the original block and the
        /// others go into clones appended to the same chart. The pieces are stacked by subtracting
        /// the accumulated height from each piece's Y position.
        /// </summary>
        private void SplitBigTextBlock(TextBlock textBlock)
        {
            Font font = new Font(textBlock.TextLayout.Font, textBlock.TextLayout.FontSize);
            // The box width is the column count scaled by 1.2 and rounded, and the same width is
            // used for every piece and for wrap measurement. Example: Column 50 gives width 60.
            int Width = (int)Math.Round(textBlock.Column * 1.2);
            int height = textBlock.Row;

            List<string> lines = StringUtility.SplitOn(textBlock.Text, 1000);
            int currentPostion = 0;

            for (int i = 0; i < lines.Count; i++)
            {
                TextBlock targetTextBlock;
                if (i == 0)
                {
                    targetTextBlock = textBlock;
                }
                else
                {
                    targetTextBlock = textBlock.Clone();
                    textBlock.Chart.ListOfTextBlock.Add(targetTextBlock);
                }
                
                targetTextBlock.Text = lines[i];

                // Height is the wrapped line count times 0.9, rounded. The last piece is stretched
                // to fill the rest of the original Row height if the pieces fall short. Example:
                // Row 20 and pieces with 10 and 4 wrapped lines give heights 9 and then 20 - 9 =
                // 11 instead of 4.
                int lineHeight = (int)Math.Round((double)(CalculateWrappedLineCount(lines[i], Width, font) * 0.9f));
                if ((i == (lines.Count - 1)) && ((currentPostion + lineHeight) < height)) //last
                {
                    lineHeight = height - currentPostion;
                }

                targetTextBlock.Size = new Size(Width, lineHeight);
                targetTextBlock.Position.YPosition = targetTextBlock.Position.YPosition - currentPostion;
                currentPostion = currentPostion + lineHeight;
            }
        }

        /// <summary>
        /// The pixel width of the whole string is measured as one character range in an unbounded
        /// rectangle. The right edge plus one is returned, truncated to int. Empty text returns 0
        /// without measuring.
        /// </summary>
        private int MeasureDisplayStringWidth(Graphics graphics, string text, Font font)
        {
            if (text.Length == 0)
            {
                return 0;
            }
            StringFormat format = new StringFormat();
            RectangleF rect = new RectangleF(0, 0, float.MaxValue, float.MaxValue);
            CharacterRange[] ranges ={ new CharacterRange(0, text.Length) };
            format.SetMeasurableCharacterRanges(ranges);

            Region[] regions = graphics.MeasureCharacterRanges(text, font, rect, format);
            rect = regions[0].GetBounds(graphics);

            return (int)(rect.Right + 1.0f);
        }

        private int CalculateWrappedLineCount(string text, int boxWidth, Font font)
        {
            Graphics graphics = Graphics.FromImage(new Bitmap(1, 1));
            float allowedWidth = boxWidth * 10;

            string[] lines = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            int wrappedLineCount = 0;
            foreach (string line in lines)
            {
                float lineWidth = MeasureDisplayStringWidth(graphics, line, font);
                wrappedLineCount += 1 + (int)Math.Floor(lineWidth / allowedWidth);
            }

            return wrappedLineCount;
        }

        /// <summary>
        /// The reference is first normalized to the "_device#Name" form and then resolved against
        /// the container. The BICO connection type of the old variable carries over. For non-bit
        /// BICO references, header flags are copied from the parameter found; if no parameter is
        /// found, the partner is returned without them.
        /// </summary>
        private ConnectablePartner ChangeConnectionPartner(ExternalVariable originalExtvar)
        {
            string transformedRefString = TransformTextualReferenceString(originalExtvar.ConnectionString);
            ConnectablePartner newConnectionPartner = InternalModelUtilities.GetConnectionPartner(
                this.m_RootChart.ChartContainer, 
                transformedRefString, s_ConnectionStringFormats, s_PinPinConnectionStringFormat, this.m_DriveObject.Name);
            ExternalVariable newExtVar = newConnectionPartner as ExternalVariable;
            if (newExtVar != null)
            {
                newExtVar.BicoConnectionType = originalExtvar.BicoConnectionType;
            }
            if (newExtVar != null && newExtVar.PartnerType == ExternalVariable.ExternalVariableType.BicoReference)
            {
                if (!newExtVar.Bico.IsBit)
                {
                    //getting Parameter and Pin stereotypes information, only for Parameter
                    IDccParameter halfParameter = ParameterHandler.GetParameterObject(m_UChartContainer, newExtVar.BicoParameterReference, m_WorkingContext);
                    if (halfParameter == null)
	                {
                        return newConnectionPartner;
	                }
                    newExtVar.Bico.IsArrayHeader = halfParameter.DccParameterIdentifier.IsArrayHeader;
                    newExtVar.Bico.IsBitfieldHeader = halfParameter.DccParameterIdentifier.IsBitfieldHeader;
                    newExtVar.Bico.IsHeader = halfParameter.DccParameterIdentifier.IsHeader;
                }
                return newExtVar;
            }
            return newConnectionPartner;
        }

        /// <summary>
        /// The pin gets a new virtual BICO parameter, which is an input when the pin is a sink. Its
        /// number is the first one from m_LastAssignedParameterNumber up to 25999 that the
        /// container does not already use. That number is recorded in MapOfUsedParameter, so later
        /// calls skip it. If every number is taken, the number stays 0 and the import stops.
        /// </summary>
        private void PublishAsBico(Pin pin)
        {
            if (pin.PinState == PinState.Bico)
            {
                return;
            }

            pin.PinState = PinState.Bico;
            Parameter bicoParameter = new Parameter();
            bicoParameter.PublishedPinsAndInterfaces.Add(pin);
            bicoParameter.ParameterNumber = 0;
            bicoParameter.IsBico = true;
            bicoParameter.IsInput = pin.IsSink;
            bicoParameter.IsVirtual = true;

            while (m_LastAssignedParameterNumber <= 25999)
            {
                if (!m_RootChart.ChartContainer.MapOfUsedParameter.ContainsKey(m_LastAssignedParameterNumber))
                {
                    bicoParameter.ParameterNumber = m_LastAssignedParameterNumber;
                    pin.Parameter = bicoParameter;
                    m_RootChart.ChartContainer.MapOfUsedParameter[m_LastAssignedParameterNumber] = bicoParameter;
                    break;
                }
                m_LastAssignedParameterNumber++;
            }

            if (bicoParameter.ParameterNumber == 0)
	        {
                throw new XmlImportException(SinamicsResultCode.Error_NoMoreFreeParameterNumberInDriveObject);
	        }
        }

        /// <summary>
        /// Textual references are rewritten. With no drive object id, or with id 63, only the
        /// parameter part is kept. A known id gives "_device#" + name + separator + parameter, and
        /// an unknown id gives the resource text. Example: "5.2050[3]" with object 5 named Axis_1
        /// becomes "_device#Axis_1" + separator + "2050[3]". Strings matching no form come back
        /// unchanged.
        /// </summary>
        private string TransformTextualReferenceString(string connectionString)
        {
            foreach (Regex regex in s_TextualConnectionStringFormats)
            {
                Match connectionStringMatch = regex.Match(connectionString);
                if (connectionStringMatch.Success)
                {
                    System.Text.RegularExpressions.Group driveObjectIdGroup = connectionStringMatch.Groups["driveObjectID"];
                    if (!driveObjectIdGroup.Success)
                    {
                        return connectionStringMatch.Groups["parameterDefinition"].Value;
                    }
                    ushort driveObjectId = ushort.Parse(driveObjectIdGroup.Value);
                    if (driveObjectId == 63)
                    {
                        return connectionStringMatch.Groups["parameterDefinition"].Value;
                    }
                    string otherDoName = m_Device.GetActualProjectDriveObjectNameById(driveObjectId);
                    if (string.IsNullOrEmpty(otherDoName))
                    {
                        //temporary welrator label
                        return string.Format(ImportResource.Format_UnknownDriveObjectTextRef.ToString(), driveObjectId, connectionStringMatch.Groups["parameterDefinition"].Value); ;
                    }

                    return "_device#" + otherDoName + InternalModelConstants.s_CfcElementSeparator + connectionStringMatch.Groups["parameterDefinition"].Value;
                }
            }
            return connectionString;
        }
        /// <summary>
        /// Only blocks, charts and text blocks carry a partition number and position to convert.
        /// Any other object raises ArgumentException.
        /// </summary>
        private void SetPosition(InternalObjectBase obj)
        {
            if ((!(obj is Block)) && (!(obj is Chart)) && (!(obj is TextBlock)))
            {
                throw new ArgumentException("The variable is required as Block or Chart or TextBlock!");
            }

            Statement valueAsStatement = obj as Statement;
            if (valueAsStatement != null)
            {
                SetPosition(valueAsStatement.ChartPartitionNumber.Value, valueAsStatement.Position);
            }
            else
            {
                TextBlock valueAsTextBlock = obj as TextBlock;
                if (valueAsTextBlock != null)
                {
                    SetPosition((ushort)valueAsTextBlock.ChartPartitionNumber.Value, valueAsTextBlock.Position);
                }
            }
        }

        /// <summary>
        /// The tab slot inside its three-tab partition decides the horizontal offset. Example: tab
        /// 7 lies in partition 2 at slot 7 % 3 = 1. Any failure during conversion is reported as an
        /// import error, and the position is written only after both coordinates are computed.
        /// </summary>
        private void SetPosition(ushort chartPartitionNumber, Position position)
        {
            int xCoordinate = 0;
            int yCoordinate = 0;
            int tabChartNumber = chartPartitionNumber % s_TabChartSplittingSize;

            try
            {
                int xPosition = position.XPosition;
                int yPosition = position.YPosition;

                xCoordinate = ImportTools.GetNewXPosition(xPosition, tabChartNumber); 
                yCoordinate = ImportTools.GetNewYPosition(yPosition);
            }
            catch (Exception)
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_TextBlockParse);
            }

            position.XPosition = xCoordinate;
            position.YPosition = yCoordinate;
        }


        /// <summary>
        /// A sub chart without blocks that is not yet in its parent's sequence is appended at the
        /// end, so it still has a place in the parent's ordered statements.
        /// </summary>
        private void AddEmptySubCharts(Chart chart)
        {
            if (chart.ParentChart != null)
            {
                Chart parentChart = chart.ParentChart;
                if (!parentChart.OrderedStatements.ContainsValue(chart)
                    && chart.MapOfBlock.Count <= 0)
                {
                    chart.LocalSequencePosition = parentChart.OrderedStatements.Count;
                    parentChart.OrderedStatements.Add(chart.LocalSequencePosition, chart);
                }
            }
        }

        /// <summary>
        /// The default of 16 x 5 is set only when both width and height are zero. A chart with just
        /// one zero dimension keeps its size.
        /// </summary>
        private void SetSubChartDefaultSize(Chart chart)
        {
            if (chart.Size.Width == 0)
            {
                if (chart.Size.Height == 0)
                {
                    chart.Size = new Size(16, 5);
                }
            }
        }
    }
}
