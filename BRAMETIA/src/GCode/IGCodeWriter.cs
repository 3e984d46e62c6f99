/*
 * Renders G-code text from the settings while updating the shared writer state.
 */
namespace BRAMETIA.GCode
{
    public interface IGCodeWriter
    {
        string ToString(NC2GCConfig config, GCodeWriterConfig writerConfig);
    }
}
