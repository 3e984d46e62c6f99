/*
 * Loads an NC program and turns its cutting passes into Paths and a bounding Rect. X and Y carry
 * over between lines, and only lines with a negative Z are collected: a pass opens at a plunge to
 * the depth of the first plunge and closes at the first line without Z or with Z at or above zero.
 * Lines after the first T2 selection go to a second list, which widens Rect but never reaches
 * Paths.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using BRAMETIA.Common.Drawing;
using BRAMETIA.GCode;

namespace BRAMETIA.PathImport.NC
{
    [PathImportAttribute("NC", ".nc")]
    public class NCPathImport : PathImport
    {
        public override void LoadFile(string path, byte[] content = null)
        {
            string code = string.Empty;
            // Null or empty content means the file at path is read; otherwise the bytes are
            // decoded with Encoding.Default.
            if (content == null || content.Length == 0) //本地文件，兼容abs2topath没有转成二进制
                code = File.ReadAllText(path);
            else
                code = Encoding.Default.GetString(content);
            GCodeReader r = new GCodeReader(code);

            bool inPass = false;
            double minx = double.MaxValue;
            double maxx = double.MinValue;
            double miny = double.MaxValue;
            double maxy = double.MinValue;

            List<GCodeLineGroup> list = new List<GCodeLineGroup>();
            List<List<GCodeLineGroup>> toolLists = new List<List<GCodeLineGroup>>() { list };

            // Depth 0 means not yet set. Example: a first plunge to Z-1 fixes it; a later plunge
            // from outside a pass to Z-2 is skipped, but lines at Z-2 inside an open pass are
            // still collected.
            double depth = 0;
            bool isFirstTool = true;
            // Where the tool stands, from X0 Y0 until a line gives X or Y.
            GCodeItem lastX = new GCodeItem("X0");
            GCodeItem lastY = new GCodeItem("Y0");
            foreach (GCodeLine line in r.Lines)
            {
                // The first line that selects T2 opens a second list; isFirstTool turns false
                // then, so only one is opened.
                if (line.Items.ContainsKey("T") && line.Items["T"].Value == 2 && isFirstTool)
                {
                    list = new List<GCodeLineGroup>();
                    toolLists.Add(list);
                    isFirstTool = false;
                }

                if (list == null)
                    continue;

                // A line that leaves out X or Y keeps where the tool stands.
                if (!line.Items.ContainsKey("X"))
                    line.Items.Add("X", lastX);
                if (!line.Items.ContainsKey("Y"))
                    line.Items.Add("Y", lastY);
                lastX = line.Items["X"];
                lastY = line.Items["Y"];

                // A line without Z ends the pass and is not collected itself, though it has
                // already updated lastX and lastY.
                if (!line.Items.ContainsKey("Z"))
                {
                    inPass = false;
                    continue;
                }
                if (!inPass && line.Items["Z"].Value < 0)//表示步进了
                {
                    if (depth == 0)
                        depth = line.Items["Z"].Value.Value;

                    if (depth != line.Items["Z"].Value.Value)
                        continue;

                    list.Add(new GCodeLineGroup());
                    inPass = true;
                }
                else
                {
                    if (line.Items["Z"].Value >= 0)
                    {
                        inPass = false;
                        continue;
                    }
                }

                // Null only when a T2 opened an empty list while a pass was open; such lines are
                // skipped until the next plunge.
                GCodeLineGroup group = list.LastOrDefault();
                if (group != null)
                {
                    group.Items.Add(line);
                    double x = line.Items["X"].Value.Value;
                    double y = line.Items["Y"].Value.Value;
                    // The bounds cover the points of every tool list.
                    if (x < minx)
                        minx = x;
                    if (x > maxx)
                        maxx = x;
                    if (y < miny)
                        miny = y;
                    if (y > maxy)
                        maxy = y;
                }
            }

            // With no point collected, Rect stays empty.
            if (minx > maxx)
                minx = maxx = miny = maxy = 0;
            Rect.Left = minx;
            Rect.Right = maxx;
            Rect.Top = miny;
            Rect.Bottom = maxy;

            // Each group of the first tool becomes one polyline of its points in order.
            Paths = new List<List<DoublePoint>>();
            foreach (var group in toolLists[0])
            {
                List<DoublePoint> tmpList = new List<DoublePoint>();
                foreach (GCodeLine line in group.Items)
                {
                    double x = line.Items["X"].Value.Value;
                    double y = line.Items["Y"].Value.Value;
                    tmpList.Add(new DoublePoint(x, y));
                }
                Paths.Add(tmpList);
            }

            CleanPaths();
        }
    }
}
