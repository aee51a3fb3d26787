/*
 * Reads a plain-text chart dump into a small model of named blocks and pin-to-pin connections.
 * MyChartBuilder splits each line on ';' and turns each piece into a MyBlock or a MyConnections on
 * the MyChart it returns. MyPinRef names a block and one of its pins. The model keeps only names
 * and does not check that a connection refers to an existing block.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.Import.RunningTimeMeasurement
{
    public class MyBlock
    {
        public string Name { get; }
        public string DcbTypeName { get; }

        public MyBlock(string dcbTypeName, string name)
        {
            DcbTypeName = dcbTypeName;
            Name = name;
        }
    }

    public class MyPinRef
    {
        public string BlockName { get; }
        public string PinName { get; }

        public MyPinRef(string blockName, string pinName)
        {
            BlockName = blockName;
            PinName = pinName;
        }
    }


    public class MyConnections
    {
        public MyPinRef SinkRef { get; }
        public MyPinRef SourceRef { get; }

        public MyConnections(MyPinRef sinkRef, MyPinRef sourceRef)
        {
            SinkRef = sinkRef;
            SourceRef = sourceRef;
        }
    }

    public class MyChart
    {
        readonly List<MyBlock> m_Blocks = new List<MyBlock>();
        readonly List<MyConnections> m_Connections = new List<MyConnections>();

        public IEnumerable<MyBlock> Blocks => m_Blocks;
        public IEnumerable<MyConnections> Connections => m_Connections;

        public void AddBlock(MyBlock blk)
        {
            m_Blocks.Add(blk);
        }

        public void AddConnection(MyPinRef sinkRef, MyPinRef sourceRef)
        {
            m_Connections.Add(new MyConnections(sinkRef, sourceRef));
        }

        /// <summary>
        /// Provides the blocks of the chart keyed by their name.
        /// </summary>
        /// <returns>The blocks by name.</returns>
        public Dictionary<string, MyBlock> BlocksByName()
        {
            // Duplicate block names make ToDictionary throw ArgumentException.
            return m_Blocks.ToDictionary(blck => blck.Name, x => x);
        }
    }

    public class MyChartBuilder
    {
        public MyChart ParseChartFile(string fullPath)
        {
            var lines = File.ReadAllLines(fullPath);
            return ParseChartFile(lines);
        }

        /// <summary>
        /// Pieces with neither ':' nor '=' are skipped, and ':' is checked first, so a piece with
        /// both counts as a block. Example: "PI : b1; b1.X = b2.Y" adds block b1 of type PI and a
        /// connection from source b2.Y to sink b1.X.
        /// </summary>
        public MyChart ParseChartFile(string[] fileContent)
        {
            var chart = new MyChart();

            foreach (var line in fileContent)
            {
                foreach (var content in line.Split(';'))
                {
                    if (!string.IsNullOrWhiteSpace(content))
                    {
                        // content is a Block 
                        if (content.Contains(":"))
                        {
                            // Only the first two parts are used: the type before the colon and the
                            // name after it; text after a second ':' is dropped.
                            var blockStrings = content.Split(':');
                            var myBlock = new MyBlock(blockStrings[0].Trim(), blockStrings[1].Trim());
                            chart.AddBlock(myBlock);
                        }
                        // content is a Connection
                        else if (content.Contains("="))
                        {
                            // The left side of '=' is the sink and the right side the source; any
                            // part after a second '=' is ignored.
                            var connectionStrings = content.Split('=');
                            var sinkString = connectionStrings[0];
                            var sourceString = connectionStrings[1];
                            
                            var sinkBlockName = CreatePinRef(sinkString);
                            var sourceBlockName = CreatePinRef(sourceString);

                            chart.AddConnection(sinkBlockName, sourceBlockName);
                        }
                    }
                }
            }

            return chart;
        }

        private MyPinRef CreatePinRef(string pinrefString)
        {
            // Each side must have the form block.pin: without a '.', the index 1 lookup throws
            // IndexOutOfRangeException, and parts after a second '.' are ignored.
            var sinkStrings = pinrefString.Split('.');
            return new MyPinRef(sinkStrings[0].Trim(), sinkStrings[1].Trim());
        }
    }
}
