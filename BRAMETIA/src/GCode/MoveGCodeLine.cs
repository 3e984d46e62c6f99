/*
 * A reusable line whose G, X and Y are overwritten on each call so the grid and retreat writers
 * can emit moves from bare coordinates; G0 and G1 are shared instances. For G1 the Distance handed
 * to the base writer is measured from the point of the previous call, so the added extrusion
 * covers that segment; Reset forgets the point, so the next move adds none.
 */
namespace BRAMETIA.GCode
{
    public class MoveGCodeLine : GCodeLine
    {
        public static MoveGCodeLine G0 = new MoveGCodeLine(false);
        public static MoveGCodeLine G1 = new MoveGCodeLine(true);

        public bool IsExture;
        public double? x = null;
        public double? y = null;

        public MoveGCodeLine(bool isExture)
            : base(null)
        {
            IsExture = isExture;
        }

        public string ToString(NC2GCConfig config, GCodeWriterConfig writerConfig, double x, double y)
        {
            // The space in "G 1" is accepted because double.TryParse allows leading white space by
            // default.
            if (Items.ContainsKey("G"))
                Items["G"].Value = IsExture ? 1 : 0;
            else
                Items.Add("G", new GCodeItem("G " + (IsExture ? 1 : 0).ToString()));

            if (Items.ContainsKey("X"))
                Items["X"].Value = x;
            else
                Items.Add("X", new GCodeItem("X " + x));

            if (Items.ContainsKey("Y"))
                Items["Y"].Value = y;
            else
                Items.Add("Y", new GCodeItem("Y " + y));

            if (IsExture && this.x != null && this.y != null)
            {
                Distance = GCodeReader.GetDistance(x, y, this.x.Value, this.y.Value);
            }
            else
                Distance = 0;

            this.x = x;
            this.y = y;
            return base.ToString(config, writerConfig);
        }

        public void Reset()
        {
            x = null;
            y = null;
        }
    }
}
