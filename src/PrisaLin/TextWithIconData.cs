/*
 * Holds a text key and an image key, both empty by default.
 */
namespace PrisaLin
{
    public class TextWithIconData
    {
        public string key = string.Empty;
        public string imgKey = string.Empty;

        public TextWithIconData()
        {
        }
    }
}
