using System;
using System.Threading;
using Xunit.Runners;

namespace Backend.Tests
{
    /// <summary>
    /// Runs the tests in this process, so that Mono reads Backend.Tests.exe.config as the
    /// program's own config, library settings included, as it does for a back-office program.
    /// An argument picks one test class by its full name.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            int passed = 0, failed = 0;
            ManualResetEvent finished = new ManualResetEvent(false);
            using (AssemblyRunner runner = AssemblyRunner.WithoutAppDomain(typeof(Program).Assembly.Location))
            {
                runner.OnTestPassed = info => passed++;
                runner.OnTestFailed = info =>
                {
                    failed++;
                    Console.WriteLine("FAILED {0}: {1}\n{2}", info.TestDisplayName, info.ExceptionMessage, info.ExceptionStackTrace);
                };
                runner.OnExecutionComplete = info => finished.Set();
                runner.Start(args.Length > 0 ? args[0] : null, parallel: false);
                finished.WaitOne();
                while (runner.Status != AssemblyRunnerStatus.Idle)
                    Thread.Sleep(50);
            }
            Console.WriteLine("{0} passed, {1} failed", passed, failed);
            return failed == 0 && passed > 0 ? 0 : 1;
        }
    }
}
