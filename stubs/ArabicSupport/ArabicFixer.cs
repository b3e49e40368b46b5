// Stand-in for the ArabicSupport text shaper: no served package shapes Arabic, so the text only comes back in
// reversed (visual) order.
namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str)
        {
            char[] chars = str.ToCharArray();
            System.Array.Reverse(chars);
            return new string(chars);
        }
    }
}
