/*
 * Checks that starting an NFCTask writes a console line tagged [NFC]. It captures Console.Out in a
 * StringWriter and restores the original in finally, so later output still reaches the console.
 */
using System;
using System.IO;
using TTManager.Task;
using Xunit;

namespace TTManagerTests
{
    public class NFCTaskTests
    {
        [Fact]
        public void StartTask_ReachesTheNfcHelper()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                new NFCTask().StartTask();
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("[NFC]", output.ToString());
        }
    }
}
