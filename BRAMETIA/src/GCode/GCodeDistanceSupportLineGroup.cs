using System.Text;

namespace BRAMETIA.GCode
{
    /// <summary>
    /// 跳线支撑
    /// G1 X98 Y98 ;点1
    /// G1 X102 Y98 ;点2
    /// G1 X102 Y102 ;点3
    /// G1 X98 Y102 ;点4
    /// G1 X98 Y98 ;点1
    /// G1 X96 Y96 ;点0
    /// G1 X104 Y96 ; 
    /// G1 X104 Y104
    /// G1 X96 Y104
    /// G1 X96 Y96
    /// </summary>
    public class GCodeDistanceSupportLineGroup : GCodeLineGroup
    {
        public double X;
        public double Y;

        /// <summary>
        /// Centre of the two nested squares; their half sides are 2 and 4.
        /// </summary>
        public GCodeDistanceSupportLineGroup(double x, double y)
        {
            X = x;
            Y = y;
        }

        public override string ToString(NC2GCConfig config, GCodeWriterConfig writerConfig)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"G1 X{X - 2} Y{Y - 2}");
            sb.AppendLine($"G1 X{X + 2} Y{Y - 2}");
            sb.AppendLine($"G1 X{X + 2} Y{Y + 2}");
            sb.AppendLine($"G1 X{X - 2} Y{Y + 2}");
            sb.AppendLine($"G1 X{X - 2} Y{Y - 2}");
            sb.AppendLine($"G1 X{X - 4} Y{Y - 4}");
            sb.AppendLine($"G1 X{X + 4} Y{Y - 4}");
            sb.AppendLine($"G1 X{X + 4} Y{Y + 4}");
            sb.AppendLine($"G1 X{X - 4} Y{Y + 4}");
            sb.AppendLine($"G1 X{X - 4} Y{Y - 4}");

            // Items are rebuilt on every call, so writing twice yields two separate copies.
            GCodeReader r = new GCodeReader(sb.ToString());
            this.Items = r.Lines;

            sb = new StringBuilder();
            // Each line advances LineNum and, for G1 moves, the running extrusion count.
            foreach (GCodeLine line in this.Items)
            {
                sb.AppendLine(line.ToString(config, writerConfig));
            }
            return sb.ToString();
        }
    }
}
