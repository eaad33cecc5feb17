/*
 * Checks the `Log` helper by reading the file it writes and matching entries by level, caller
 * name, message and exception text. Tests that read the whole file tell their own entries apart by
 * a fresh GUID message. The program test reads only what was added after the length it recorded
 * before running.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace log4nettest.Tests
{
    public class LogTests
    {
        private const string Caller = "log4nettest.Tests.LogTests.";
        /// <summary>
        /// Reads assume log entries land in this file under the test's base directory.
        /// </summary>
        private static readonly string LogFile = Path.Combine(AppContext.BaseDirectory, "logs", "log.txt");

        /// <summary>
        /// Gives 0 when the file does not exist yet, so a first run reads from the start.
        /// </summary>
        private static long LogLength() => File.Exists(LogFile) ? new FileInfo(LogFile).Length : 0;

        private static string ReadLog(long from = 0)
        {
            // `FileShare.ReadWrite` lets this open the file while the logger may still hold it
            // open for writing.
            using var stream = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            stream.Position = from;
            return new StreamReader(stream).ReadToEnd();
        }

        private class ProbeException : Exception
        {
            /// <summary>
            /// Logging inside the constructor records the method that creates the exception as the
            /// caller, which the last test checks.
            /// </summary>
            public ProbeException(string message) => Log.Warn(message);
        }

        [Fact]
        public void ProgramLogsEveryRoundAndPrintsOk()
        {
            var output = new StringWriter();
            Console.SetOut(output);
            // With empty input, any console read by the program gets end of input at once.
            Console.SetIn(new StringReader(""));
            long start = LogLength();
            // Runs the entry point of the assembly that defines `Log`, with an empty argument
            // array.
            typeof(Log).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            string[] lines = ReadLog(start).Split(Environment.NewLine);
            Assert.Equal("ok", output.ToString());
            const string main = " log4nettest.Program.Main - ";
            Assert.Equal(20000, lines.Count(l => l.Contains("ERROR" + main)));
            Assert.Equal(10000, lines.Count(l => l.StartsWith("System.IndexOutOfRangeException")));
            Assert.Equal(10000, lines.Count(l => l.Contains("INFO" + main + "info++++")));
        }

        [Fact]
        public void EachLevelIsLoggedUnderTheCaller()
        {
            string id = Guid.NewGuid().ToString();
            Log.Error(id);
            Log.Info(id);
            Log.Warn(id);
            string log = ReadLog();
            foreach (string level in new[] { "ERROR", "INFO", "WARN" })
                Assert.Contains($"{level} {Caller}{nameof(EachLevelIsLoggedUnderTheCaller)} - {id}", log);
        }

        [Fact]
        public void EntryCarriesTheException()
        {
            string id = Guid.NewGuid().ToString();
            try { throw new InvalidOperationException(id); }
            catch (Exception e)
            {
                Log.Error(id, e);
                Log.Info(id, e);
                Log.Warn(id, e);
            }
            string log = ReadLog(), caller = Caller + nameof(EntryCarriesTheException), nl = Environment.NewLine;
            foreach (string level in new[] { "ERROR", "INFO", "WARN" })
                Assert.Contains($"{level} {caller} - {id}{nl}System.InvalidOperationException: {id}{nl}   at {caller}()", log);
        }

        [Fact]
        public void ExceptionConstructorsAreNamedAfterTheirCreator()
        {
            string id = Guid.NewGuid().ToString();
            new ProbeException(id);
            Assert.Contains($"WARN {Caller}{nameof(ExceptionConstructorsAreNamedAfterTheirCreator)} - {id}", ReadLog());
        }
    }
}
