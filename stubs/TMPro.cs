// Stand-in for TextMeshPro (TMPro): the input validator base that TMP_DigitValidator overrides.
namespace TMPro
{
    public abstract class TMP_InputValidator
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
