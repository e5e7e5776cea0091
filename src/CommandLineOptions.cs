/*
 * Reads the options the program was started with. Only /show is known: it opens the window at
 * once, while a start without it, such as the one at login, keeps the window hidden.
 */
using System;
using System.Linq;

namespace QCharge
{
    /// <summary>
    /// The options of the program's command line.
    /// </summary>
    public static class CommandLineOptions
    {
        const string OPTION_SHOW = "/show";

        /// <summary>
        /// True when an argument of the command line is /show, in any case.
        /// </summary>
        public static bool IsShowTurboCharge()
        {
            return Environment.GetCommandLineArgs().Skip(1).Any(argument => string.Equals(argument, OPTION_SHOW, StringComparison.OrdinalIgnoreCase));
        }
    }
}
