/*
 * Unit tests for helpers that need neither a form nor a database, checked through small worked
 * inputs. The filename test writes into its own random temp folder, so the only name in use there
 * is the one it creates.
 */
using System.ComponentModel;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using CYTETEC.BagUpdate;
using CYTETEC.Utility;
using Xunit;

namespace CYTETEC.Tests
{
    public class LabelStringTests
    {
        /// <summary>
        /// Each row pairs an index with its expected label: 0.5 gives A++ but 0.501 gives A+, and
        /// 2.9 gives F but 2.901 gives G, so a bound itself stays with the better label.
        /// </summary>
        [Theory]
        [InlineData(0.5, "A++")]
        [InlineData(0.501, "A+")]
        [InlineData(1.05, "A")]
        [InlineData(1.0625, "B")]
        [InlineData(1.6, "C")]
        [InlineData(2.0, "D")]
        [InlineData(2.4, "E")]
        [InlineData(2.9, "F")]
        [InlineData(2.901, "G")]
        public void GetLabelString_takes_each_bound_as_inclusive_and_rounds_thousandths_up(double index, string label)
        {
            Assert.Equal(label, new VastgoedData().GetLabelString(index));
        }
    }

    public class IOHelperTests
    {
        [Theory]
        [InlineData("rapport (3).txt", "rapport (5).txt")]
        [InlineData("mijn rapport-2 (3).txt", "mijn rapport-2 (4).txt")]
        public void TryGenerateNewFilename_continues_an_existing_counter_past_names_in_use(string original, string expected)
        {
            // A fresh random folder means the names in use are exactly those written on the next
            // line.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(folder, "rapport (4).txt"), "");

            // The folder holds only "rapport (4).txt": counting on from 3 skips 4 and yields 5,
            // while "mijn rapport-2 (3).txt" finds 4 free, and the "-2" in its stem is not taken
            // as the counter.
            Assert.True(IOHelper.TryGenerateNewFilename(new FileInfo(original), folder, out var name));
            Assert.Equal(Path.Combine(folder, expected), name);
        }

        [Fact]
        public void RemoveIllegalCharactersFromPath_drops_characters_that_a_file_name_may_not_hold()
        {
            // Both '/' and the NUL character are dropped while the dot stays, and null in gives
            // null out.
            Assert.Equal("ab.txt", IOHelper.RemoveIllegalCharactersFromPath("a/b\0.txt"));
            Assert.Null(IOHelper.RemoveIllegalCharactersFromPath(null));
        }
    }

    public class EnumHelperTests
    {
        /// <summary>
        /// Woning has a Description and Garage has none, so both branches of the lookup are
        /// covered.
        /// </summary>
        private enum Soort
        {
            [Description("Eengezinswoning")]
            Woning,
            Garage
        }

        [Fact]
        public void GetEnumDescription_gives_the_description_else_the_name()
        {
            Assert.Equal("Eengezinswoning", EnumHelper.GetEnumDescription(Soort.Woning));
            Assert.Equal("Garage", EnumHelper.GetEnumDescription(Soort.Garage));
        }
    }

    public class OdbcCommandExtensionsTests
    {
        [Fact]
        public void AddParameters_numbers_the_new_parameters_in_order_after_those_already_there()
        {
            var command = new OdbcCommand();
            // An existing "@p1" makes the numbering continue from the parameters already present
            // rather than start again at one.
            command.Parameters.Add(new OdbcParameter("@p1", 1));

            command.AddParameters("a", 2);

            Assert.Equal(new[] { "@p1", "@p2", "@p3" }, command.Parameters.Cast<OdbcParameter>().Select(p => p.ParameterName));
            Assert.Equal(new object[] { 1, "a", 2 }, command.Parameters.Cast<OdbcParameter>().Select(p => p.Value));
        }
    }
}
