/*
 * Creates documents, logs windows and runs a timed test loop from three buttons. Button1 makes a
 * new wordlib and passes it to Dokument_Bearbeiten. That method numbers the document, builds its
 * name from the Dokumentname setting, asks wordlib to create and complete it, stores it in
 * Globals.Words under that name and then passes this process's main window handle to ShowWindow.
 * Button2 enumerates top-level windows through a callback that collects titles into WindowArray
 * and appends them to a text file. Button3 starts or stops a 100 ms timer whose ticks run
 * BusyLoop.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using WordTest.My;

namespace WordTest
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            Load += Form1_Load;
            // The timer is assigned through its property, so Elapsed is wired to BusyLoop before the
            // form is built; it ticks every 100 ms once started.
            MyTimer = new System.Timers.Timer(100d);
            // InitializeComponent assigns the buttons through their properties, and those setters
            // attach the Click handlers.
            InitializeComponent();
        }

        private wordlib w;
        private bool CreateDocument = true;
        private string Dokumentname;
        private string Dokument_To_Create;
        /// <summary>
        /// Raised before each creation attempt, so the first document gets number 1 and failed
        /// attempts still use up a number.
        /// </summary>
        private int DokumentNr = 0;
        private System.Collections.ArrayList WindowArray = new System.Collections.ArrayList();

        private void Button1_Click(object sender, EventArgs e)
        {
            // Each click replaces w with a fresh instance; only instances whose creation succeeded
            // are also kept in Globals.Words.
            w = new wordlib();
            Dokument_Bearbeiten(CreateDocument);
        }

        private const int STRING_BUFFER_LENGTH = 255;
        private void Dokument_Bearbeiten(bool neu)
        {
            DokumentNr = checked(DokumentNr + 1);
            Dokumentname = MySettingsProperty.Settings.Dokumentname;
            // Every % in the setting becomes the number, so a setting "Brief%" with DokumentNr 3
            // gives "Brief3".
            Dokumentname = Dokumentname.Replace("%", DokumentNr.ToString());
            // Write_Log puts Dokumentname into each line, so the name must be set before this
            // call.
            Write_Log("Gestartet");
            w.dokumentID = DokumentNr.ToString();
            w.DokumentName = Dokumentname;
            w.CreateDoc = true;

            // A document that could not be created is reported and neither completed nor kept.
            if (Operators.ConditionalCompareObjectEqual(w.Create_Dokument_Before_Fill(Dokumentname), false, false))
            {
                Interaction.MsgBox("Dokument konnte nicht erstellt werden.", MsgBoxStyle.OkOnly);
                return;
            }
            w.Dokument_Vervollstaendigen();
            try
            {
                // Removing any entry under the same name first keeps Add from failing on a
                // duplicate key; if no such entry exists, the error is swallowed.
                Globals.Words.Remove(w.DokumentName);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            Write_Log("In Word-Collection");
            Globals.Words.Add(w, w.DokumentName);
            try
            {
                // Of the processes sharing this program's name, only the one whose Id matches the
                // current process sets Apphandle, so it holds this instance's main window handle.
                var pros = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
                foreach (var pro in pros)
                {
                    if (pro.Id == Process.GetCurrentProcess().Id)
                        Globals.Apphandle = (int)pro.MainWindowHandle;
                }

                Win32API.ShowWindow(Globals.Apphandle, 2);
            }
            catch (Exception ex)
            {
                // Errors from the handle lookup or ShowWindow are swallowed; by then the document
                // is already in the collection.
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void Close_Log()
        {
            FileSystem.FileClose(1);
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void Write_Log(string text)
        {
            open_log();
            // Each entry reads date:time - document name : text, and file number 1 is opened and
            // closed around every single write.
            FileSystem.WriteLine(1, DateAndTime.Now.ToShortDateString() + ":" + DateAndTime.Now.ToShortTimeString() + " - " + Dokumentname + " : " + text);
            Close_Log();
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public void open_log()
        {
            FileSystem.FileOpen(1, @"h:\tssettings\wordtest_log.txt", OpenMode.Append);
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void Button2_Click(object sender, EventArgs e)
        {
            // The list is cleared so each click writes only this enumeration's titles, while
            // Append lets the file grow across clicks.
            WindowArray.Clear();
            Search_List();
            FileSystem.FileOpen(2, @"h:\tssettings\windowsarray.txt", OpenMode.Append);
            var loopTo = checked(WindowArray.Count - 1);
            for (int j = 0; j <= loopTo; j++)
                FileSystem.WriteLine(2, WindowArray[j]);
            FileSystem.FileClose(2);
        }

        private void Search_List()
        {
            // Each enumerated window handle is passed to FillActiveWindowsList, which fills
            // WindowArray.
            Win32API.EnumWindowsDllImport(FillActiveWindowsList, 0);
        }

        public bool FillActiveWindowsList(int hWnd, int lParam)
        {
            // Titles longer than STRING_BUFFER_LENGTH are cut to fit the buffer.
            var strbTitle = new StringBuilder(STRING_BUFFER_LENGTH);
            _ = Win32API.GetWindowText(hWnd, strbTitle, STRING_BUFFER_LENGTH);
            if (ProcessIsActiveWindow(hWnd))
                WindowArray.Add(strbTitle.ToString());

            // Returning true tells the enumeration to go on with the next window.
            return true;
        }

        public bool ProcessIsActiveWindow(int hWnd)
        {
            var strbTitle = new StringBuilder(STRING_BUFFER_LENGTH);
            _ = Win32API.GetWindowText(hWnd, strbTitle, STRING_BUFFER_LENGTH);
            bool hasOwner = Win32API.GetWindow(hWnd, 4) != 0;
            int exstyle = Win32API.GetWindowLong(hWnd, -20);
            return true;
        }

        private System.Timers.Timer _MyTimer;

        private System.Timers.Timer MyTimer
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _MyTimer;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var obj = new ElapsedEventHandler((sender, e) => BusyLoop());
                if (_MyTimer != null)
                {
                    _MyTimer.Elapsed -= obj;
                }

                _MyTimer = value;
                if (_MyTimer != null)
                {
                    _MyTimer.Elapsed += obj;
                }
            }
        }

        private bool timerstartet = false;

        /// <summary>
        /// timerstartet tracks whether MyTimer runs, so each click switches between Start and Stop.
        /// </summary>
        private void Button3_Click(object sender, EventArgs e)
        {
            if (timerstartet)
            {
                MyTimer.Stop();
                timerstartet = false;
            }
            else
            {
                MyTimer.Start();
                timerstartet = true;
            }
        }

        /// <summary>
        /// Each tick counts u from 1 until it passes 100,000,000 and then calls DoEvents to process
        /// pending messages.
        /// </summary>
        public void BusyLoop()
        {
            // bit schleife zum testen reagiert die mashine mit deaktivierten doEvents noch auf Email z.b ?
            long u = 1L;
            do
            {
                u = checked(u + 1L);
            }
            while (u <= 100000000L);
            Application.DoEvents();
        }
    }
}
