using System.Collections.Generic;

namespace medicine.Resources
{
    public static class Money
    {
        private static readonly string[] digits = { "không", "một", "hai", "ba", "bốn", "năm", "sáu", "bảy", "tám", "chín" };
        private static readonly string[] groups = { "", " nghìn", " triệu", " tỷ" };

        /// <summary>
        /// The amount in Vietnamese words followed by "đồng", first letter capital: 105 gives
        /// "Một trăm linh năm đồng", 1015000 "Một triệu không trăm mười lăm nghìn đồng".
        /// </summary>
        public static string AmountInWords(int amount)
        {
            if (amount == 0) return "Không đồng";
            var parts = new List<string>();
            int group = 0;
            while (amount > 0)
            {
                int three = amount % 1000;
                amount /= 1000;
                if (three > 0)
                    parts.Insert(0, ReadThree(three, amount > 0) + groups[group]);
                group++;
            }
            string words = string.Join(" ", parts) + " đồng";
            return char.ToUpper(words[0]) + words.Substring(1);
        }

        /// <summary>
        /// Reads 0-999; full also reads a zero hundred ("không trăm") for a group that is not the
        /// leading one.
        /// </summary>
        private static string ReadThree(int n, bool full)
        {
            int hundred = n / 100, ten = n / 10 % 10, unit = n % 10;
            var words = new List<string>();
            if (hundred > 0 || full)
                words.Add(digits[hundred] + " trăm");
            if (ten == 0)
            {
                if (unit > 0 && words.Count > 0) words.Add("linh");
            }
            else
                words.Add(ten == 1 ? "mười" : digits[ten] + " mươi");
            if (unit > 0)
            {
                if (unit == 5 && ten > 0) words.Add("lăm");
                else if (unit == 1 && ten > 1) words.Add("mốt");
                else words.Add(digits[unit]);
            }
            return string.Join(" ", words);
        }
    }
}
