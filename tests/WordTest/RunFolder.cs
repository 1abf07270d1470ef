using System;
using System.IO;
using System.Threading;

namespace Tests.WordTest
{
    /// <summary>
    /// A fresh run folder holding h:/tssettings/edoka, made the working directory, so that the
    /// program's h:\ paths land in it (MONO_IOMAP=all).
    /// </summary>
    sealed class RunFolder : IDisposable
    {
        private readonly string previous = Environment.CurrentDirectory;

        public RunFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "wordtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Edoka);
            Environment.CurrentDirectory = Path;
        }

        public string Path { get; }

        public string Tssettings => System.IO.Path.Combine(Path, "h:", "tssettings");

        public string Edoka => System.IO.Path.Combine(Tssettings, "edoka");

        public string Log => File.Exists(System.IO.Path.Combine(Tssettings, "wordtest_log.txt")) ? File.ReadAllText(System.IO.Path.Combine(Tssettings, "wordtest_log.txt")) : "";

        /// <summary>Waits up to ten seconds for the condition, pumping window messages.</summary>
        public static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100; i++)
            {
                if (condition())
                    return true;
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(100);
            }
            return condition();
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previous;
        }
    }
}
