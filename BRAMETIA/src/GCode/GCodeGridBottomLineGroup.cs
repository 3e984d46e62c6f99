/*
 * Writes a first-layer grid base of parallel 45-degree lines clipped to the box Left, Right, Top,
 * Bottom held in GCodeWriterConfig, or an empty string unless BottomType is Grid. The first pass
 * moves a start point along the top edge and then down the right edge, and an end point down the
 * left edge and then along the bottom edge; the second pass mirrors this from the bottom edge to
 * give the crossing direction. Every second line is reversed so the nozzle zigzags.
 */
using System.Text;

namespace BRAMETIA.GCode
{
    /// <summary>
    /// 网格底
    /// 先水平，再垂直
    /// </summary>
    public class GCodeGridBottomLineGroup : GCodeLineGroup
    {
        public override string ToString(NC2GCConfig config, GCodeWriterConfig writerConfig)
        {
            if (config.BottomType != BottomType.Grid)
                return string.Empty;

            double nc2gcWidth = writerConfig.Right - writerConfig.Left;
            double nc2gcHeight = writerConfig.Bottom - writerConfig.Top;
            double distance = nc2gcWidth + nc2gcHeight;
            // count is how many spacings fit along width plus height; i runs while below it, so
            // width 30, height 20 and size 10 give count 5 and lines for i = 1 to 4, and a line
            // falling exactly on the far corner is left out.
            double count = distance / config.BottomGridSize;
            StringBuilder sb = new StringBuilder();

            //水平
            for (int i = 1; i < count; i++)
            {
                // Reset makes the first G1 of each pair add no extrusion, so only the second one,
                // along the diagonal, adds filament.
                MoveGCodeLine.G1.Reset();
                // Example with Left = Top = 0 and the box above: i = 1 joins (10,0) and (0,10); i
                // = 4 joins (30,10) and (20,20).
                double startX = writerConfig.Left + i * config.BottomGridSize;
                double startY = startX - writerConfig.Right;
                if (startX > writerConfig.Right) startX = writerConfig.Right;
                if (startY < 0) startY = 0;
                startY += writerConfig.Top;

                double endY = writerConfig.Top + i * config.BottomGridSize;
                double endX = endY - writerConfig.Bottom;
                if (endY > writerConfig.Bottom) endY = writerConfig.Bottom;
                if (endX < 0) endX = 0;
                endX += writerConfig.Left;

                if (i % 2 == 0)
                {
                    double x = endX;
                    double y = endY;
                    endX = startX;
                    endY = startY;
                    startX = x;
                    startY = y;
                }
                sb.AppendLine(MoveGCodeLine.G1.ToString(config, writerConfig, startX, startY));
                sb.AppendLine(MoveGCodeLine.G1.ToString(config, writerConfig, endX, endY));
            }

            //垂直
            for (int i = 1; i < count; i++)
            {
                MoveGCodeLine.G1.Reset();
                double startX = writerConfig.Left + i * config.BottomGridSize;
                double startY = startX - writerConfig.Right;
                if (startX > writerConfig.Right) startX = writerConfig.Right;
                if (startY < 0) startY = 0;
                startY = writerConfig.Bottom - startY;

                double endY = writerConfig.Bottom - i * config.BottomGridSize;
                double endX = writerConfig.Top - endY;
                if (endY < writerConfig.Top) endY = writerConfig.Top;
                if (endX < 0) endX = 0;
                endX += writerConfig.Left;

                if (i % 2 == 0)
                {
                    double x = endX;
                    double y = endY;
                    endX = startX;
                    endY = startY;
                    startX = x;
                    startY = y;
                }

                sb.AppendLine(MoveGCodeLine.G1.ToString(config, writerConfig, startX, startY));
                sb.AppendLine(MoveGCodeLine.G1.ToString(config, writerConfig, endX, endY));
            }
            return sb.ToString();
        }
    }
}
