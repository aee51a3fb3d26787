/*
 * Round-trips a Probe through IniTools.Serialisiere and Deserialisiere. Scalars, a dictionary and
 * a list come back equal, a text value containing '=' survives, and text that lacks the list's
 * section deserialises to null.
 */
using System.Collections.Generic;
using ControlCenterInterfaces;
using Xunit;

namespace Ipc.Tests.Core
{
    public class IniToolsTests
    {
        public class Probe
        {
            public int Zahl { get; set; }
            public string Text { get; set; }
            public Dictionary<string, string> Namen { get; set; }
            public List<int> Werte { get; set; }
        }

        [Fact]
        public void SerialisedValuesAndCollections_AreReadBack()
        {
            var probe = new Probe
            {
                Zahl = 5,
                Text = "Touch",
                Namen = new Dictionary<string, string> { { "USB\\A", "Touch 1" }, { "USB\\B", "Touch 2" } },
                Werte = new List<int> { 3, 1 }
            };

            var back = (Probe)IniTools.Deserialisiere(typeof(Probe), IniTools.Serialisiere(probe));

            Assert.Equal(5, back.Zahl);
            Assert.Equal("Touch", back.Text);
            Assert.Equal(probe.Namen, back.Namen);
            // The list keeps its order 3, 1 rather than being sorted.
            Assert.Equal(new[] { 3, 1 }, back.Werte);
        }

        [Fact]
        public void StringValueWithEqualsSign_IsReadBack()
        {
            // The collections are empty so that only the text holding '=' is under test.
            var probe = new Probe { Zahl = 1, Text = "Ziel=Touch", Namen = new Dictionary<string, string>(), Werte = new List<int>() };

            var back = (Probe)IniTools.Deserialisiere(typeof(Probe), IniTools.Serialisiere(probe));

            Assert.Equal("Ziel=Touch", back.Text);
        }

        [Fact]
        public void MissingCollectionSection_GivesNull()
        {
            var text = IniTools.Serialisiere(new Probe { Zahl = 1, Text = "x", Namen = new Dictionary<string, string>(), Werte = new List<int>() });
            // Cuts the text at the "[Probe.Werte]" header, which drops that section and everything
            // after it.
            var ohneWerte = text.Substring(0, text.IndexOf("[Probe.Werte]"));

            // The whole result is null, not a Probe whose Werte is null.
            Assert.Null(IniTools.Deserialisiere(typeof(Probe), ohneWerte));
        }
    }
}
