/*
 * Drives Main end to end as admin, with console input and output swapped for strings. Setting
 * register 0E to 8A and then writing all registers must put "0E8A" in the output. The real console
 * is restored even if Main throws.
 */
using System;
using System.IO;
using Xunit;

namespace UnitedUI.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void AdminEditReachesTheWriteCommand()
        {
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetIn(new StringReader("set 0E 8A\nwrite all\n"));
            Console.SetOut(output);
            try
            {
                Program.Main(new string[] { "admin" });
            }
            finally
            {
                Console.SetIn(stdin);
                Console.SetOut(stdout);
            }

            Assert.Contains("0E8A", output.ToString());
        }
    }
}
