/*
 * Holds one G-code line as items keyed by upper-case letter and writes it back as text. Lines with
 * G0 or G1 and an X are rebuilt as moves: the position offsets are added, a feed rate is chosen,
 * and the running extrusion total in GCodeWriterConfig grows by the filament length for Distance.
 * Other lines, and every line while IsStartOrEnd is set, are written as their items in parse
 * order. Each call advances LineNum and stores this line as LastGCodeLine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BRAMETIA.GCode
{
    public class GCodeLine : IGCodeWriter
    {
        public string Code;
        /// <summary>
        /// 是否为注释
        /// </summary>
        public bool IsComment;
        /// <summary>
        /// 距离
        /// </summary>
        public double Distance;

        public Dictionary<string, GCodeItem> Items = new Dictionary<string, GCodeItem>();

        public GCodeLine(string code)
        {
            Init(code);
        }

        public virtual string ToString(NC2GCConfig config, GCodeWriterConfig writerConfig)
        {
            StringBuilder sb = new StringBuilder();
            writerConfig.LineNum++;
            // A line taking this path must also carry a Y item, which is read below.
            if (!writerConfig.IsStartOrEnd && Items.ContainsKey("G") && Items.ContainsKey("X") && ((int)Items["G"].Value == 0 || (int)Items["G"].Value == 1))
            {
                writerConfig.ExtureCount = Math.Round(writerConfig.ExtureCount + config.GetExtrusionLength(Distance), 5);
                // Feed choice: MoveSpeed for G0; for G1 PrintSpeed, then FirstLayerSpeed on layer
                // 1, and SpeedAfterChangeFilament whenever IsChangeLayer is set, which wins over
                // both.
                double speed = config.MoveSpeed;
                if ((int)Items["G"].Value == 1)
                {
                    speed = config.PrintSpeed;
                    if (writerConfig.LayerNum == 1)
                        speed = config.FirstLayerSpeed;
                    if (writerConfig.IsChangeLayer)
                    {
                        speed = config.SpeedAfterChangeFilament;
                    }
                }
                string rs = null;
                if (Items["G"].Value == 1)
                {
                    // Argument 0 is unused, so no N word is printed. Example with PositionOffsetX
                    // -100: X110 is written as X10, and a speed of 50 as F3000.
                    rs = string.Format("G{1} F{5} X{2} Y{3} {6}{4}", writerConfig.LineNum, Items["G"].Value, Items["X"].Value + config.PositionOffsetX, Items["Y"].Value + config.PositionOffsetY, writerConfig.ExtureCount, speed * 60, writerConfig.Filament);
                }
                else
                {
                    rs = string.Format("G{1} F{4} X{2} Y{3}", writerConfig.LineNum, Items["G"].Value, Items["X"].Value + config.PositionOffsetX, Items["Y"].Value + config.PositionOffsetY, speed * 60);
                }
                sb.Append(rs);
            }
            else
            {
                StringBuilder temp = new StringBuilder();
                // N words are dropped, and values use default number formatting, so X12.50 is
                // written X12.5.
                foreach (var item in Items.Where(p => p.Key != "N").OrderBy(p => p.Value.Order))
                {
                    temp.AppendFormat("{0}{1} ", item.Key, item.Value.Value);
                }
                temp.Remove(temp.Length - 1, 1);
                sb.AppendFormat("{1}", writerConfig.LineNum, temp.ToString());
            }
            writerConfig.LastGCodeLine = this;
            return sb.ToString();
        }

        /// <summary>
        /// Null or empty text leaves the line with no items; text starting with ';' is only marked
        /// as a comment. A repeated letter makes Items.Add throw ArgumentException, and words whose
        /// tail is not a number keep their position but are left out of Items.
        /// </summary>
        protected virtual void Init(string code)
        {
            if (string.IsNullOrEmpty(code))
                return;

            if (code.StartsWith(";"))
            {
                IsComment = true;
            }
            else
            {
                // Splits on spaces, skipping empty words, and each word takes its position as its
                // output order.
                int i = 0;
                foreach (string v in code.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var item = new GCodeItem(v);
                    item.Order = i;
                    if (!string.IsNullOrEmpty(item.Letter))
                        Items.Add(item.Letter.ToUpper(), item);
                    i++;
                }
            }
            Code = code;
        }
    }
}
