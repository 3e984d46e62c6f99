/*
 * Writes a G0 Z move at MoveSpeed (80 gives F4800) and advances LineNum: Default lifts to the
 * layer Z plus RetreatZ, Minus returns to the layer Z, so with RetreatZ 0 both print the same
 * value.
 */
namespace BRAMETIA.GCode
{
    public class GCodeZLine : IGCodeWriter
    {
        public static GCodeZLine Default = new GCodeZLine(false);
        public static GCodeZLine Minus = new GCodeZLine(true);

        public bool IsMinus;

        public GCodeZLine(bool isMinus)
        {
            IsMinus = isMinus;
        }

        public string ToString(NC2GCConfig config, GCodeWriterConfig writerConfig)
        {
            writerConfig.LineNum++;
            double gcodeZ = writerConfig.Z;
            if (!IsMinus)
                gcodeZ = writerConfig.Z + config.RetreatZ;
            return string.Format("G{1} F{3} Z{2}", writerConfig.LineNum, 0, gcodeZ, config.MoveSpeed * 60);
        }
    }
}
