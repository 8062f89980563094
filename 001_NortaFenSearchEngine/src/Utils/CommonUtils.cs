/*
 * Decides whether a segmented word is skipped during highlighting: IsStopword is true only when
 * the word equals, case-sensitively, an entry of Constants.SeparatorWords or Constants.StopWords,
 * and false otherwise, including for null.
 */
namespace NortaFen.SearchEngine.Utils
{
    public class CommonUtils
    {
        public static bool IsStopword(string word)
        {
            string[] separators = Constants.SeparatorWords;
            string[] stopword = Constants.StopWords;
            
            foreach (string s in separators)
            {
                if(s == word)
                {
                    return true;
                }
            }

            foreach (string s in stopword)
            {
                if (s == word)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
