using System.IO;
using System.Linq;
using System.Text;
using BRAMETIA.PathImport.NC;
using Xunit;

namespace BRAMETIA.Tests
{
    public class NCPathImportTests
    {
        /// <summary>
        /// Two passes at Z-1 (the second with a repeated point), a pass of one point, a pass at
        /// another depth, and lifts between them.
        /// </summary>
        internal const string Sample = @"G0 X0 Y0 Z5
G1 X0 Y0 Z-1
G1 X10 Y0 Z-1
G1 X10 Y10 Z-1
G1 X0 Y0 Z-1
G0 X0 Y0 Z5
G1 X20 Y0 Z-1
G1 X30 Y0 Z-1
G1 X30 Y0 Z-1
G0 X30 Y0 Z5
G1 X25 Y12 Z-1
G0 X25 Y12 Z5
G1 X50 Y50 Z-2
G1 X60 Y50 Z-2
G0 Z5
";

        [Fact]
        public void LoadFile_KeepsThePassesAtTheFirstDepth_FromAPathOrFromBytes()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, Sample);
            NCPathImport fromPath = new NCPathImport();
            fromPath.LoadFile(path);
            NCPathImport fromBytes = new NCPathImport();
            fromBytes.LoadFile(null, Encoding.UTF8.GetBytes(Sample));

            foreach (NCPathImport import in new[] { fromPath, fromBytes })
            {
                Assert.Equal(new[] { "0,0 10,0 10,10 0,0", "20,0 30,0" },
                    import.Paths.Select(p => string.Join(" ", p.Select(d => $"{d.X},{d.Y}"))));
                Assert.Equal(new[] { 0.0, 30, 0, 12 }, new[] { import.Rect.Left, import.Rect.Right, import.Rect.Top, import.Rect.Bottom });
            }

            // With every X and Y negative, Right and Bottom are still the largest values.
            NCPathImport negative = new NCPathImport();
            negative.LoadFile(null, Encoding.UTF8.GetBytes("G1 X-10 Y-20 Z-1\nG1 X-5 Y-20 Z-1\nG1 X-5 Y-15 Z-1\n"));
            Assert.Equal(new[] { -10.0, -5, -20, -15 }, new[] { negative.Rect.Left, negative.Rect.Right, negative.Rect.Top, negative.Rect.Bottom });

            // A plunge without X and Y starts where the tool stands; what T2 cuts feeds Rect alone.
            NCPathImport tools = new NCPathImport();
            tools.LoadFile(null, Encoding.UTF8.GetBytes("G0 X5 Y0 Z5\nG1 Z-1\nG1 X10 Y0 Z-1\nG0 Z5\nT2\nG1 X50 Y50 Z-1\nG1 X60 Y50 Z-1\n"));
            Assert.Equal(new[] { "5,0 10,0" }, tools.Paths.Select(p => string.Join(" ", p.Select(d => $"{d.X},{d.Y}"))));
            Assert.Equal(new[] { 5.0, 60, 0, 50 }, new[] { tools.Rect.Left, tools.Rect.Right, tools.Rect.Top, tools.Rect.Bottom });
        }
    }
}
