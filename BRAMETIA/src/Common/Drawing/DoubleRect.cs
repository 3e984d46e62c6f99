namespace BRAMETIA.Common.Drawing
{
    /// <summary>
    /// Bounds of the imported points; Top holds the smaller Y.
    /// </summary>
    public class DoubleRect
    {
        public double Left;
        public double Right;
        public double Top;
        public double Bottom;
    }
}
