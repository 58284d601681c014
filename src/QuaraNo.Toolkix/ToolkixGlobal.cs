/*
 * Checks that a string is exactly four digits followed by two letters, for example 1234AB; any
 * other length returns false.
 */
namespace QuaraNo.Common.Toolkix
{
    public class ToolkixGlobal
    {
        public static bool PostalcodeMatch(string postcode)
        {
            if (postcode.Length == 6)
            {
                for (int i = 0; i < postcode.Length; i++)
                {
                    if (!( (i < 4 && char.IsDigit(postcode[i])) || (i >= 4 && char.IsLetter(postcode[i])) ))
                        return false;
                }
                return true;
            }
            return false;
        }
    }
}
