/*
 * Replacement for the maker's single-instance helper: the first instance of the program holds a
 * named mutex, and a later one ends at once. The later one has already written MainWindowStatus 0,
 * which the first instance's watcher answers by showing its window.
 */
using System;
using System.Reflection;
using System.Threading;

namespace Norrano.Shell
{
    public static class WpfSingleInstance
    {
        /// <summary>
        /// Kept for the program's life, so that the mutex stays held.
        /// </summary>
        private static Mutex s_instanceMutex;

        public static void Make()
        {
            bool createdNew;
            s_instanceMutex = new Mutex(true, Assembly.GetEntryAssembly().GetName().Name, out createdNew);
            if (!createdNew)
            {
                Environment.Exit(0);
            }
        }
    }
}
