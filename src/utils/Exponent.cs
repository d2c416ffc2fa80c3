namespace utils
{
    /// <summary>
    /// Suffix of a Value for each power of 1000: "", K, M, B, T, then aa, ab ... zz.
    /// </summary>
    public class Exponent
    {
        public string abbr;

        public static readonly Exponent[] Exponents = Create();

        static Exponent[] Create()
        {
            string[] first = { "", "K", "M", "B", "T" };
            var list = new Exponent[first.Length + 26 * 26];
            for (int i = 0; i < list.Length; i++)
            {
                int n = i - first.Length;
                list[i] = new Exponent { abbr = n < 0 ? first[i] : "" + (char)('a' + n / 26) + (char)('a' + n % 26) };
            }
            return list;
        }
    }
}
