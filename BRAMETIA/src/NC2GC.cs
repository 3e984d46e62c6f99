using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRAMETIA.Common.Drawing;
using BRAMETIA.GCode;

namespace BRAMETIA
{
    /// <summary>
    /// Writes the imported paths as G-code: the start block, every layer up to ModelHeight, then
    /// the end block.
    /// </summary>
    public class NC2GC : IGCodeWriter
    {
        public List<List<DoublePoint>> Paths;
        public DoubleRect Rect;

        public NC2GC(List<List<DoublePoint>> paths, DoubleRect rect)
        {
            Paths = paths;
            Rect = rect;
        }

        public string ToString(NC2GCConfig config, GCodeWriterConfig writerConfig)
        {
            writerConfig.Left = Rect.Left;
            writerConfig.Right = Rect.Right;
            writerConfig.Top = Rect.Top;
            writerConfig.Bottom = Rect.Bottom;
            // The change start block zeroes A and B, and each change switches between them.
            if (config.IsFilamentChanged)
                writerConfig.Filament = "A";

            // The paths are read twice as one text, so every line carries its Distance and the
            // first line of a path the travel from the previous path's end; the first copy is
            // layer 1, the second copy, reached from the last path's end, every later layer.
            StringBuilder text = new StringBuilder();
            foreach (DoublePoint point in Paths.SelectMany(p => p))
                text.AppendLine($"G1 X{point.X} Y{point.Y}");
            List<GCodeLine> lines = new GCodeReader(text.ToString() + text).Lines;
            List<GCodeLineGroup> groups = new List<GCodeLineGroup>();
            int index = 0;
            foreach (List<DoublePoint> path in Paths.Concat(Paths))
            {
                groups.Add(new GCodeLineGroup() { Items = lines.GetRange(index, path.Count) });
                index += path.Count;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(StartOrEndGCodeLineGroup.Start.ToString(config, writerConfig));
            double[] changeHeights = { config.FilamentChange1, config.FilamentChange2 };
            int changes = 0;
            int layerCount = (int)Math.Round(config.ModelHeight / config.LayerHeight);
            for (int layer = 1; layer <= layerCount; layer++)
            {
                writerConfig.LayerNum = layer;
                writerConfig.Z = Math.Round(layer * config.LayerHeight, 5);
                writerConfig.IsChangeLayer = config.IsFilamentChanged && changes < changeHeights.Length && writerConfig.Z >= changeHeights[changes];
                if (writerConfig.IsChangeLayer)
                {
                    writerConfig.IsChangeFilament = true;
                    changes++;
                }

                sb.AppendLine(GCodeZLine.Minus.ToString(config, writerConfig));
                if (layer == 1)
                    sb.Append(new GCodeGridBottomLineGroup().ToString(config, writerConfig));
                foreach (GCodeLineGroup group in layer == 1 ? groups.Take(Paths.Count) : groups.Skip(Paths.Count))
                    sb.Append(group.ToString(config, writerConfig));
            }
            sb.AppendLine(StartOrEndGCodeLineGroup.End.ToString(config, writerConfig));
            return sb.ToString();
        }
    }
}
