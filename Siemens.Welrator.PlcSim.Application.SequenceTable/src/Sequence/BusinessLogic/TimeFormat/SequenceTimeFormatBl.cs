/*
 * Keeps the time display format of a sequence (date/time, milliseconds, seconds or minutes) in a
 * child object linked to the bound core object under "TimeFormat". It maps that format to a
 * toolbar icon, a label, a command argument and a list index. CoreObject must be set before nearly
 * every member runs. Every read goes through GetCurrentTimeFormat, which reports DateTime while no
 * linked object exists. SetTimeFormat and the property adapter create the linked object on demand
 * inside an undoable transaction. The adapter is built once and cached for data binding, and
 * ComboBoxMessage only carries a selected index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Sequence.Model;
using Siemens.Welrator.PlcSim.Sequence.TypeConverters;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TimeFormat
{
    /// <summary>
    /// Marked as used implicitly, so no code here references it; it only closes SimpleBlFactory
    /// over SequenceTimeFormatBl.
    /// </summary>
    [UsedImplicitly]
    internal class SequenceTimeFormatBlFactory : SimpleBlFactory<SequenceTimeFormatBl> { }

    public class SequenceTimeFormatBl : IBusinessLogicObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Key passed to GetBl&lt;SequenceTimeFormatBl&gt; to find the instance attached to a core
        /// object.
        /// </summary>
        public const string DlcId = "PlcSim.Sequence.TimeFormat";

        /// <summary>
        /// Nothing is cached here: each read queries the linked object again, so raising
        /// PropertyChanged for "Format" is enough for bound views to pick up the new value.
        /// </summary>
        public SequenceTimeFormats Format => GetCurrentTimeFormat();

        /// <summary>
        /// Once set by GetPropertyAdapter, it is returned by every later adapter request on this
        /// instance, whichever core object is passed.
        /// </summary>
        private AdapterWrapper Adapter;

        private ICoreObject coreObject;

        public ICoreObject CoreObject
        {
            get => coreObject;
            set
            {
                // Assigning the same object again raises no events; otherwise both Format and
                // CoreObject are announced, because the format is read through the core object.
                if (Equals(coreObject, value)) return;

                coreObject = value;
                OnPropertyChanged(nameof(Format));
                OnPropertyChanged(nameof(CoreObject));
            }
        } 

        

        /// <summary>
        /// Returns null for a null object, otherwise whatever the core object yields for this type
        /// under DlcId.
        /// </summary>
        public static SequenceTimeFormatBl GetBl(ICoreObject coreObject)
        {
            if (coreObject == null) return null;
            return coreObject.GetBl<SequenceTimeFormatBl>(DlcId);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public Icon GetIcon()
        {
            // IconDictionary has an entry for each of the four formats; any other enum value would
            // raise KeyNotFoundException.
            return IconDictionary[GetCurrentTimeFormat()];
        }

        public string GetText()
        {
            // The label gets one leading space. DateTime shows the fixed pattern text, and the
            // other three formats show localized strings.
            return " " + TextFormatDictionary[GetCurrentTimeFormat()];
        }

        public int GetIndex(SequenceTimeFormats format)
        {
            // Reverse lookup in Formats, so Seconds gives 2. A value missing from the table gives
            // the default 0, which is DateTime's index.
            return Formats.Where(f => f.Value == format).Select(f => f.Key).FirstOrDefault();
        }

        public string CommandArgument()
        {
            // The returned string is one that SetTimeFormat(string) accepts, so the argument maps
            // back to the same format.
            return CommandDictionary[GetCurrentTimeFormat()];
        }

        public SequenceTimeFormats GetFormatByIndex(int index)
        {
            // FormatList uses the same order as Formats, so GetFormatByIndex(GetIndex(f)) returns
            // f. An index outside 0..3 throws ArgumentOutOfRangeException.
            return FormatList[index];
        }


        public ICoreObject GetTimeFormatCoreObject()
        {
            // Resolves the command processor from the bound core object; the overload taking a
            // working context loads it through the DLC manager instead.
            var cp = CoreObject.GetDlc<ICommandProcessor>("Siemens.Automation.CommonServices.CommandProcessor");
            return GetTimeFormatCoreObject(cp);
        }

        public ICoreObject GetTimeFormatCoreObject(IWorkingContext workingContext)
        {
            var cp = (ICommandProcessor)workingContext.DlcManager
                                                .Load("Siemens.Automation.CommonServices.CommandProcessor");
            return GetTimeFormatCoreObject(cp);
        }

        /// <summary>
        /// An existing linked object is returned without starting a transaction. Otherwise the
        /// lambda assigns the captured local inside InTransaction, so after the call timeFormat
        /// holds the newly created object.
        /// </summary>
        private ICoreObject GetTimeFormatCoreObject(ICommandProcessor cp)
        {
            var timeFormat = CoreObject.GetLinkedObject("TimeFormat");

            if (timeFormat != null)
            {
                return timeFormat;
            }

            Action a = () =>
            {
                timeFormat = global::Siemens.Welrator.PlcSim.Sequence.Model.TimeFormat.CreateInstance(CoreObject.Context, CoreObject);
            };
            // The creation is recorded as an undoable step, with a fixed text from
            // CreateUndoDescription as its description.
            cp.InTransaction(a, TargetUndoBehavior.CanUndo, null, null, " ", CreateUndoDescription);

            return timeFormat;
        }

        private MultiLanguageString CreateUndoDescription(ICommand cmd)
        {
            return new MultiLanguageString("Undo 'TimeFormat'");
        }

        public void SetTimeFormat(string format)
        {
            // The accepted strings match the CommandDictionary values. Any other string, including
            // null, falls to the default and selects DateTime.
            switch (format)
            {
                case "DateTime":
                    SetTimeFormat(SequenceTimeFormats.DateTime);
                    break;
                case "Minutes":
                    SetTimeFormat(SequenceTimeFormats.Minutes);
                    break;
                case "Seconds":
                    SetTimeFormat(SequenceTimeFormats.Seconds);
                    break;
                case "Milliseconds":
                    SetTimeFormat(SequenceTimeFormats.Milliseconds);
                    break;
                default:
                    SetTimeFormat(SequenceTimeFormats.DateTime);
                    break;
            }
        }

        public void SetTimeFormat(SequenceTimeFormats format)
        {
            // Creates the linked object first when needed. The attribute write runs after that
            // transaction has returned, and the code then raises "Format" by hand.
            var timeFormat = CoreObject.GetLinkedObject("TimeFormat");
            if (timeFormat == null)
            {
                timeFormat = GetTimeFormatCoreObject();
            }
            if (timeFormat == null) return;
            var attrib = timeFormat.GetAttributes<ITimeFormat>();
            attrib.Format = format;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Format"));
        }

        /// <summary>
        /// Only reads and never creates the linked object, so a fresh sequence reports DateTime
        /// until a format is written.
        /// </summary>
        public SequenceTimeFormats GetCurrentTimeFormat()
        {
            var timeFormat = CoreObject.GetLinkedObject("TimeFormat");
            if (timeFormat == null)
            {
                return SequenceTimeFormats.DateTime;
            }

            return timeFormat.GetAttributes<ITimeFormat>().Format;
        }

        /// <summary>
        /// The cached adapter wins even over a null argument; a null object only yields null before
        /// the adapter exists. The command processor comes from the argument, but
        /// GetPropertyAdapter then works on the CoreObject property.
        /// </summary>
        private IPropertyAdapter GetPropertyAdapterInstance(ICoreObject coreObject)
        {
            if (Adapter != null)
            {
                return Adapter;
            }

            if (coreObject == null)
            {
                return null;
            }

            var cp = coreObject.GetDlc<ICommandProcessor>("Siemens.Automation.CommonServices.CommandProcessor");
            return GetPropertyAdapter(cp);
        }

        private IPropertyAdapter GetPropertyAdapter(ICommandProcessor cp)
        {
            if (Adapter != null)
            {
                return Adapter;
            }

            // This has to be checked before GetTimeFormatCoreObject, which creates the object, or
            // every call would look like an existing format.
            var timeFormatExisted = CoreObject.GetLinkedObject("TimeFormat") != null;
            var timeFormatCoreObject = GetTimeFormatCoreObject(cp);
            var propertyContainer    = (IPropertyContainer)timeFormatCoreObject.GetCoreService(typeof(IPropertyContainer));
            var timeFormatCoreObjectAttributes = timeFormatCoreObject.GetAttributes<ITimeFormat>();
            // Building the adapter writes DateTime to the stored format only when the format
            // object was just created.
            if (!timeFormatExisted)
            {
                timeFormatCoreObjectAttributes.Format = SequenceTimeFormats.DateTime;
            }


            // The property path is the full name of ITimeFormat, a dot and "Format"; the type
            // converter turns the enum value to and from display values.
            Adapter = new AdapterWrapper($"{typeof(ITimeFormat)}.{nameof(ITimeFormat.Format)}", propertyContainer, cp)
            {
                TypeConverter = new TimeFormatTypeConverter()
            };

            return Adapter;
        }

        /// <summary>
        /// Requires a core object that has this logic object attached, since the result of GetBl is
        /// dereferenced without a check.
        /// </summary>
        public static IPropertyAdapter GetPropertyAdapter(ICoreObject coreObject)
        {
            var bl = GetBl(coreObject);
            return bl.GetPropertyAdapterInstance(coreObject);
        }

        /// <summary>
        /// Values are the strings that CommandArgument returns and SetTimeFormat(string) parses.
        /// </summary>
        private readonly Dictionary<SequenceTimeFormats, string> CommandDictionary =
            new Dictionary<SequenceTimeFormats, string>
            {
                {SequenceTimeFormats.DateTime, "DateTime"},
                {SequenceTimeFormats.Milliseconds, "Milliseconds"},
                {SequenceTimeFormats.Seconds, "Seconds"},
                {SequenceTimeFormats.Minutes, "Minutes"}
            };

        /// <summary>
        /// The position in this list is the index used by GetFormatByIndex; it has to stay in step
        /// with the keys in Formats.
        /// </summary>
        private readonly List<SequenceTimeFormats> FormatList = new List<SequenceTimeFormats>
        {
            SequenceTimeFormats.DateTime, SequenceTimeFormats.Milliseconds, SequenceTimeFormats.Seconds,
            SequenceTimeFormats.Minutes
        };
        

        private readonly Dictionary<int, SequenceTimeFormats> Formats = new Dictionary<int, SequenceTimeFormats>
        {
            {0, SequenceTimeFormats.DateTime}, {1, SequenceTimeFormats.Milliseconds}, {2, SequenceTimeFormats.Seconds},
            {3, SequenceTimeFormats.Minutes}
        };

        private readonly Dictionary<SequenceTimeFormats, Icon> IconDictionary = new Dictionary<SequenceTimeFormats, Icon>
        {
            {SequenceTimeFormats.DateTime, Toolbar.ICO_PlcSim_TimeFormatClock},
            {SequenceTimeFormats.Milliseconds, Toolbar.ICO_PlcSim_TimeFormatMS},
            {SequenceTimeFormats.Seconds, Toolbar.ICO_PlcSim_TimeFormatSec},
            {SequenceTimeFormats.Minutes, Toolbar.ICO_PlcSim_TimeFormatMin}
        };

        /// <summary>
        /// DateTime shows a fixed pattern; the other entries load localized toolbar strings.
        /// </summary>
        private readonly Dictionary<SequenceTimeFormats, MultiLanguageString> TextFormatDictionary =
            new Dictionary<SequenceTimeFormats, MultiLanguageString>
            {
                {SequenceTimeFormats.DateTime, new MultiLanguageString("hh:mm:ss.ms")},
                {
                    SequenceTimeFormats.Milliseconds, MultiLanguage.Load(() => Toolbar.SequenceTimeFormatMilliseconds)
                },
                {
                    SequenceTimeFormats.Seconds, MultiLanguage.Load(() => Toolbar.SequenceTimeFormatSeconds)
                },
                {
                    SequenceTimeFormats.Minutes, MultiLanguage.Load(() => Toolbar.SequenceTimeFormatMinutes)
                }
            };
    }

    /// <summary>
    /// Immutable holder of a combo box selection index; nothing here sends or reads it.
    /// </summary>
    public class ComboBoxMessage
    {
        public ComboBoxMessage(int selectedIndex)
        {
            SelectedIndex = selectedIndex;
        }

        public int SelectedIndex { get; }
    }
}
