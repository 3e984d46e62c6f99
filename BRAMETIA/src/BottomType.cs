namespace BRAMETIA
{
    public enum BottomType
    {
        None,
        Grid,
        /// <summary>
        /// 跳线支撑
        /// </summary>
        Distance,
        /// <summary>
        /// The default config uses this mode; no writer acts on it.
        /// </summary>
        Brim
    }
}
