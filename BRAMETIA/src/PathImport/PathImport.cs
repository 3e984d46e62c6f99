using System.Collections.Generic;
using BRAMETIA.Common.Drawing;

namespace BRAMETIA.PathImport
{
    /// <summary>
    /// Reads a file into 2D paths and their bounds.
    /// </summary>
    public abstract class PathImport
    {
        public DoubleRect Rect = new DoubleRect();
        public List<List<DoublePoint>> Paths = new List<List<DoublePoint>>();

        public abstract void LoadFile(string path, byte[] content = null);

        /// <summary>
        /// Removes a point that repeats the one before it, then every path left with fewer than
        /// two points.
        /// </summary>
        protected void CleanPaths()
        {
            foreach (List<DoublePoint> path in Paths)
            {
                for (int i = path.Count - 1; i > 0; i--)
                {
                    if (path[i].X == path[i - 1].X && path[i].Y == path[i - 1].Y)
                        path.RemoveAt(i);
                }
            }
            Paths.RemoveAll(p => p.Count < 2);
        }
    }
}
