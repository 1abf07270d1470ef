/*
 * Checks that ApplicationFileWatcher, set up with a file name and then SetWindowName, sees a shown
 * form as the active document when the form's title follows one of several title patterns. It also
 * checks that the watcher rejects another document's window. A further test checks that
 * DocumentClosed fires exactly once, after the document's lock file disappears. The window tests
 * show a real Form with the title and call doc_is_active while that form is open.
 */
using System.IO;
using System.Windows.Forms;
using WordTest;
using Xunit;

namespace Tests.WordTest
{
    public class ApplicationFileWatcherTests
    {
        /// <summary>
        /// SetWindowName is called only after Filename is set, and the constructor test follows the
        /// same order.
        /// </summary>
        private static ApplicationFileWatcher Watcher(string filename)
        {
            var watcher = new ApplicationFileWatcher();
            watcher.ApplicationType = 1;
            watcher.Filename = filename;
            watcher.SetWindowName();
            return watcher;
        }

        [Theory]
        [InlineData("Brief.docx - Word")]
        [InlineData("Brief.docx [Kompatibilitätsmodus] - Word")]
        [InlineData("Brief.docx (Seitenansicht) - Word")]
        [InlineData("Brief.docx  -  Kompatibilitätsmodus - Word")]
        public void Each_title_template_finds_the_document(string title)
        {
            using (var window = new Form { Text = title })
            {
                window.Show();
                Assert.True(Watcher("Brief.docx").doc_is_active());
            }
        }

        [Fact]
        public void The_constructor_takes_the_type_and_the_file_name()
        {
            using (var window = new Form { Text = "Brief.docx - Word" })
            {
                window.Show();
                var watcher = new ApplicationFileWatcher(1, "Brief.docx");
                watcher.SetWindowName();
                Assert.True(watcher.doc_is_active());
            }
        }

        [Fact]
        public void Another_documents_window_is_no_match()
        {
            using (var window = new Form { Text = "Brief2.docx - Word" })
            {
                window.Show();
                Assert.False(Watcher("Brief.docx").doc_is_active());
            }
        }

        [Fact]
        public void A_lock_file_keeps_the_document_open_until_it_is_gone()
        {
            using (var run = new RunFolder())
            {
                // The lock file name is Brief.docx with its first two characters replaced by "~$";
                // the file only has to exist, so it is left empty.
                string lockFile = Path.Combine(run.Edoka, "~$ief.docx");
                File.WriteAllText(lockFile, "");
                var watcher = Watcher("Brief.docx");
                int closed = 0;
                watcher.DocumentClosed += () => closed++;
                watcher.Start();

                // While the lock file exists, 2.5 seconds of watching must pass without any close
                // event.
                System.Threading.Thread.Sleep(2500);
                Assert.Equal(0, closed);
                File.Delete(lockFile);
                Assert.True(RunFolder.WaitFor(() => closed > 0));
                // Waiting again after the first event checks that the watcher does not report the
                // same closing a second time.
                System.Threading.Thread.Sleep(1500);
                Assert.Equal(1, closed);
            }
        }
    }
}
