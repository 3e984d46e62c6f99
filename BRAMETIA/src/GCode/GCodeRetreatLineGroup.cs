/*
 * Writes the travel to the first point of a toolpath group: retract, lift by RetreatZ, an optional
 * filament switch, a G0 to the point, lowering to the layer Z and re-prime. The retract and
 * re-prime are written only when that line's Distance exceeds 1.5, so they come as a pair.
 */
using System.Linq;
using System.Text;

namespace BRAMETIA.GCode
{
    public class GCodeRetreatLineGroup : IGCodeWriter
    {
        private GCodeLine moveGCodeLine;

        public GCodeRetreatLineGroup(GCodeLine moveGCodeLine)
        {
            this.moveGCodeLine = moveGCodeLine;
        }

        public string ToString(NC2GCConfig config, GCodeWriterConfig writerConfig)
        {
            StringBuilder sb = new StringBuilder();
            if (moveGCodeLine.Distance > 1.5)
                sb.AppendLine(GCodeELine.Minus.ToString(config, writerConfig));
            sb.AppendLine(GCodeZLine.Default.ToString(config, writerConfig));

            // A switch sets the extrusion total to ExtrusionLengthAfterChangeFilament and
            // alternates the letter between A and B ("E" becomes "A"), then zeroes both axes,
            // travels to X0 Y0 as written (the G0 text negates the offsets that GCodeLine adds
            // back) and extrudes up to that total.
            if (writerConfig.IsChangeFilament)
            {
                writerConfig.ExtureCount = config.ExtrusionLengthAfterChangeFilament;
                writerConfig.Filament = writerConfig.Filament == "A" ? "B" : "A";
                GCodeLineGroup g = new GCodeLineGroup(
                    @"G92 A0
G92 B0
G0 X" + (-config.PositionOffsetX).ToString() + " Y" + (-config.PositionOffsetY).ToString() + @"
G1 " + string.Format("F{2} {3}{1}", writerConfig.LineNum, writerConfig.ExtureCount, config.ExtrusionSpeedAfterChangeFilament * 60, writerConfig.Filament));
                g.NormalGroup = true;
                sb.Append(g.ToString(config, writerConfig));
            }

            MoveGCodeLine.G0.Reset();
            sb.AppendLine(MoveGCodeLine.G0.ToString(config, writerConfig
                , moveGCodeLine.Items["X"].Value.Value, moveGCodeLine.Items["Y"].Value.Value));
            sb.AppendLine(GCodeZLine.Minus.ToString(config, writerConfig));
            if (moveGCodeLine.Distance > 1.5)
                sb.AppendLine(GCodeELine.Default.ToString(config, writerConfig));
            // Cleared here so one request causes one switch.
            if (writerConfig.IsChangeFilament)
                writerConfig.IsChangeFilament = false;
            return sb.ToString();
        }
    }
}
