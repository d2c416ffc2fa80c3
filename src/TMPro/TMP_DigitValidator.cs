/*
 * Input validator that accepts only the ASCII digits 0 to 9.
 */
using UnityEngine;

namespace TMPro
{
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // If the user input is valid characters
        public override char Validate(ref string text, ref int pos, char ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                ++pos;
                return ch;
            }

            // For any other character it returns the null character and leaves pos unchanged.
            return (char)0;
        }
    }
}
