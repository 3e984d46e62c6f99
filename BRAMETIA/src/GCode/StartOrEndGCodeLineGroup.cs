using System;

namespace BRAMETIA.GCode
{
    /// <summary>
    /// Emits the start or end block from NC2GCConfig, using the filament-change templates when
    /// IsFilamentChanged is set, or null when the chosen template is empty. Each {Name} placeholder
    /// matching a public field with a non-null value is replaced by that value's ToString, so
    /// {NozzleTemperature} becomes 210 with the defaults. Unlike the other writers it does not
    /// advance LineNum.
    /// </summary>
    public class StartOrEndGCodeLineGroup : GCodeLineGroup
    {
        public static StartOrEndGCodeLineGroup Start = new StartOrEndGCodeLineGroup(true);
        public static StartOrEndGCodeLineGroup End = new StartOrEndGCodeLineGroup(false);

        public bool IsStart;

        public StartOrEndGCodeLineGroup(bool isStart)
        {
            this.IsStart = isStart;
            this.NormalGroup = true;
        }

        public override string ToString(NC2GCConfig config, GCodeWriterConfig writerConfig)
        {
            string code = null;
            if (config.IsFilamentChanged)
                code = IsStart ? config.ChangeStartGCode : config.ChangeEndGCode;
            else
                code = IsStart ? config.StartGCode : config.EndGCode;
            if (string.IsNullOrEmpty(code))
                return null;
            foreach (var par in typeof(NC2GCConfig).GetFields())
            {
                object val = par.GetValue(config);
                if (val == null)
                    continue;
                code = code.Replace(string.Format("{{{0}}}", par.Name), val.ToString());
            }
            return code;
        }
    }
}
