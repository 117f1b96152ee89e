/*
 * Tests whether a phrase loosely matches a reference text by edit distance. ComputeMultiple gives
 * one score per target word, Compute scores a word against each reference word with
 * LevenshteinDistance and keeps the best, and InLimits rejects if any score exceeds threshold. All
 * methods are static and keep no state.
 */
using System;

namespace Assets.Scripts.Misc
{
    internal class FuzzyString
    {
        private const string BraviviaTag = "Bravivia: FuzzyString:\t";

        /// <summary>
        /// True only when target has a word and every whitespace-separated word of it is within
        /// threshold edits of some word in reference, e.g. "helo world" against "hello world" with
        /// threshold 1.
        /// </summary>
        public static bool InLimits(string target, string reference, int threshold)
        {
            var results = ComputeMultiple(target, reference, threshold);
            var flag = results.Length > 0;
            for (var i = 0; i < results.Length; i++)
                if (results[i] > threshold)
                {
                    flag = false;
                    break;
                }

            return flag;
        }

        private static int[] ComputeMultiple(string target, string reference, int threshold)
        {
            // A null separator with RemoveEmptyEntries splits on any whitespace and drops empty
            // pieces, so "  a  b " gives two words and a blank target gives none.
            var targetComponents = target.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            var distances = new int[targetComponents.Length];
            for (var i = 0; i < targetComponents.Length; i++)
                distances[i] = Compute(targetComponents[i], reference, threshold);
            return distances;
        }

        private static int Compute(string target, string reference, int threshold)
        {
            // Starts above threshold so a word with no close match still returns a value that
            // InLimits rejects.
            var best = threshold + 100;
            var words = reference.Split();
            for (var i = 0; i < words.Length; i++)
            {
                var d = LevenshteinDistance(target, words[i]);

                if (d <= best) best = d;
                // Stops at the first word within threshold, so a passing result is not always the
                // true minimum.
                if (best <= threshold) break;
            }

            return best;
        }

        private static int LevenshteinDistance(string s, string t)
        {
            var n = s.Length;
            var m = t.Length;
            // d[i, j] holds the edit distance between the first i characters of s and the first j
            // of t; e.g. "helo" and "hello" end with d[4, 5] = 1.
            var d = new int[n + 1, m + 1];

            if (n == 0)
                return m;

            if (m == 0)
                return n;
            var i = 0;
            while (i <= n) d[i, 0] = i++;
            var j = 0;
            while (j <= m) d[0, j] = j++;

            for (i = 1; i <= n; i++)
            for (j = 1; j <= m; j++)
            {
                var cost = t[j - 1] == s[i - 1] ? 0 : 1;

                d[i, j] = Math.Min(
                    Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1),
                    d[i - 1, j - 1] + cost);
            }

            return d[n, m];
        }
    }
}
