/*
 * Builds NC2GC output from small paths and a fixed 40 by 30 rect, then checks the G-code text for
 * three things: retracting and repriming on long travels, the feed rate chosen per layer around a
 * filament change, and the two bottom types. Config fixes every setting these tests depend on.
 * Write turns tuple paths into DoublePoint lists and strips carriage returns, so the expected
 * strings use bare newlines.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BRAMETIA.Common.Drawing;
using BRAMETIA.GCode;
using Xunit;

namespace BRAMETIA.Tests
{
    public class GCodeWriterTests
    {
        /// <summary>
        /// Speeds appear in the output multiplied by 60: MoveSpeed 80 gives F4800, FirstLayerSpeed
        /// 20 gives F1200, RetreatSpeed 55 gives F3300 and PrintSpeed 50 gives F3000.
        /// </summary>
        static NC2GCConfig Config() => new NC2GCConfig
        {
            MoveSpeed = 80,
            PrintSpeed = 50,
            FirstLayerSpeed = 20,
            Flow = 1.2,
            NozzleDiameter = 0.6,
            FilamentDiameter = 1.75,
            LayerHeight = 0.4,
            ModelHeight = 0.8,
            HasRetreat = true,
            RetreatSpeed = 55,
            RetreatLength = 5,
            RetreatCompensation = 0.2,
            BottomGridSize = 10,
            SupportIntervalLength = 50,
            StartGCode = "M109 S{NozzleTemperature}",
            NozzleTemperature = 215,
            EndGCode = "M84",
        };

        static string Write(NC2GCConfig config, params (double X, double Y)[][] paths)
        {
            List<List<DoublePoint>> points = paths.Select(p => p.Select(d => new DoublePoint(d.X, d.Y)).ToList()).ToList();
            DoubleRect rect = new DoubleRect { Left = 0, Right = 40, Top = 0, Bottom = 30 };
            return new NC2GC(points, rect).ToString(config, new GCodeWriterConfig()).Replace("\r", "");
        }

        [Fact]
        public void Travel_RetractsAndReprimesOnlyBeyond1_5_AndNotWithoutHasRetreat()
        {
            NC2GCConfig config = Config();
            // A ModelHeight of 0.4 gives a single layer, so each of the three paths appears once,
            // at Z0.4.
            config.ModelHeight = 0.4;
            var paths = new[] { new[] { (0.0, 0.0), (10, 0) }, new[] { (11.0, 0.0), (20, 0) }, new[] { (30.0, 0.0), (40, 0) } };
            string gcode = Write(config, paths);

            Assert.StartsWith("M109 S215\nG0 F4800 Z0.4\n;New Group\nG1 F1200 X0 Y0 E0\nG1 F1200 X10 Y0 E0.94041\n;New Group\nG0 F4800 Z0.4\nG0 F4800 X11 Y0\n", gcode);
            // The gap of 1 from X10 to X11 travels with no retract. The gap of 10 from X20 to X30
            // retracts to the E reached minus RetreatLength (1.78678 - 5 = -3.21322). It then
            // reprimes to that E plus RetreatCompensation (1.78678 + 0.2 = 1.98678).
            Assert.Contains("\nG1 F1200 X20 Y0 E1.78678\n;New Group\nG1 F3300 E-3.21322\nG0 F4800 Z0.4\nG0 F4800 X30 Y0\nG0 F4800 Z0.4\nG1 F3300 E1.98678\n", gcode);
            Assert.EndsWith("\nG1 F1200 X40 Y0 E2.92719\nM84\n", gcode);

            config.HasRetreat = false;
            Assert.DoesNotContain("F3300", Write(config, paths));
        }

        [Fact]
        public void Speeds_FirstLayer_ThenAfterChange_ThenPrint()
        {
            NC2GCConfig config = Config();
            config.ModelHeight = 1.2;
            config.IsFilamentChanged = true;
            config.FilamentChange1 = 0.8;
            // Set far above the 1.2 model height, so only one change happens.
            config.FilamentChange2 = 100;
            config.ChangeRetreatLength = 100;
            config.SpeedOfChangeFilament = 55;
            config.ExtrusionLengthAfterChangeFilament = 130;
            config.ExtrusionSpeedAfterChangeFilament = 10;
            config.SpeedAfterChangeFilament = 25;
            string gcode = Write(config, new[] { (0.0, 0.0), (10, 0) });

            // Layer 1 prints with A at FirstLayerSpeed. Layer 2, at FilamentChange1 0.8, switches
            // to B at SpeedAfterChangeFilament (F1500). Layer 3 returns to PrintSpeed (F3000).
            Assert.Equal(new[] { "G1 F1200 X10 Y0 A", "G1 F1500 X10 Y0 B", "G1 F3000 X10 Y0 B" },
                Regex.Matches(gcode, @"G1 F\d+ X10 Y0 [AB]").Cast<Match>().Select(m => m.Value));
            // The change retract of A, then B primed to 130 plus the compensation.
            Assert.Contains("\n;New Group\nG1 F3300 A-99.05959\n", gcode);
            // F600 is ExtrusionSpeedAfterChangeFilament times 60, and the priming happens at X0 Y0
            // before the travel to the path's first point.
            Assert.Contains("\nG1 F600 B130\nG0 F4800 X0 Y0\nG0 F4800 Z0.8\nG1 F600 B130.2\n", gcode);
        }

        [Fact]
        public void Bottom_GridOverRect_OrDistanceSupportsOnLayer1()
        {
            NC2GCConfig config = Config();
            config.BottomType = BottomType.Grid;
            var path = new[] { (0.0, 0.0), (30, 0), (60, 0), (90, 0), (120, 0) };
            string grid = Write(config, path);

            // 40 + 30 over a grid of 10 gives six diagonals each way, all on layer 1.
            Assert.Contains("\nG0 F4800 Z0.4\nG1 F1200 X10 Y0 E0\nG1 F1200 X0 Y10 E1.32994\nG1 F1200 X0 Y20 E1.32994\nG1 F1200 X20 Y0 E3.98982\n", grid);
            // Twelve diagonals of two G1 lines each give the 24 counted before the first path
            // group.
            Assert.Equal(24, Regex.Matches(grid.Substring(0, grid.IndexOf(";New Group")), "G1 ").Count);
            Assert.DoesNotContain(";New Group\nG1 F1200 X58 Y-2", grid);

            config.BottomType = BottomType.Distance;
            string supports = Write(config, path);
            // A support after every 50 of path: at 60 and at 120, on layer 1 only.
            Assert.Contains("\nG1 F1200 X30 Y0 E2.82122\nG1 F1200 X58 Y-2 E2.82122\nG1 F1200 X62 Y-2 E3.19738\n", supports);
            Assert.Equal(2, Regex.Matches(supports, " X58 Y-2 ").Count);
            Assert.Equal(2, Regex.Matches(supports, " X118 Y-2 ").Count);
            // Distance mode draws no grid, so the grid's first point, X10 Y0, never appears.
            Assert.DoesNotContain(" X10 Y0 ", supports);
        }
    }
}
