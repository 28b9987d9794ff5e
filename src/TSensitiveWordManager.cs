/*
 * Rewrites sensitive words in text using a source-to-destination map loaded from the
 * TSensitiveWords table and kept in the ASP.NET cache. A SQL cache dependency on that table drops
 * the entry when the table changes, so the next call reloads it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selravan.YouYTube.Data;
using System.Web.Caching;
using System.Web;

namespace Selravan.YouYTube.Utility
{
    public static class TSensitiveWordManager
    {
        private const string CacheKey = "Selravan.YouYTube.SensitiveWords";

        public static string Repleace(string source)
        {
            Dictionary<string, string> words = GetSensitiveWords();
            StringBuilder content = new StringBuilder(source);
            // Replacements run one after another on the same buffer, so text inserted for one word
            // can be matched again by a later key.
            foreach (string word in words.Keys)
            {
                content.Replace(word, words[word]);
            }
            return content.ToString();
        }

        private static Dictionary<string, string> GetSensitiveWords()
        {
            Dictionary<string, string> words = (Dictionary<string, string>)HttpContext.Current.Cache[CacheKey];
            if (words != null)
            {
                return words;
            }

            words = new Dictionary<string, string>();
            using (TDataContext db = new TDataContext())
            {
                foreach (TSensitiveWord s in db.TSensitiveWords)
                {
                    // Add throws on a duplicate Source, and then nothing is cached.
                    words.Add(s.Source, s.Destination);
                }
            }

            HttpContext.Current.Cache.Insert(
                CacheKey, words, new SqlCacheDependency("yyt", "TSensitiveWord"));

            return words;
        }
    }
}
