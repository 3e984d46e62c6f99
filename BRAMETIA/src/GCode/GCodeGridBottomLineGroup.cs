using System.Text;

namespace BRAMETIA.GCode
{
    /// <summary>
    /// 网格底
    /// 先水平，再垂直
    /// </summary>
    public class GCodeGridBottomLineGroup : GCodeLineGroup
    {
        /// <summary>
        /// Writes the diagonal grid only when BottomType is Grid; otherwise it returns an empty
        /// string.
        /// </summary>
        public override string ToString(NC2GCConfig config, GCodeWriterConfig writerConfig)
        {
            if (config.BottomType != BottomType.Grid)
                return string.Empty;

            double nc2gcWidth = writerConfig.Right - writerConfig.Left;
            double nc2gcHeigth = writerConfig.Bottom - writerConfig.Top;
            // The width plus the height sets the number of diagonals. Example: 40 + 30 with a grid
            // of 10 gives count 7, so the lines run for i from 1 to 6.
            double distance = nc2gcWidth + nc2gcHeigth;
            double count = distance / config.BottomGridSize;
            StringBuilder sb = new StringBuilder();

            //水平
            for (int i = 1; i < count; i++)
            {
                // Clearing the last point makes the first move of each line carry Distance 0, so
                // nothing is extruded for the jump onto the diagonal.
                MoveGCodeLine.G1.Reset();
                double right = writerConfig.Left + i * config.BottomGridSize;
                double left = right - writerConfig.Right;
                if (right > writerConfig.Right) right = writerConfig.Right;
                if (left < 0) left = 0;
                left += writerConfig.Top;

                double bottom = writerConfig.Top + i * config.BottomGridSize;
                double top = bottom - writerConfig.Bottom;
                if (bottom > writerConfig.Bottom) bottom = writerConfig.Bottom;
                if (top < 0) top = 0;
                top += writerConfig.Left;

                // Every other line swaps its ends, so consecutive lines are printed in opposite
                // directions.
                if (i % 2 == 0)
                {
                    double t = top;
                    double b = bottom;
                    top = right;
                    bottom = left;
                    right = t;
                    left = b;
                }
                sb.AppendLine(MoveGCodeLine.G1.ToString(config, writerConfig, right, left));
                sb.AppendLine(MoveGCodeLine.G1.ToString(config, writerConfig, top, bottom));
            }

            //垂直
            for (int i = 1; i < count; i++)
            {
                MoveGCodeLine.G1.Reset();
                double right = writerConfig.Left + i * config.BottomGridSize;
                double left = right - writerConfig.Right;
                if (right > writerConfig.Right) right = writerConfig.Right;
                if (left < 0) left = 0;
                left = writerConfig.Bottom - left;

                double bottom = writerConfig.Bottom - i * config.BottomGridSize;
                double top = writerConfig.Top - bottom;
                if (bottom < writerConfig.Top) bottom = writerConfig.Top;
                if (top < 0) top = 0;
                top += writerConfig.Left;

                if (i % 2 == 0)
                {
                    double t = top;
                    double b = bottom;
                    top = right;
                    bottom = left;
                    right = t;
                    left = b;
                }

                sb.AppendLine(MoveGCodeLine.G1.ToString(config, writerConfig, right, left));
                sb.AppendLine(MoveGCodeLine.G1.ToString(config, writerConfig, top, bottom));
            }
            return sb.ToString();
        }
    }
}
