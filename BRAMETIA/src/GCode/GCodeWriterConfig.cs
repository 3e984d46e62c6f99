/*
 * Mutable state shared by every writer through one output pass: line counter, running extrusion
 * total, layer and Z, group and position flags, the box used by the grid bottom, and the filament
 * letter.
 */
namespace BRAMETIA.GCode
{
    public class GCodeWriterConfig
    {
        public int LineNum;
        public double ExtureCount;
        public int LayerNum;
        public double Z;
        public bool IsFirstOfAll = true;
        public bool IsFirstInGroup;
        public bool IsLastInGroup;
        public bool IsFirstInLayer;
        public bool IsLastInLayer;
        public bool IsStartOrEnd;
        public GCodeLine LastGCodeLine;

        public double Left;
        public double Right;
        public double Top;
        public double Bottom;

        public bool IsChangeFilament;
        public bool IsChangeLayer;

        public string Filament = "E";
    }
}
