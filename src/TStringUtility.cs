/*
 * Extension methods that cut a string to a maximum length and end it with an ellipsis when cut.
 */
using System;

namespace Selravan.YouYTube.Utility
{
    public static class TStringUtility
    {
        private const String DefaultEllipsis = "...";

        public static String LimitLength(this String s, Int32 maxLength)
        {
            return LimitLength(s, maxLength, DefaultEllipsis);
        }

        public static string LimitLength(this String s, Int32 maxLength, String ellipsis)
        {
            if (s == null)
            { throw new ArgumentNullException("字符串不能为null。"); }
            if (ellipsis == null)
            { ellipsis = ""; }

            // A null ellipsis has become empty here, so then any maxLength of at least 1 passes.
            if (maxLength <= ellipsis.Length)
            { throw new ArgumentException("最大长度太短，至少要比省略号长度长。"); }
            if (s.Length <= maxLength)
            { return s; }

            // Prefix plus ellipsis is exactly maxLength: "abcdefghij" with 8 and "..." keeps 5
            // characters and gives "abcde...".
            return String.Format("{0}{1}", s.Substring(0, maxLength - ellipsis.Length),
                ellipsis);
        }
    }
}
