// Stand-in for the program's hidden-string lookup. The real lookup is not part of this source and
// is not rebuilt: every number gives the placeholder "s" + number, so distinct numbers stay
// distinct and each placeholder is a valid registry value, XML, file and host name.
namespace StringLookup
{
    public static class LocalizedStrings
    {
        public static string GetString(int id)
        {
            return "s" + id;
        }

        public static string getLangText(int id)
        {
            return GetString(id);
        }

        public static string qrp8QdB3yf(int id)
        {
            return GetString(id);
        }
    }
}
