/*
 * Holds the parts of one address and renders them as a KIX string. The string is the postal code
 * and house number, plus an X and the suffix when the KIX format is asked for, all upper-cased.
 */
using System.Text;

namespace QuaraNo.Common.Toolkix
{
    public class KixModel
    {
        public string Postcode { get; set; }
        public string Straatnaam { get; set; }
        public string Huisnummer { get; set; }
        public string HuisnummerToevoeging { get; set; }
        public KixStatus Status { get; set; }

        public override string ToString()
        {
            return this.ToString(ToolkixResult.KIX);
        }

        /// <summary>
        /// Example: Postcode 1234ab, Huisnummer 10 and suffix a give 1234AB10XA for KIX and
        /// 1234AB10 for SKIX; a null part appends nothing.
        /// </summary>
        public string ToString(ToolkixResult res)
        {
            var str = new StringBuilder();
            str.Append(this.Postcode);
            str.Append(this.Huisnummer);
            if (res == ToolkixResult.KIX)
            {
                if (!string.IsNullOrEmpty(this.HuisnummerToevoeging))
                    str.Append("X").Append(this.HuisnummerToevoeging);
            }
            return str.ToString().ToUpper();
        }

        /// <summary>
        /// Status is left as it was.
        /// </summary>
        public void Clear()
        {
            this.Postcode = string.Empty;
            this.Straatnaam = string.Empty;
            this.Huisnummer = string.Empty;
            this.HuisnummerToevoeging = string.Empty;
        }
    }
}
