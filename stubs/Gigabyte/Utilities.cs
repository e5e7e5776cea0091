/*
 * Replacement for the maker's helper libraries: splitting a string into tokens, and writing
 * exceptions to the console.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Gigabyte.Utilities
{
    public static class StringToken
    {
        /// <summary>
        /// Appends the pieces of text between separators to tokens, empty ones kept so that
        /// indexes hold; none for null or empty text. The caller clears tokens itself.
        /// </summary>
        public static void Split(string text, string separator, ref List<string> tokens)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            tokens.AddRange(text.Split(new[] { separator }, StringSplitOptions.None));
        }
    }
}

namespace Gigabyte.Diagnostics
{
    public static class DebugConsole
    {
        /// <summary>
        /// Writes the entry type and the exception to the console.
        /// </summary>
        public static void WriteLine(Exception exception, EventLogEntryType entryType)
        {
            Console.WriteLine("{0}: {1}", entryType, exception);
        }
    }
}
