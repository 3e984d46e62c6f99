/*
 * Writes one filament retract (Minus) or re-prime (Default) move and keeps the running extrusion
 * total in GCodeWriterConfig current, since the filament axis is written as an absolute total.
 * GCodeRetreatLineGroup pairs the two around a travel: Minus before lifting, Default after
 * lowering. With config.HasRetreat false both return null and LineNum is not advanced.
 */
using System;

namespace BRAMETIA.GCode
{
    public class GCodeELine : IGCodeWriter
    {
        public static GCodeELine Default = new GCodeELine(false);
        public static GCodeELine Minus = new GCodeELine(true);

        public bool IsMinus;

        public GCodeELine(bool isMinus)
        {
            IsMinus = isMinus;
        }

        public string ToString(NC2GCConfig config, GCodeWriterConfig writerConfig)
        {
            if (!config.HasRetreat)
                return null;

            string rs = null;
            writerConfig.LineNum++;
            // Example with RetreatLength 5 and RetreatCompensation 0.2: a total of 12 drops to 7
            // on retract and rises to 12.2 on re-prime, so each pair feeds 0.2 extra.
            if (IsMinus)
            {
                if (writerConfig.IsChangeFilament)
                    writerConfig.ExtureCount = Math.Round(writerConfig.ExtureCount - config.ChangeRetreatLength, 5);
                else
                    writerConfig.ExtureCount = Math.Round(writerConfig.ExtureCount - config.RetreatLength, 5);

                int speed = config.RetreatSpeed;
                if (writerConfig.IsChangeFilament)
                    speed = config.SpeedOfChangeFilament;
                // F is per minute, so a speed of 55 is written as F3300.
                rs = $"G1 F{speed * 60} {writerConfig.Filament}{writerConfig.ExtureCount}";
            }
            else
            {
                if (writerConfig.IsChangeFilament)
                    writerConfig.ExtureCount = Math.Round(writerConfig.ExtureCount + config.RetreatCompensation, 5);
                else
                    writerConfig.ExtureCount = Math.Round(writerConfig.ExtureCount + (config.RetreatLength + config.RetreatCompensation), 5);
                int speed = config.RetreatSpeed;
                if (writerConfig.IsChangeFilament)
                    speed = config.ExtrusionSpeedAfterChangeFilament;
                rs = $"G1 F{speed * 60} {writerConfig.Filament}{writerConfig.ExtureCount}";
            }
            return rs;
        }
    }
}
