/*
 * A mutable pair of double coordinates, one point of a 2D path.
 */
namespace BRAMETIA.Common.Drawing
{
    public struct DoublePoint
    {
        public double X;
        public double Y;

        public DoublePoint(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
