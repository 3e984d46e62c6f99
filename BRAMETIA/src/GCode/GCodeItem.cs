/*
 * Parses one word of a G-code line: if the text after the first character reads as a double, that
 * character becomes Letter with the parsed Value and DecimalPlaces counts the digits after the
 * point ("X12.50" gives 2); otherwise the whole word goes to Code and Letter stays null.
 */
using System;

namespace BRAMETIA.GCode
{
    public class GCodeItem
    {
        public string Letter;
        public double? Value;
        public string Code;
        /// <summary>
        /// 小数位数
        /// </summary>
        public int DecimalPlaces;
        public double Order;

        public GCodeItem(string code)
        {
            var valueStr = code.Substring(1);
            double value = 0;
            if (double.TryParse(valueStr, out value))
            {
                Letter = code[0].ToString();
                Value = value;
                var index = valueStr.IndexOf(".");
                if (index == -1)
                {
                    DecimalPlaces = 0;
                }
                else
                {
                    DecimalPlaces = valueStr.Length - index - 1;
                }
            }
            else
                Code = code;
        }
    }
}
