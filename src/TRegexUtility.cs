/*
 * Holds one shared, prebuilt pattern that finds http, https or ftp URLs with a dotted host.
 */
using System.Text.RegularExpressions;

namespace Selravan.YouYTube.Utility
{
    public class TRegexUtility
    {
        public static readonly Regex Url = new Regex(@"(http|ftp|https):\/\/[\w\-_]+(\.[\w\-_]+)+([\w\-\.,@?^=%&amp;:/~\+#]*[\w\-\@?^=%&amp;/~\+#])?");
    }
}
