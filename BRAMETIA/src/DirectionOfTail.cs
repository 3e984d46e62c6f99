/*
 * Byte-sized enum with two values, Inward (0) and Outward (1), for the direction of a tail.
 */
namespace BRAMETIA
{
    public enum DirectionOfTail : byte
    {
        Inward = 0,
        Outward = 1
    }
}
