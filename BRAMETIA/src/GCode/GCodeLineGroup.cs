/*
 * Writes a run of GCodeLines as one block under a ';New Group' comment. For toolpath groups
 * (NormalGroup false) the first line is reached through GCodeRetreatLineGroup unless it is the
 * first line of the whole output, and on layer 1 with a Distance bottom a support pattern is
 * written before each line at which the travelled distance passes SupportIntervalLength. Groups
 * parsed from text instead write a Z move to the layer height before their first line, again
 * except at the very start.
 */
using System.Collections.Generic;
using System.Text;

namespace BRAMETIA.GCode
{
    /// <summary>
    /// 一组线
    /// </summary>
    public class GCodeLineGroup : IGCodeWriter
    {
        public bool NormalGroup = false;
        public List<GCodeLine> Items = new List<GCodeLine>();

        public GCodeLineGroup()
        {

        }

        public GCodeLineGroup(string code)
        {
            GCodeReader r = new GCodeReader(code);
            NormalGroup = true;
            Items = r.Lines;
        }

        public virtual string ToString(NC2GCConfig config, GCodeWriterConfig writerConfig)
        {
            StringBuilder sb = new StringBuilder(";New Group\r\n");
            int i = 0;
            writerConfig.IsFirstInGroup = true;

            double count = 0;
            foreach (GCodeLine line in Items)
            {
                #region 打印支撑
                if (writerConfig.LayerNum == 1 && config.BottomType == BottomType.Distance && !NormalGroup)
                {
                    // Example with the default interval 50: distances 30 then 25 reach 55, so the
                    // pattern is centred on the second line's X and Y and the count restarts at 0,
                    // dropping the excess 5.
                    count += line.Distance;
                    if (count > config.SupportIntervalLength)
                    {
                        count = 0;
                        GCodeDistanceSupportLineGroup g = new GCodeDistanceSupportLineGroup(line.Items["X"].Value.Value, line.Items["Y"].Value.Value);
                        sb.AppendLine(g.ToString(config, writerConfig));
                    }
                }
                #endregion

                if (i == 0 && !writerConfig.IsFirstOfAll)
                {
                    if (writerConfig.IsFirstInGroup && !NormalGroup)
                    {
                        GCodeRetreatLineGroup retreatGroup = new GCodeRetreatLineGroup(line);
                        sb.AppendLine(retreatGroup.ToString(config, writerConfig));

                        writerConfig.IsFirstInGroup = false;
                    }
                    else
                    {
                        sb.AppendLine(GCodeZLine.Minus.ToString(config, writerConfig));
                        sb.AppendLine(line.ToString(config, writerConfig));
                    }
                }
                else
                {
                    if (i > Items.Count - 1 && !writerConfig.IsLastInGroup && !NormalGroup)
                    {
                    }
                    else
                    {
                        sb.AppendLine(line.ToString(config, writerConfig));
                    }
                }
                // Cleared after the first line written anywhere, so every later toolpath group
                // starts with a retreat.
                writerConfig.IsFirstOfAll = false;
                i++;
            }
            return sb.ToString();
        }
    }
}
