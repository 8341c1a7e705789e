// Stand-in for the maker's GenLib logging library, which no registry serves: writes each entry
// to standard error with its level and source.
using System;

namespace GenLib.Utils
{
    static class Logger
    {
        public static void Info(string source, string message)
        {
            Console.Error.WriteLine($"INFO [{source}] {message}");
        }

        public static void Warn(string source, string message)
        {
            Console.Error.WriteLine($"WARN [{source}] {message}");
        }
    }
}
