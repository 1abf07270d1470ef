/*
 * Polls about once a second for a top-level window whose title matches one of the titles a
 * document is expected to have, and raises DocumentClosed once neither such a window nor the
 * matching ~$ file can be found. SetWindowName builds those titles from Filename and
 * ApplicationType, either from fixed per-application patterns or, when Globals.UseOffice2016 is
 * set, by filling the [Filename] templates of Globals.office2010WatchFiles into Office2016Names.
 * Start builds the names and starts the timer. Each TimerFired tick stops the timer, refills
 * WindowArray by enumerating windows through Search_List and FillActiveWindowsList, compares the
 * titles, and restarts the timer only while the document still counts as open. doc_is_active and
 * BringWindowToTop use the same names for a one-off check or to raise the window, so Filename and
 * ApplicationType must be set before any of them run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using DataTable = System.Data.DataTable;
using Object = System.Object;

namespace WordTest
{
    public class ApplicationFileWatcher
    {


        /// <summary>
        /// Carries no arguments, so a subscriber learns only that the watched document is gone, not
        /// which one.
        /// </summary>
        public delegate void DocumentClosedEventHandler();

        bool m_isActive = false;

        /// <summary>
        /// Raised from TimerFired on the thread that runs the timer's Elapsed handler. The timer is
        /// left stopped afterwards, so it fires at most once per Start.
        /// </summary>
        public event DocumentClosedEventHandler DocumentClosed;

        private string m_Filename;

        public string Filename
        {
            get
            {
                return m_Filename;
            }
            set
            {
                m_Filename = value;
            }
        }


        private int m_ApplicationType;

        /// <summary>
        /// Exposed as object but stored as int through Conversions.ToInteger. SetWindowName reads 1
        /// as Word-style titles, 2 as Excel, 3 as Adobe Reader and 4 as the bare file name, and any
        /// other value as a type that matches no application filter.
        /// </summary>
        public object ApplicationType
        {
            get
            {
                return m_ApplicationType;
            }
            set
            {
                m_ApplicationType = Conversions.ToInteger(value);
            }
        }

        private string m_Applicationname;

        public string Appname
        {
            get
            {
                return m_Applicationname;
            }
            set
            {
                m_Applicationname = value;
            }
        }



        private string m_WindowNameDC;

        /// <summary>
        /// Word gets Filename plus " - DC". Types 2 to 4 use the bare Filename, so in classic mode
        /// a window titled exactly with the file name counts as the document.
        /// </summary>
        public string WindowNameDC
        {
            get
            {
                return m_WindowNameDC;
            }
            set
            {
                m_WindowNameDC = value;
            }
        }

        private string m_WindowName;

        public string WindowName
        {
            get
            {
                return m_WindowName;
            }
            set
            {
                m_WindowName = value;
            }
        }

        private string m_WindowNameKomp;

        public string WindowNameKompatibilitaet
        {
            get
            {
                return m_WindowNameKomp;
            }
            set
            {
                m_WindowNameKomp = value;
            }
        }

        private string m_WindowNamePreview;

        public string WindowNamePreview
        {
            get
            {
                return m_WindowNamePreview;
            }
            set
            {
                m_WindowNamePreview = value;
            }
        }


        // Größe des Strings windowname.
        private const int STRING_BUFFER_LENGTH = 255;
        /// <summary>
        /// Holds the title strings from the latest window enumeration. Search_List only appends, so
        /// every caller clears the list first.
        /// </summary>
        private ArrayList WindowArray;

        private System.Timers.Timer _MyTimer;
        private System.Timers.Timer MyTimer
        {
            get
            {
                return _MyTimer;
            }
            // Synchronized so that swapping timers is not interleaved. TimerFired is detached from
            // the old timer before it is attached to the new one, so a replaced timer no longer
            // drives the scan.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_MyTimer != null)
                {
                    _MyTimer.Elapsed -= TimerFired;
                }

                _MyTimer = value;
                if (_MyTimer != null)
                {
                    _MyTimer.Elapsed += TimerFired;
                }
            }
        }

        /// <summary>
        /// Holds the expanded titles for the current Filename. It is rebuilt by SetWindowName and
        /// is used only when Globals.UseOffice2016 is set.
        /// </summary>
        private List<string> Office2016Names;

        public ApplicationFileWatcher()
        {

            WindowArray = new ArrayList();

            // A 1000 ms interval gives one scan per second after Start. Assigning through MyTimer
            // is what wires up TimerFired.
            MyTimer = new System.Timers.Timer(1000);
            Office2016Names = new List<string>();


        }

        /// <summary>
        /// ApplicationType goes through its setter here, so typ is converted to int. The
        /// parameterless constructor leaves Filename null and the type at 0.
        /// </summary>
        public ApplicationFileWatcher(int typ, string DocFileName)
        {
            WindowArray = new ArrayList();

            MyTimer = new System.Timers.Timer(1000);
            Office2016Names = new List<string>();
            ApplicationType = typ;
            Filename = DocFileName;
        }

        /// <summary>
        /// Dispose stops and releases the timer, then drops the window list.
        /// </summary>
        public void Dispose()
        {
            MyTimer.Dispose();
            // After this, doc_is_active or a tick that is still running would find WindowArray
            // null, so Dispose has to be the last call.
            WindowArray = null;
        }

        public void Start()
        {
            // The MyTimer setter has already attached TimerFired.
            SetWindowName();
            MyTimer.Start();
        }

        /// <summary>
        /// Halts the polling without raising DocumentClosed. A later Start recomputes the names
        /// before it resumes.
        /// </summary>
        public void Stopp()
        {
            MyTimer.Stop();
        }


        /// <summary>
        /// Recomputes the expected names, finds a matching top-level window and brings it to the
        /// front. When nothing matches, it does nothing.
        /// </summary>
        public void BringWindowToTop()
        {
            SetWindowName();
            string lpClassName = null;
            string windowName = WindowName;
            // A null class name makes the lookup match by title only, and a null title would match
            // any window. In 2016 mode WindowName is not set, so the expected titles are tried.
            int hWnd = windowName == null ? 0 : Win32API.FindWindow(ref lpClassName, ref windowName);
            // FindWindow takes the title by ref, so whatever it leaves there is stored back into
            // WindowName.
            WindowName = windowName;
            // Tries each expanded 2016 title in turn and stops at the first one that yields a
            // handle.
            for (int i = 0; hWnd == 0 && Globals.UseOffice2016 && i < Office2016Names.Count; i = checked(i + 1))
            {
                string name = Office2016Names[i];
                hWnd = Win32API.FindWindow(ref lpClassName, ref name);
            }
            if (hWnd != 0)
            {
                Win32API.SetForegroundWindow(hWnd);
                Win32API.ShowWindow(hWnd, 9);
            }
        }

        /// <summary>
        /// Takes one fresh window snapshot and reports whether the document's window is among them.
        /// Unlike TimerFired, classic mode checks only WindowName, not the preview, compatibility
        /// or DC titles, and it does not look at the ~$ file.
        /// </summary>
        public bool doc_is_active()
        {
            WindowArray.Clear();
            Search_List();
            bool result = false;
            int window;
            if (!Globals.UseOffice2016)
            {
                int lastWindow = checked(WindowArray.Count - 1);
                for (window = 0; window <= lastWindow; window = checked(window + 1))
                {
                    if (Operators.ConditionalCompareObjectEqual(WindowArray[window], WindowName, false))
                    {
                        result = true;
                        return result;
                    }
                }
            }
            if (Globals.UseOffice2016)
            {
                int lastWindow = checked(WindowArray.Count - 1);
                for (window = 0; window <= lastWindow; window = checked(window + 1))
                {
                    int lastName = checked(Office2016Names.Count - 1);
                    for (int i = 0; i <= lastName; i = checked(i + 1))
                    {
                        // The non-empty test stops untitled windows from matching an empty
                        // expected name. For example, a null Filename turns the "[Filename]"
                        // template into "", which every untitled window would otherwise equal.
                        if (Conversions.ToBoolean(Operators.AndObject(Operators.CompareString(WindowArray[window].ToString(), "", false) != 0, Operators.CompareObjectEqual(WindowArray[window], Office2016Names[i], false))))
                        {
                            result = true;
                            return result;
                        }
                    }
                }
                return result;
            }
            return result;
        }


        public void SetWindowName()
        {
            // Seeds the table only while it has no rows. It then holds 11 templates, all tagged
            // "Word", each with [Filename] as the placeholder that SetWindowName fills in.
            if (Globals.office2010WatchFiles.Rows.Count == 0)
            {
                // Later lookups use "applikation" in lower case. DataTable column lookup falls
                // back to a case-insensitive match, so they still find this column.
                Globals.office2010WatchFiles.Columns.Add("Applikation");
                Globals.office2010WatchFiles.Columns.Add("WindowName");
                DataRow dataRow = Globals.office2010WatchFiles.NewRow();
                dataRow[0] = "Word";
                dataRow[1] = "[Filename] - Word";
                Globals.office2010WatchFiles.Rows.Add(dataRow);
                dataRow = Globals.office2010WatchFiles.NewRow();
                dataRow[0] = "Word";
                dataRow[1] = "[Filename] [Kompatibilitätsmodus] - Word";
                Globals.office2010WatchFiles.Rows.Add(dataRow);
                dataRow = Globals.office2010WatchFiles.NewRow();
                dataRow[0] = "Word";
                dataRow[1] = "[Filename] (Seitenansicht) - Word";
                Globals.office2010WatchFiles.Rows.Add(dataRow);
                dataRow = Globals.office2010WatchFiles.NewRow();
                dataRow[0] = "Word";
                dataRow[1] = "[Filename]";
                Globals.office2010WatchFiles.Rows.Add(dataRow);
                dataRow = Globals.office2010WatchFiles.NewRow();
                dataRow[0] = "Word";
                dataRow[1] = "[Filename] [Kompatibilitätsmodus]";
                Globals.office2010WatchFiles.Rows.Add(dataRow);
                dataRow = Globals.office2010WatchFiles.NewRow();
                dataRow[0] = "Word";
                dataRow[1] = "[Filename] (Seitenansicht)";
                Globals.office2010WatchFiles.Rows.Add(dataRow);
                dataRow = Globals.office2010WatchFiles.NewRow();
                dataRow[0] = "Word";
                dataRow[1] = "[Filename] - Kompatibilitätsmodus - Word";
                Globals.office2010WatchFiles.Rows.Add(dataRow);
                dataRow = Globals.office2010WatchFiles.NewRow();
                dataRow[0] = "Word";
                dataRow[1] = "[Filename]  -  [Kompatibilitätsmodus]";
                Globals.office2010WatchFiles.Rows.Add(dataRow);
                dataRow = Globals.office2010WatchFiles.NewRow();
                dataRow[0] = "Word";
                dataRow[1] = "[Filename]  -  [Kompatibilitätsmodus] - Word";
                Globals.office2010WatchFiles.Rows.Add(dataRow);
                dataRow = Globals.office2010WatchFiles.NewRow();
                dataRow[0] = "Word";
                dataRow[1] = "[Filename] - Kompatibilitätsmodus";
                Globals.office2010WatchFiles.Rows.Add(dataRow);
                dataRow = Globals.office2010WatchFiles.NewRow();
                dataRow[0] = "Word";
                dataRow[1] = "[Filename]  -  Kompatibilitätsmodus - Word";
                Globals.office2010WatchFiles.Rows.Add(dataRow);

            }



            // Classic mode sets fixed titles per type. Type 4 sets only WindowNameDC, and any
            // other type changes nothing, so earlier values stay.
            if (!Globals.UseOffice2016)
            {
                if (Operators.ConditionalCompareObjectEqual(ApplicationType, 1, false)) {
                    WindowName = Filename + " - Microsoft Word";
                    WindowNameKompatibilitaet = Filename + " [Kompatibilitätsmodus] - Microsoft Word";
                    WindowNamePreview = Filename + " (Seitenansicht) - Microsoft Word";
                    WindowNameDC = Filename + " - DC";
                }
                else {
                    if (Operators.ConditionalCompareObjectEqual(ApplicationType, 2, false)) {
                        WindowName = "Microsoft Excel - " + Filename;
                        WindowNameKompatibilitaet = "Microsoft Excel - " + Filename + "  [Kompatibilitätsmodus]";
                        WindowNameKompatibilitaet = Filename + "  [Kompatibilitätsmodus] - Excel";
                        WindowNamePreview = "Microsoft Excel - " + Filename;
                        WindowNameDC = Filename ?? "";
                    }
                    else {
                        if (Operators.ConditionalCompareObjectEqual(ApplicationType, 3, false)) {
                            WindowName = Filename + " - Adobe Reader";
                            WindowNameKompatibilitaet = Filename + " - Adobe Reader";
                            WindowNamePreview = Filename + " - Adobe Reader";
                            WindowNameDC = Filename ?? "";


                        }
                        else {
                            if (Operators.ConditionalCompareObjectEqual(ApplicationType, 4, false)) {
                                WindowNameDC = Filename ?? "";
                            }
                        }
                    }
                }
            }

            // In 2016 mode, the templates from the table are expanded into Office2016Names, anew on
            // every call, so only the names for the current Filename are kept.
            if (Globals.UseOffice2016) {
                Office2016Names.Clear();
                // For type 1 and Filename "Brief.docx", the first Word row gives "Brief.docx -
                // Word" and the second gives "Brief.docx [Kompatibilitätsmodus] - Word". Types 2
                // and 3 only gain names from rows tagged "Excel" or "Adobe".
                foreach (DataRow dataRow1 in Globals.office2010WatchFiles.Rows) {
                    if (Operators.ConditionalCompareObjectEqual(ApplicationType, 1, false)) {
                        if (Operators.ConditionalCompareObjectEqual(dataRow1["applikation"], "Word", false))
                            Office2016Names.Add(dataRow1["WindowName"].ToString().Replace("[Filename]", Filename));
                    }
                    else {
                        if (Operators.ConditionalCompareObjectEqual(ApplicationType, 2, false)) {
                            if (Operators.ConditionalCompareObjectEqual(dataRow1["applikation"], "Excel", false))
                                Office2016Names.Add(dataRow1["WindowName"].ToString().Replace("[Filename]", Filename));
                        }
                        else {
                            if (Operators.ConditionalCompareObjectEqual(ApplicationType, 3, false)) {
                                if (Operators.ConditionalCompareObjectEqual(dataRow1["applikation"], "Adobe", false))
                                    Office2016Names.Add(dataRow1["WindowName"].ToString().Replace("[Filename]", Filename));
                            }
                            else
                                Office2016Names.Add(dataRow1["WindowName"].ToString().Replace("[Filename]", Filename));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the value SetWindowName last stored without recomputing it, so it is null until
        /// a name has been set.
        /// </summary>
        public string getWindowName()
        {
            return WindowName;
        }


        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        public void TimerFired(object sender, System.Timers.ElapsedEventArgs e)
        {

            // Stopped first so that a slow scan cannot overlap the next tick. Every path below
            // either restarts the timer or leaves it stopped after raising DocumentClosed.
            MyTimer.Stop();
            bool DocFound = false;
            int window;
            int name = 0;
            WindowArray.Clear();
            Search_List();
            // Copied into a local so that a failed FileOpen can switch debug output off for this
            // tick alone.
            bool debug = Globals.Office2016Debug;
            try {
                // Debug output goes to file number 7. When it can't be opened, this tick writes no
                // debug output, so the scan still runs in full.
                if (debug)
                    FileSystem.FileOpen(7, "h:\\office2016Windowlist.txt", OpenMode.Append);
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                debug = false;
                ProjectData.ClearProjectError();
            }
            try {

                int lastWindow = checked(WindowArray.Count - 1);
                for (window = 0; window <= lastWindow; window = checked(window + 1))
                {
                    // All four classic titles are checked, and the loop keeps going after a hit,
                    // which only matters for the debug listing.
                    if (!Globals.UseOffice2016)
                    {
                        if (Operators.ConditionalCompareObjectEqual(WindowArray[window], WindowName, false))
                            DocFound = true;
                        if (Operators.ConditionalCompareObjectEqual(WindowArray[window], WindowNamePreview, false))
                            DocFound = true;
                        if (Operators.ConditionalCompareObjectEqual(WindowArray[window], WindowNameDC, false))
                            DocFound = true;
                        if (Operators.ConditionalCompareObjectEqual(WindowArray[window], WindowNameKompatibilitaet, false))
                            DocFound = true;
                    }
                    if (debug)
                        FileSystem.WriteLine(7, "EDOKA:-----------------------------------------------");
                    if (Globals.UseOffice2016)
                    {
                        int lastName = checked(Office2016Names.Count - 1);
                        for (name = 0; name <= lastName; name = checked(name + 1))
                        {
                            if (debug)
                                FileSystem.WriteLine(7, "EDOKA:" + Office2016Names[name] + " - " +
                                Office2016Names.Count.ToString());
                            if (Conversions.ToBoolean(Operators.AndObject(Operators.CompareString(WindowArray[window].ToString(), "", false) != 0, Operators.CompareObjectEqual(WindowArray[window], Office2016Names[name], false))))
                            {
                                DocFound = true;
                                if (debug)
                                    FileSystem.WriteLine(7, "--->DocFound:" + WindowArray[window].ToString() + "/" + Office2016Names[name]);
                                break;
                            }
                        }
                        // In 2016 mode the scan ends at the first match, so windows after it are
                        // not written to the debug file.
                        if (DocFound)
                            break;

                    }
                    // A failing debug write for one window is swallowed, so it does not abort the
                    // rest of the scan.
                    try
                    {
                        if (debug)
                            FileSystem.WriteLine(7, WindowArray[window]);
                    }
                    catch (Exception ex) {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }

                }
            }


            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            // Each tick that finds the window writes one line to the log, so this happens about
            // once a second while the document is open.
            if (DocFound)
                Write_Log("Dok in Win-List");

            if (debug)
            {
                try {

                    // pass runs from 1 to 100000, so Application.DoEvents is called 100,000 times
                    // before debug file 7 is closed.
                    int pass = 1;
                    do
                    {
                        Application.DoEvents();
                        pass = checked(pass + 1);
                    }
                    while (pass <= 100000);
                    FileSystem.FileClose(7);
                }
                catch (Exception ex) {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }


            if (!DocFound) {
                // Builds "~$" plus Filename without its first two characters. For "Report.docx"
                // (11 characters) that is Right(…, 9) = "port.docx", giving "~$port.docx".
                // Strings.Right rejects a negative length, so Filename needs at least two
                // characters.
                string LockFilename = "h:\\tssettings\\edoka\\~$" + Strings.Right(Filename, checked(Strings.Len(Filename) - 2));
                FileInfo file = new FileInfo(LockFilename);
                if (file.Exists)
                    DocFound = true;

                // Only when neither a window nor the ~$ file is found is the timer left stopped,
                // two collect-and-finalize passes run, and DocumentClosed is raised.
                if (!DocFound) {
                    MyTimer.Stop();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();

                    
                    DocumentClosed?.Invoke();

                }
                else
                    MyTimer.Start();
            }
            else
                MyTimer.Start();
        }

        /// <summary>
        /// Enumerates top-level windows, calling FillActiveWindowsList once per handle and
        /// appending its title to WindowArray.
        /// </summary>
        private void Search_List() {
            Win32API.EnumWindowsDllImport(FillActiveWindowsList, 0);
        }

        // Callback für EnumWindows-Aufruf.
        public bool FillActiveWindowsList(int hWnd, int lParam)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(STRING_BUFFER_LENGTH);
            // The buffer holds 255 characters including the terminator, so titles longer than 254
            // characters are cut and then cannot match a longer expected name.
            Win32API.GetWindowText(hWnd, sb, STRING_BUFFER_LENGTH);

            if (ProcessIsActiveWindow(hWnd))
                WindowArray.Add(sb.ToString());

            // Returning true keeps the enumeration going, so every window is visited.
            return true;

        }

        public bool ProcessIsActiveWindow(int hWnd)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(STRING_BUFFER_LENGTH);
            Win32API.GetWindowText(hWnd, sb, STRING_BUFFER_LENGTH);

            bool hasOwner = Win32API.GetWindow(hWnd, 4) != 0;
            int exstyle = Win32API.GetWindowLong(hWnd, -20);
            // Every enumerated window, whether visible or hidden, ends up in WindowArray.
            return true;
        }

        /// <summary>
        /// Uses VB file number 1, which must not already be open. Write_Log keeps open_log and
        /// Close_Log paired around every single write.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        public void open_log()
        {
            FileSystem.FileOpen(1, "h:\\tssettings\\wordtest_log.txt", OpenMode.Append);
        }

        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        void Close_Log()
        {

            FileSystem.FileClose(1);
        }

        /// <summary>
        /// Each entry reads date ":" time " - " Filename " : " text. For example, a call with "Dok
        /// in Win-List" appends one line ending in ": Dok in Win-List".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        void Write_Log(string text)
        {
            open_log();
            FileSystem.WriteLine(1, DateAndTime.Now.ToShortDateString() + ":" + DateAndTime.Now.ToShortTimeString() + " - " + Filename +
                " : " + text);
            Close_Log();
        }




    }

}
