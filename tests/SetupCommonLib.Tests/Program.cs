using System;

namespace SetupCommonLib.Tests
{
    public static class Program
    {
        /// <summary>Started by CommandLineTests: prints what CommandLine reads for the first argument.</summary>
        public static void Main(string[] args)
        {
            Console.Write(CommandLine.GetCommandLineData(args[0]));
        }
    }
}
