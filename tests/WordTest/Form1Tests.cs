/*
 * Drives Form1 by calling its private button handlers through reflection, then checks the files,
 * log lines, Globals.Words entries and window titles each click produces. Button1 creates a
 * numbered document in the run folder and opens its window as a form of this process. Button2
 * appends window titles to windowsarray.txt, and Button3 toggles the timer. Each test closes the
 * document windows it opened, so later tests do not find them in Application.OpenForms.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WordTest;
using Xunit;

namespace Tests.WordTest
{
    public class Form1Tests
    {
        /// <summary>
        /// The handler is found by the name pattern, such as Button1_Click, and receives a null
        /// sender, so these tests rely on the handlers not needing it.
        /// </summary>
        private static void Click(Form1 form, string button)
        {
            typeof(Form1).GetMethod(button + "_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Returns null when no open form has exactly this title, so a following Close would throw.
        /// </summary>
        private static Form DocumentWindow(string title) =>
            Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title);

        [Fact]
        public void Start_makes_numbered_documents_and_watches_their_windows()
        {
            using (var run = new RunFolder())
            using (var form = new Form1())
            {
                form.Show();
                Click(form, "Button1");
                Click(form, "Button1");

                Assert.True(File.Exists(Path.Combine(run.Edoka, "Dokument1.docx")));
                Assert.True(File.Exists(Path.Combine(run.Edoka, "Dokument2.docx")));
                Assert.Contains("Dokument2 : Gestartet", run.Log);
                Assert.Contains("Dokument2 : In Word-Collection", run.Log);
                Assert.True(Globals.Words.Contains("Dokument1"));

                // Removal from Globals.Words is checked only after the log shows that Dokument1's
                // window was found, so the close happens while the window is being watched.
                Assert.True(RunFolder.WaitFor(() => run.Log.Contains("Dokument1.docx : Dok in Win-List")));
                DocumentWindow("Dokument1.docx - Word").Close();
                Assert.True(RunFolder.WaitFor(() => !Globals.Words.Contains("Dokument1")));
                Assert.True(Globals.Words.Contains("Dokument2"));
                DocumentWindow("Dokument2.docx - Word").Close();
            }
        }

        [Fact]
        public void Log_Prozesslist_appends_the_window_titles()
        {
            using (var run = new RunFolder())
            using (var form = new Form1())
            {
                form.Show();
                Click(form, "Button1");
                Click(form, "Button2");
                Click(form, "Button2");

                string[] lines = File.ReadAllLines(Path.Combine(run.Tssettings, "windowsarray.txt"));
                // Two clicks must leave two "Form1" lines, which shows that each click appends to
                // the file rather than rewriting it.
                Assert.Equal(2, lines.Count(l => l == "\"Form1\""));
                Assert.Contains("\"Dokument1.docx - Word\"", lines);
                DocumentWindow("Dokument1.docx - Word").Close();
            }
        }

        [Fact]
        public void Button3_starts_and_stops_the_timer()
        {
            using (var form = new Form1())
            {
                // MyTimer is a non-public property, so it is read through reflection to see the
                // Enabled state each click leaves behind.
                var timer = (System.Timers.Timer)typeof(Form1).GetProperty("MyTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Click(form, "Button3");
                Assert.True(timer.Enabled);
                Click(form, "Button3");
                Assert.False(timer.Enabled);
            }
        }

        [Fact]
        public void A_name_without_percent_gives_every_document_one_name()
        {
            // MySettings.Default is shared by every test, so the old name is saved here and
            // restored in finally, even when an assertion fails.
            string setting = global::WordTest.My.MySettings.Default.Dokumentname;
            global::WordTest.My.MySettings.Default.Dokumentname = "Brief";
            try
            {
                using (var run = new RunFolder())
                using (var form = new Form1())
                {
                    form.Show();
                    Click(form, "Button1");
                    Click(form, "Button1");

                    // Without a percent sign, both clicks reuse the name Brief: the folder holds
                    // one file, while the log holds two start entries.
                    Assert.Equal(new[] { "Brief.docx" }, Directory.GetFiles(run.Edoka).Select(Path.GetFileName));
                    Assert.Equal(2, run.Log.Split('\n').Count(l => l.Contains("Brief : Gestartet")));
                    // ToList copies the matches first, because closing a form removes it from
                    // Application.OpenForms during the loop.
                    foreach (Form window in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Brief.docx - Word").ToList())
                        window.Close();
                }
            }
            finally
            {
                global::WordTest.My.MySettings.Default.Dokumentname = setting;
            }
        }
    }
}
