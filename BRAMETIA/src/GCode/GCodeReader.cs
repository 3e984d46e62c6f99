/*
 * Parses G-code text into one line object per non-blank line, in input order, and records on each
 * the straight-line distance from the line kept before it. ToString joins the raw text of the kept
 * lines, each followed by CRLF.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BRAMETIA.GCode
{
    public class GCodeReader
    {
        public List<GCodeLine> Lines = new List<GCodeLine>();

        public GCodeReader(string code)
        {
            using (StringReader sr = new StringReader(code))
            {
                GCodeLine oldLine = null;
                while (true)
                {
                    // Blank lines are dropped, so the line numbers are not kept.
                    string line = sr.ReadLine();
                    // Reaching the end of the text returns from the constructor inside the using
                    // block, which still disposes the reader.
                    if (line == null)
                        return;
                    if (string.IsNullOrWhiteSpace(line))
                        continue;

                    GCodeLine l = new GCodeLine(line);
                    double distance = 0;
                    // Distance is measured from the previous line that was kept, including
                    // comments, and is 0 when either line lacks X or Y.
                    if (oldLine != null && l.Items.ContainsKey("X") && oldLine.Items.ContainsKey("X") && l.Items.ContainsKey("Y") && oldLine.Items.ContainsKey("Y"))
                        distance = GetDistance(l.Items["X"].Value.Value, l.Items["Y"].Value.Value, oldLine.Items["X"].Value.Value, oldLine.Items["Y"].Value.Value);
                    else
                        distance = 0;
                    // oldLine and l are now the same object, so the Distance set next belongs to
                    // the line about to be added.
                    oldLine = l;
                    oldLine.Distance = distance;

                    Lines.Add(l);
                }
            }
        }

        /// <summary>
        /// This is the Euclidean distance, so (3, 4) measured from (0, 0) gives 5.
        /// </summary>
        internal static double GetDistance(double x, double y, double oldx, double oldy)
        {
            return Math.Sqrt(Math.Pow(x - oldx, 2) + Math.Pow(y - oldy, 2));
        }

        public override string ToString()
        {
            string result = string.Empty;
            foreach (GCodeLine gcodeLine in Lines)
                result += gcodeLine.Code + "\r\n";
            return result;
        }
    }
}
