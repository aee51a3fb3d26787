/*
 * Builds internal-model objects for tests. Each Set method copies its arguments onto an object
 * passed by ref and, where the model needs it, registers that object in its owner: run-time group
 * settings, root charts and libraries go into the ChartContainer, block types into the Library,
 * and blocks into their parent chart. SetAddBlockType and SetSwp1BlockType build pin-type
 * dictionaries with SetPinType and pass them to SetBlockType. SetBlockAndPins turns a block type's
 * pin types into concrete pins with SetPin, then SetBlock attaches them. Order matters: the
 * Library must exist before block types are added to it, a block's ParentChart must be set before
 * SetBlock, and a pin's PinType must be set before SetParameter is called with empty optional
 * strings.
 */
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalProperties;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.Import.RunningTimeMeasurement
{
    /// <summary>
    /// Holds no state, so every method works only on its arguments and the objects they reach.
    /// </summary>
    class InternalModelTestUtilities
    {
        /// <summary>
        /// Fills a run-time group setting and stores it in
        /// chartContainer.MapOfUsedRunTimeGroupSetting under its RunTimeGroupId. The indexer
        /// assignment replaces an earlier entry with the same id instead of throwing.
        /// </summary>
        internal void SetRunTimeGroupSetting(ref RunTimeGroupSetting runTimeGroupSetting,
                                            ChartContainer chartContainer,
                                            string name,
                                            short assignedTimeSliceId,
                                            ushort runTimeGroupIndex,
                                            ushort id)
        {

            runTimeGroupSetting.AssignedTimeSliceId = assignedTimeSliceId;
            runTimeGroupSetting.RunTimeGroupIndex = runTimeGroupIndex;
            runTimeGroupSetting.ChartContainer = chartContainer;
            runTimeGroupSetting.Id = id;
            runTimeGroupSetting.Name = name;

            //One library may use multiple runtimegroups
            chartContainer.MapOfUsedRunTimeGroupSetting[runTimeGroupSetting.RunTimeGroupId] = runTimeGroupSetting;
        }

        /// <summary>
        /// Sets only the container, the control-unit flag and the name. Registration in the
        /// container is left to the caller, as SetControlUnitAndDriveObject does.
        /// </summary>
        internal void SetDriveObject(ref DriveObject driveObject,
                                    ChartContainer chartContainer,
                                    string name,
                                    bool isControlUnit)
        {
            driveObject.ChartContainer = chartContainer;
            driveObject.IsControlUnit = isControlUnit;
            driveObject.Name = name;
        }


        /// <summary>
        /// Fills a chart with its layout, position, default run-time group and header strings.
        /// Unless overridden, the chart is a root chart with chartId 1 and parameterBase 0.
        /// SetBlock later copies the default run-time group given here onto every block of this
        /// chart.
        /// </summary>
        internal void SetChart(ref Chart chart,
                                    ChartContainer chartContainer,
                                    ChartLayout chartLayout,
                                    Position position,
                                    RunTimeGroupSetting defaultRuntimeGroupSetting,
                                    string name,
                                    string comment = null,
                                    string version = null,
                                    string author = null,
                                    string optimization = null,
                                    string creationDate = null,
                                    bool trotected = false,
                                    bool isRootChart = true,
                                    ushort chartId = 1,
                                    ushort parameterBase = 0)
        {
            chart.ChartContainer = chartContainer;
            chart.ChartLayout = chartLayout;
            chart.Position = position;
            chart.DefaultRuntimeGroupSetting = defaultRuntimeGroupSetting;

            chart.Name = name;
            chart.Comment = comment;
            chart.Version = version;
            chart.Author = author;
            chart.Optimization = optimization;
            chart.CreationDate = creationDate;
            chart.Protected = trotected;
            chart.IsRootChart = isRootChart;
            chart.ChartId = chartId;
            chart.ParameterBase = parameterBase;
            // Only root charts are indexed by name. If a second root chart has the same name, the
            // first map entry stays, because the ContainsKey check skips the Add that would
            // otherwise throw.
            if (chart.IsRootChart && !chartContainer.ChartNameToChartMap.ContainsKey(chart.Name))
            {
                chartContainer.ChartNameToChartMap.Add(chart.Name, chart);
            }
        }

        /// <summary>
        /// Copies the layout values unchanged, with no range check on margins, columns or rows.
        /// </summary>
        internal void SetChartLayout(ref ChartLayout chartLayout,
                                    PageSize pageSize,
                                    MarginMode marginMode,
                                    Int32 marginLines,
                                    Int32 columns,
                                    Int32 rows,
                                    int marginSize)
        {
            chartLayout.PageSize = pageSize;
            chartLayout.MarginMode = marginMode;
            chartLayout.MarginLines = marginLines;
            chartLayout.Columns = columns;
            chartLayout.Rows = rows;
            chartLayout.MarginSize = marginSize;
        }


        /// <summary>
        /// Builds the ADD block type from a generic input X and a plain output Y, both with data
        /// type code "8". Up to four generic instances are allowed, and the type is registered in
        /// library.MapOfBlockType under "ADD".
        /// </summary>
        internal void SetAddBlockType(ref BlockType blockType,
                                    Library library)
        {
            Dictionary<String, PinType> mapOfPinType = new Dictionary<String, PinType>();

            //------------------------------------------
            PinType pinType = new PinType();
            // X is flagged generic, so SetBlockAndPins expands it into numbered pins X1 to Xn. Its
            // min, max and default come from the SetPinType defaults.
            SetPinType(ref pinType, "X", "8", "Input", "Addend", true);
            mapOfPinType[pinType.Name] = pinType;

            //------------------------------------------
            PinType pinType2 = new PinType();
            // Y is not generic, so it yields a single pin named Y.
            SetPinType(ref pinType2, "Y", "8", "Output", "Total");
            mapOfPinType[pinType2.Name] = pinType2;

            //------------------------------------------ BlockType
            SetBlockType(ref blockType, "ADD", "X", 4, library, mapOfPinType);

        }

        /// <summary>
        /// Copies every pin-type attribute. Min and max default to the single-precision float range
        /// written as strings, and the default value to "0.0". Callers using other data types pass
        /// their own bounds, as SetSwp1BlockType does.
        /// </summary>
        internal void SetPinType(ref PinType pinType,
                                String name,
                                String dataType,
                                String direction,
                                String comment = null,
                                bool isGeneric = false,
                                String min = "-3.402823E+38",
                                String max = "3.402823E+38",
                                String defaultValue = "0.0",
                                bool isInvisible = false,
                                bool forTest = false,
                                String inputCount = "0",
                                String unit = null)
        {

            pinType.Name = name;
            pinType.DataType = dataType;
            pinType.Unit = unit;
            pinType.IsInvisible = isInvisible;
            pinType.ForTest = forTest;
            pinType.Default = defaultValue;
            pinType.Direction = direction;
            pinType.InputCount = inputCount;
            pinType.IsGeneric = isGeneric;
            pinType.Comment = comment;
            pinType.Min = min;
            pinType.Max = max;
        }

        /// <summary>
        /// Shared by both block-type builders. Sets name, generic pin name and count, and the
        /// pin-type map, and empties comment and family. Writes a fixed XML description, then
        /// registers the type in library.MapOfBlockType by name, replacing any type already stored
        /// under that name.
        /// </summary>
        private void SetBlockType(ref BlockType blockType,
                                    string name,
                                    String genericPinName,
                                    UInt32 maxGenericCount,
                                    Library library,
                                    Dictionary<string, PinType> mapOfPinType)
        {
            blockType.Name = name;
            blockType.Comment = string.Empty;
            blockType.GenericPinName = genericPinName;
            blockType.MaxGenericCount = maxGenericCount;

            blockType.Family = String.Empty;
            blockType.Library = library;
            blockType.MapOfPinType = mapOfPinType;

            // Resetting Xml before the appends keeps repeated calls on the same object from piling
            // up text.
            blockType.Xml = "";

            // The appended markup describes four generic REAL inputs, X1 to X4 with Direction 0,
            // and one REAL output Y with Direction 1, each with default value 0.
            blockType.Xml += "<DCB_TYPE xmlns=\"http://www.siemens.com/NS/SIMOTION/DCC/LIB\">";
            blockType.Xml += "<Common Id=\"0\" Family=\"Arithmetic\" Properties=\"1\" CommentID=\"1\" Name=\"ADD\" />";
            blockType.Xml += "<ExecutionInfo NormalizedExecTime=\"1\" />";
            blockType.Xml += "<PIN Display=\"DEC\" Id=\"1\" Direction=\"0\" CommentID=\"2\" Name=\"X1\" DataType=\"REAL\" GenericCFC=\"X\">";
            blockType.Xml += "<ValidValues DefaultValue=\"0\" />";
            blockType.Xml += "</PIN>";
            blockType.Xml += "<PIN Display=\"DEC\" Id=\"2\" Direction=\"0\" CommentID=\"2\" Name=\"X2\" DataType=\"REAL\" GenericCFC=\"X\">";
            blockType.Xml += "<ValidValues DefaultValue=\"0\" />";
            blockType.Xml += "</PIN>";
            blockType.Xml += "<PIN Display=\"DEC\" Id=\"3\" Direction=\"0\" CommentID=\"2\" Name=\"X3\" DataType=\"REAL\" GenericCFC=\"X\">";
            blockType.Xml += "<ValidValues DefaultValue=\"0\" />";
            blockType.Xml += "</PIN>";
            blockType.Xml += "<PIN Display=\"DEC\" Id=\"4\" Direction=\"0\" CommentID=\"2\" Name=\"X4\" DataType=\"REAL\" GenericCFC=\"X\">";
            blockType.Xml += "<ValidValues DefaultValue=\"0\" />";
            blockType.Xml += "</PIN>";
            blockType.Xml += "<PIN Display=\"DEC\" Id=\"5\" CommentID=\"3\" Direction=\"1\" DataType=\"REAL\" Name=\"Y\">";
            blockType.Xml += "<ValidValues DefaultValue=\"0\" />";
            blockType.Xml += "</PIN>";
            blockType.Xml += "</DCB_TYPE>";
            library.MapOfBlockType[blockType.Name] = blockType;

        }

        /// <summary>
        /// Builds the SWP1 block type with no generic pin (empty generic name, count 0). It has
        /// inputs KW1 to KW6 and outputs MEM and SN1 to SN6 with data type "6", outputs ERR and ERL
        /// with type "5", and outputs OK and QKF with type "1". The type is registered in
        /// library.MapOfBlockType under "SWP1".
        /// </summary>
        internal void SetSwp1BlockType(Library library, ref BlockType blockType)
        {
            Dictionary<String, PinType> mapOfPinType = new Dictionary<String, PinType>();

            // Empties the map the object currently holds, so that map must not be null.
            // SetBlockType then swaps in the dictionary built below.
            blockType.MapOfPinType.Clear();

            //------------------------------------------
            PinType pinKW1 = new PinType();
            // KW1 to KW6 use hex-style bounds from -16#ffffffff to 16#ffffffff with default
            // 16#00000000. They are the only SWP1 pin types created with forTest true.
            SetPinType(ref pinKW1, "KW1", "6", "Input", "Comment", false, "-16#ffffffff", "16#ffffffff", "16#00000000", false, true, "0", "");
            mapOfPinType[pinKW1.Name] = pinKW1;

            //------------------------------------------
            PinType pinKW2 = new PinType();
            SetPinType(ref pinKW2, "KW2", "6", "Input", "Comment", false, "-16#ffffffff", "16#ffffffff", "16#00000000", false, true, "0", "");
            mapOfPinType[pinKW2.Name] = pinKW2;

            //------------------------------------------
            PinType pinKW3 = new PinType();
            SetPinType(ref pinKW3, "KW3", "6", "Input", "Comment", false, "-16#ffffffff", "16#ffffffff", "16#00000000", false, true, "0", "");
            mapOfPinType[pinKW3.Name] = pinKW3;

            //------------------------------------------
            PinType pinKW4 = new PinType();
            SetPinType(ref pinKW4, "KW4", "6", "Input", "Comment", false, "-16#ffffffff", "16#ffffffff", "16#00000000", false, true, "0", "");
            mapOfPinType[pinKW4.Name] = pinKW4;

            //------------------------------------------
            PinType pinKW5 = new PinType();
            SetPinType(ref pinKW5, "KW5", "6", "Input", "Comment", false, "-16#ffffffff", "16#ffffffff", "16#00000000", false, true, "0", "");
            mapOfPinType[pinKW5.Name] = pinKW5;

            //------------------------------------------
            PinType pinKW6 = new PinType();
            SetPinType(ref pinKW6, "KW6", "6", "Input", "Comment", false, "-16#ffffffff", "16#ffffffff", "16#00000000", false, true, "0", "");
            mapOfPinType[pinKW6.Name] = pinKW6;


            //------------------------------------------
            PinType pinMEM = new PinType();
            // Outputs from MEM onward keep the same hex bounds but have forTest false.
            SetPinType(ref pinMEM, "MEM", "6", "Output", "Comment", false, "-16#ffffffff", "16#ffffffff", "16#00000000", false, false, "0", "");
            mapOfPinType[pinMEM.Name] = pinMEM;

            //------------------------------------------
            PinType pinSN1 = new PinType();
            SetPinType(ref pinSN1, "SN1", "6", "Output", "Comment", false, "-16#ffffffff", "16#ffffffff", "16#00000000", false, false, "0", "");
            mapOfPinType[pinSN1.Name] = pinSN1;

            //------------------------------------------
            PinType pinSN2 = new PinType();
            SetPinType(ref pinSN2, "SN2", "6", "Output", "Comment", false, "-16#ffffffff", "16#ffffffff", "16#00000000", false, false, "0", "");
            mapOfPinType[pinSN2.Name] = pinSN2;

            //------------------------------------------
            PinType pinSN3 = new PinType();
            SetPinType(ref pinSN3, "SN3", "6", "Output", "Comment", false, "-16#ffffffff", "16#ffffffff", "16#00000000", false, false, "0", "");
            mapOfPinType[pinSN3.Name] = pinSN3;

            //------------------------------------------
            PinType pinSN4 = new PinType();
            SetPinType(ref pinSN4, "SN4", "6", "Output", "Comment", false, "-16#ffffffff", "16#ffffffff", "16#00000000", false, false, "0", "");
            mapOfPinType[pinSN4.Name] = pinSN4;

            //------------------------------------------
            PinType pinSN5 = new PinType();
            SetPinType(ref pinSN5, "SN5", "6", "Output", "Comment", false, "-16#ffffffff", "16#ffffffff", "16#00000000", false, false, "0", "");
            mapOfPinType[pinSN5.Name] = pinSN5;

            //------------------------------------------
            PinType pinSN6 = new PinType();
            SetPinType(ref pinSN6, "SN6", "6", "Output", "Comment", false, "-16#ffffffff", "16#ffffffff", "16#00000000", false, false, "0", "");
            mapOfPinType[pinSN6.Name] = pinSN6;

            //------------------------------------------
            PinType pinERR = new PinType();
            // ERR and ERL switch to the float range, default "0" and data type "5".
            SetPinType(ref pinERR, "ERR", "5", "Output", "Comment", false, "-3.402823E+38", "3.402823E+38", "0", false, false, "0", "");
            mapOfPinType[pinERR.Name] = pinERR;

            //------------------------------------------
            PinType pinERL = new PinType();
            SetPinType(ref pinERL, "ERL", "5", "Output", "Comment", false, "-3.402823E+38", "3.402823E+38", "0", false, false, "0", "");
            mapOfPinType[pinERL.Name] = pinERL;


            //------------------------------------------
            PinType pinOK = new PinType();
            // OK and QKF use data type "1" and keep the float bounds.
            SetPinType(ref pinOK, "OK", "1", "Output", "Comment", false, "-3.402823E+38", "3.402823E+38", "0", false, false, "0", "");
            mapOfPinType[pinOK.Name] = pinOK;

            //------------------------------------------
            PinType pinQKF = new PinType();
            SetPinType(ref pinQKF, "QKF", "1", "Output", "Comment", false, "-3.402823E+38", "3.402823E+38", "0", false, false, "0", "");
            mapOfPinType[pinQKF.Name] = pinQKF;

            //------------------------------------------ BlockType
            SetBlockType(ref blockType, "SWP1", "", 0, library, mapOfPinType);
        }

        /// <summary>
        /// Creates one pin for each non-generic pin type and genericPinCount numbered pins for each
        /// generic one, then passes them to SetBlock. Example: the ADD type with genericPinCount 3
        /// gives a pin map of X1, X2, X3 and Y. Every pin gets the caller's pinValue, min, max and
        /// unit. With isClassic false, each pin's comment is blanked and min and max are taken from
        /// its pin type instead.
        /// </summary>
        internal void SetBlockAndPins(ref Block block,
                                        string blockName,
                                        Position position,
                                        ushort blockAddress,
                                        string genericPinName,
                                        int genericPinCount,
                                        BlockType blockType,
                                        string comment,
                                        string pinValue,
                                        string min,
                                        string max,
                                        string dataType,
                                        string unit,
                                        bool isClassic = true)
        {
            Dictionary<String, Pin> mapOfPin = new Dictionary<String, Pin>();

            bool isPinForTest = false;
            // Only a block named exactly "SWP1_1" gets its pins marked for test. The match is
            // case-sensitive, and a null blockName simply gives false.
            if ("SWP1_1".Equals(blockName))
            {
                isPinForTest = true;
            }

            foreach (string pinTypeName in blockType.MapOfPinType.Keys)
            {
                PinType pinType = blockType.MapOfPinType[pinTypeName];

                if (pinType.IsGeneric)
                {
                    // Numbering starts at 1 so that SetPin appends the index to the name. A
                    // genericPinCount of 0 or less creates no pin for that type.
                    for (int i = 1; i <= genericPinCount; i++)
                    {
                        Pin pin = new Pin();
                        SetPin(pinType, i, isPinForTest, PinState.Pin, null, pinValue, min, max, dataType, pinType.Direction, unit, false, ref pin);
                        if (!isClassic)
                        {
                            pin.Comment = "";
                            pin.Min = pinType.Min;
                            pin.Max = pinType.Max;
                        }
                        mapOfPin[pin.Name] = pin;
                    }
                }
                else
                {
                    Pin pin = new Pin();

                    // QKF is the only pin created invisible. The check uses the pin-type key, so
                    // it applies to any block type that has a QKF pin.
                    if (pinTypeName.Equals("QKF"))
                    {
                        SetPin(pinType, 0, isPinForTest, PinState.Pin, null, pinValue, min, max, dataType, pinType.Direction, unit, true, ref pin);
                    }
                    else
                    {
                        // Index 0 keeps the plain pin-type name, so a non-generic pin is named
                        // exactly like its type.
                        SetPin(pinType, 0, isPinForTest, PinState.Pin, null, pinValue, min, max, dataType, pinType.Direction, unit, false, ref pin);
                    }

                    if (!isClassic)
                    {
                        pin.Comment = "";
                        pin.Min = pinType.Min;
                        pin.Max = pinType.Max;
                    }

                    // Pins are keyed by their final names, so a later pin with the same name
                    // replaces the earlier one.
                    mapOfPin[pin.Name] = pin;
                }
            }

            //------------------------------------------ Block
            SetBlock(ref block, blockName, blockType, blockAddress, position, mapOfPin, comment);

        }


        /// <summary>
        /// Stores the coordinates as given, with no scaling or bounds check.
        /// </summary>
        internal Position CreatePosition(int x, int y)
        {
            return new Position
            {
                XPosition = x,
                YPosition = y      //InternalModel coordinate
            };
        }

        /// <summary>
        /// Names the pin after its type and appends the index when it is positive: type X with
        /// index 2 gives X2, and index 0 gives X. The pin's Block link is set later by SetBlock.
        /// </summary>
        internal void SetPin(PinType pinType, int index, bool forTest, PinState pinState, String comment, String pinValue,
                                String min, String max, String dataType, String direction, String unit, bool isInvisible, ref Pin pin)
        {
            pin.Comment = comment;


            pin.Name = pinType.Name;
            if (index > 0)
            {
                pin.Name = pinType.Name + index.ToString();
            }

            pin.Min = min;
            pin.Max = max;
            pin.IsForTest = forTest;
            pin.IsInvisible = isInvisible;
            pin.Unit = unit;
            pin.PinState = pinState;
            pin.PinValue = pinValue;

        }

        /// <summary>
        /// Copies the header fields onto the block, rebuilds its pin map and points each pin back
        /// at the block. Then it registers the block in ParentChart.MapOfBlock by name, replacing
        /// an earlier block of that name. ParentChart must already be set, because it is
        /// dereferenced both for the registration and for the run-time group.
        /// </summary>
        internal void SetBlock(ref Block block,
                                String name,
                                BlockType blockType,
                                UInt16 blockAddress,
                                Position position,
                                Dictionary<String, Pin> mapOfPin,
                                String comment,
                                string chartPosition = null,
                                String version = null,
                                String author = null,
                                String creationDate = null,
                                int genericCount = 0,
                                ushort chartPartitionNumber = 0,
                                bool hasGeneric = false,
                                RunTimeGroupSetting runTimeGroupSetting = null)
        {
            block.Name = name;
            block.BlockAddress = blockAddress;
            block.Position = position;
            block.Comment = comment;
            block.BlockType = blockType;

            // Clearing first drops pins from an earlier call. Entries are re-keyed by pin.Name, so
            // the keys always match the names the pins carry.
            block.MapOfPin.Clear();
            foreach (string pinName in mapOfPin.Keys)
            {
                Pin pin = mapOfPin[pinName];

                block.MapOfPin[pin.Name] = pin;
                pin.Block = block;
            }
            block.ParentChart.MapOfBlock[block.Name] = block;
            // The run-time group is copied from the parent chart's default, which SetChart set.
            block.RunTimeGroupSetting = block.ParentChart.DefaultRuntimeGroupSetting;
            block.ChartPosition = chartPosition;
            block.Version = version;
            block.Author = author;
            block.CreationDate = creationDate;
            block.GenericCount = genericCount;
            block.ChartPartitionNumber = chartPartitionNumber;
        }

        /// <summary>
        /// Fills a parameter, links it to the pin and switches the pin's state to Bico or
        /// Parameter. The name is "p" plus the number for inputs and "r" plus the number otherwise,
        /// so parameter 2000 becomes p2000 or r2000. The pin is added to the parameter's published
        /// pins.
        /// </summary>
        internal void SetParameter(ref Parameter parameter,
                                    Pin pin,
                                    UInt16 parameterNumber,
                                    bool isBico,
                                    bool isInput,
                                    string value,
                                    string parameterText,
                                    String displayType = "",
                                    String defaulValue = "",
                                    String dataType = "",
                                    String min = "",
                                    String max = "",
                                    String unit = "")
        {
            parameter.ParameterNumber = parameterNumber;
            parameter.IsBico = isBico;
            parameter.IsInput = isInput;
            parameter.ParameterText = parameterText;

            if (isInput)
            {
                parameter.Name = "p" + parameter.ParameterNumber.ToString();
            }
            else
            {
                parameter.Name = "r" + parameter.ParameterNumber.ToString();
            }

            parameter.Value = value;
            parameter.DisplayType = displayType;
            pin.Parameter = parameter;

            if (isBico)
            {
                pin.PinState = PinState.Bico;
            }
            else
            {
                pin.PinState = PinState.Parameter;
            }

            // Attaching a parameter always blanks the pin comment.
            pin.Comment = "";

            parameter.DefaultValue = defaulValue;
            // Only an empty string falls back to the pin type's value; a null argument stays null.
            // The same rule holds for data type, min, max and unit below.
            if (defaulValue == "")
            {
                parameter.DefaultValue = pin.PinType.Default;
            }

            parameter.DataType = dataType;
            if (parameter.DataType == "")
            {
                parameter.DataType = pin.PinType.DataType;
            }

            parameter.Min = min;
            if (parameter.Min == "")
            {
                parameter.Min = pin.PinType.Min;
            }

            parameter.Max = max;
            if (parameter.Max == "")
            {
                parameter.Max = pin.PinType.Max;
            }

            parameter.Unit = unit;
            if (parameter.Unit == "")
            {
                parameter.Unit = pin.PinType.Unit;
            }

            // publish parameters for testing
            parameter.PublishedPinsAndInterfaces.Add(pin);

        }

        /// <summary>
        /// The three overloads only set From and To, taking their arguments in to, from order. None
        /// of them registers the connection; AddConnectionToChartContainerList does that.
        /// </summary>
        internal void SetConnection(ref Connection connection, Pin to, ExternalVariable from)
        {
            connection.From = from;
            connection.To = to;

        }

        internal void SetConnection(ref Connection connection, ExternalVariable to, Pin from)
        {

            connection.From = from;
            connection.To = to;
        }

        internal void SetConnection(ref Connection connection, Pin to, Pin from)
        {

            connection.From = from;
            connection.To = to;
        }

        /// <summary>
        /// Fills a library and stores it in chartContainer.MapOfUsedLibrary by name, replacing any
        /// library already stored under that name.
        /// </summary>
        internal void SetLibrary(ChartContainer chartContainer, string libraryType, string name, Guid guid, ref Library library)
        {
            library.LibraryType = libraryType;
            library.Name = name;
            library.Guid = guid;
            chartContainer.MapOfUsedLibrary[library.Name] = library;
        }

        /// <summary>
        /// Creates a new device and a drive object constructed with 1 and that device, named
        /// Control_Unit and flagged as control unit. Installs it as the container's DriveObject,
        /// replacing any earlier one.
        /// </summary>
        internal void SetControlUnitAndDriveObject(ChartContainer chartContainer)
        {
            //Control Unit
            Device device = new Device();
            DriveObject cu_driveObject = new DriveObject(1, device);
            SetDriveObject(ref cu_driveObject, chartContainer, "Control_Unit", true);
            cu_driveObject.ChartContainer = chartContainer;
            chartContainer.DriveObject = cu_driveObject;
        }

        /// <summary>
        /// Returns null instead of throwing when the block has no pin of that name, so callers must
        /// check the result.
        /// </summary>
        internal Pin GetPinOfBlock(Block block, string pinName)
        {
            Pin pin = null;
            if (block.MapOfPin.ContainsKey(pinName))
            {
                pin = block.MapOfPin[pinName];
            }
            return pin;
        }

        /// <summary>
        /// Keeps the first parameter stored for a number. A later parameter with the same
        /// ParameterNumber is ignored and does not replace it.
        /// </summary>
        internal void AddParameterToChartContainerMap(ChartContainer chartContainer, Parameter parameter)
        {
            if (!chartContainer.MapOfUsedParameter.ContainsKey(parameter.ParameterNumber))
            {
                chartContainer.MapOfUsedParameter[parameter.ParameterNumber] = parameter;
            }
        }

        /// <summary>
        /// Adds the connection only when the set's own equality finds no match, so duplicates are
        /// skipped.
        /// </summary>
        internal void AddConnectionToChartContainerList(ChartContainer chartContainer, Connection connection)
        {
            if (!chartContainer.ConnectionSet.Contains(connection))
            {
                chartContainer.ConnectionSet.Add(connection);
            }
        }

        /// <summary>
        /// Copies the reference fields. Unless given, the drive object id is 63 with the default
        /// drive name, and no index or bit is selected.
        /// </summary>
        internal void SetBicoReference(ref BicoReference bicoReference, bool isInput, UInt16 parameterNumber,
                                        ushort driveId = 63, string driveName = "Antriebsregelung",
                                        bool hasIndex = false, UInt16 index = 0, bool isBit = false, byte bit = 0)
        {

            bicoReference.IsInput = isInput;
            bicoReference.ParameterNumber = parameterNumber;
            bicoReference.DriveObjectId = driveId;
            bicoReference.DriveObjectName = driveName;
            bicoReference.HasIndex = hasIndex;
            bicoReference.Index = index;
            bicoReference.IsBit = isBit;
            bicoReference.Bit = bit;
        }
    }
}
