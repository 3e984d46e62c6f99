/*
 * Checks how GCodeReader splits text into lines and words, giving each word's value and written
 * decimal places and each line's Distance, and how NC2GCConfig computes an extrusion length and an
 * XOR checksum.
 */
using System.Linq;
using BRAMETIA.GCode;
using Xunit;

namespace BRAMETIA.Tests
{
    public class GCodeReaderTests
    {
        [Fact]
        public void Reader_GivesLettersValuesDecimalPlacesAndDistance()
        {
            GCodeReader reader = new GCodeReader("g1 X10.50 Y0\n\n;note\nG0 X13.5 Y4\nG0 X16.5 Y8");

            // The empty line is dropped, leaving the first move, the comment and the two G0 moves.
            Assert.Equal(4, reader.Lines.Count);
            GCodeLine first = reader.Lines[0];
            Assert.Equal(new[] { "G", "X", "Y" }, first.Items.Keys);
            Assert.Equal(new double?[] { 1, 10.5, 0 }, first.Items.Values.Select(i => i.Value));
            // DecimalPlaces follows the text as written, so 10.50 gives 2 though its value is
            // 10.5.
            Assert.Equal(new[] { 0, 2, 0 }, first.Items.Values.Select(i => i.DecimalPlaces));
            Assert.True(reader.Lines[1].IsComment);
            // Measured from the line kept before it: 0 after the comment, 5 after a move.
            Assert.Equal(new double[] { 0, 0, 0, 5 }, reader.Lines.Select(l => l.Distance));
            // Lowercase letters and trailing zeros come back unchanged, and every line, the last
            // included, ends with CRLF.
            Assert.Equal("g1 X10.50 Y0\r\n;note\r\nG0 X13.5 Y4\r\nG0 X16.5 Y8\r\n", reader.ToString());
            // Two spaces in a row leave no empty word.
            Assert.Equal(new[] { "G", "X" }, new GCodeLine("G1  X5").Items.Keys);
        }
    }

    public class NC2GCConfigTests
    {
        [Fact]
        public void GetExtrusionLengthAndChecksum()
        {
            Assert.Equal(0.94041, NC2GCConfig.Default.GetExtrusionLength(10));
            Assert.Equal('N' ^ '1' ^ ' ' ^ 'G' ^ '2' ^ '8', NC2GCConfig.Default.Checksum("N1 G28"));
            // The expected value is the low byte of U+4E2D.
            Assert.Equal(0x2D, NC2GCConfig.Default.Checksum("\u4E2D"));
            Assert.Equal(0, NC2GCConfig.Default.Checksum(""));
        }
    }
}
