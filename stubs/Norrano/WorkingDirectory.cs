/*
 * Replacement for the maker's working directory helper: makes the program's folder the working
 * directory, so that files beside the program are found by relative paths.
 */
using System;
using System.IO;

namespace Norrano.SystemManagement
{
    public class WorkingDirectory
    {
        public void Change2ExeDirectory()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        }
    }
}
