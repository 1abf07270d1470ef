// Stand-in for the spreadsheet program's automation interface (Microsoft.Office.Interop.Excel),
// which can't be had here: a plain replacement with the members the program calls, keeping real
// .xlsx files through DocumentFormat.OpenXml; a defined name leads to its cell. A macro can't run
// without the spreadsheet program: Run only records, in Application.MacrosRun, that it was asked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml.Packaging;
using SpreadsheetML = DocumentFormat.OpenXml.Spreadsheet;

namespace Microsoft.Office.Interop.Excel
{
    public interface _Application
    {
        Range get_Range(object Cell1, object Cell2 = null);
    }

    public interface _Workbook
    {
        void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null);
    }

    public class Application : _Application
    {
        /// <summary>The macros that Run was asked for, in order, by every instance.</summary>
        public static readonly List<string> MacrosRun = new List<string>();

        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public Workbooks Workbooks { get; }

        /// <summary>
        /// This value is only stored and no window is ever shown, unlike Excel.
        /// </summary>
        public bool Visible { get; set; }

        public Microsoft.Office.Core.MsoAutomationSecurity AutomationSecurity { get; set; }

        public Workbook ActiveWorkbook { get; internal set; }

        public Names Names => ActiveWorkbook.Names;

        public Range ActiveCell { get; internal set; }

        public object Selection { get; internal set; }

        public object Run(object Macro, params object[] Arguments)
        {
            lock (MacrosRun)
            {
                MacrosRun.Add(Macro.ToString());
            }
            return null;
        }

        /// <summary>The cell that a defined name, or an A1 reference on the active sheet, leads to.</summary>
        public Range get_Range(object Cell1, object Cell2 = null)
        {
            string reference = Cell1.ToString().TrimStart('=');
            SpreadsheetML.DefinedName name = ActiveWorkbook.Book.WorkbookPart.Workbook.DefinedNames?.Elements<SpreadsheetML.DefinedName>()
                .FirstOrDefault(n => string.Equals(n.Name, reference, StringComparison.OrdinalIgnoreCase));
            Worksheet sheet = ActiveWorkbook.ActiveSheet;
            if (name != null)
            {
                reference = name.Text;
                int bang = reference.LastIndexOf('!');
                if (bang >= 0)
                {
                    string sheetName = reference.Substring(0, bang).Trim('\'');
                    sheet = ActiveWorkbook.Sheets.Cast<Worksheet>().First(s => s.Name == sheetName);
                    reference = reference.Substring(bang + 1);
                }
            }
            // Cell2 is ignored and a block is cut to its first cell, so "B2:D5" gives just B2,
            // where Excel returns the whole block.
            reference = reference.Replace("$", "").Split(':')[0];
            if (!Regex.IsMatch(reference, "^[A-Za-z]+[0-9]+$"))
            {
                // Excel raises a COMException for a reference it can't resolve; this stub throws
                // ArgumentException instead.
                throw new ArgumentException("No such range: " + Cell1);
            }
            return new Range(this, sheet, reference.ToUpperInvariant());
        }
    }

    public class Workbooks : IEnumerable
    {
        private readonly Application application;
        private readonly List<Workbook> workbooks = new List<Workbook>();

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        public int Count => workbooks.Count;

        public IEnumerator GetEnumerator() => workbooks.GetEnumerator();

        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null,
            object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null,
            object Editable = null, object Notify = null, object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            // Every option but Filename is ignored, so ReadOnly or Password has no effect here,
            // unlike Excel.
            var workbook = new Workbook(application, Path.GetFullPath(Filename));
            workbooks.Add(workbook);
            application.ActiveWorkbook = workbook;
            return workbook;
        }

        internal void Remove(Workbook workbook)
        {
            workbooks.Remove(workbook);
            if (application.ActiveWorkbook == workbook)
            {
                application.ActiveWorkbook = workbooks.LastOrDefault();
            }
        }
    }

    public class Workbook : _Workbook
    {
        private readonly Application application;

        internal Workbook(Application application, string fullName)
        {
            this.application = application;
            FullName = fullName;
            var stream = new MemoryStream();
            byte[] bytes = File.ReadAllBytes(fullName);
            stream.Write(bytes, 0, bytes.Length);
            Book = SpreadsheetDocument.Open(stream, true);
            Names = new Names(this);
            Sheets = Book.WorkbookPart.Workbook.Sheets.Elements<SpreadsheetML.Sheet>()
                .Select(s => (object)new Worksheet(this, s.Name, (WorksheetPart)Book.WorkbookPart.GetPartById(s.Id))).ToList();
            ActiveSheet = (Worksheet)Sheets[0];
        }

        internal SpreadsheetDocument Book { get; private set; }

        internal Worksheet ActiveSheet { get; set; }

        public string FullName { get; }

        public Names Names { get; }

        public IList Sheets { get; }

        public void Save()
        {
            // A copy written whole: the package in memory is only complete once it is closed.
            Book.Clone(FullName).Dispose();
        }

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            // When SaveChanges is omitted, the workbook closes without saving, where Excel asks
            // the user if there are unsaved changes; Filename is ignored.
            if (SaveChanges is bool save && save)
            {
                Save();
            }
            Book.Dispose();
            application.Workbooks.Remove(this);
        }
    }

    public class Worksheet
    {
        private readonly Workbook workbook;

        internal Worksheet(Workbook workbook, string name, WorksheetPart part)
        {
            this.workbook = workbook;
            Name = name;
            Part = part;
        }

        public string Name { get; }

        internal WorksheetPart Part { get; }

        public void Activate()
        {
            workbook.ActiveSheet = this;
        }
    }

    public class Names
    {
        private readonly Workbook workbook;

        internal Names(Workbook workbook)
        {
            this.workbook = workbook;
        }

        private List<SpreadsheetML.DefinedName> All =>
            workbook.Book.WorkbookPart.Workbook.DefinedNames?.Elements<SpreadsheetML.DefinedName>().ToList() ?? new List<SpreadsheetML.DefinedName>();

        public int Count => All.Count;

        /// <summary>A name by its text, or by its 1-based index.</summary>
        public Name Item(object Index = null, object IndexLocal = null, object RefersTo = null)
        {
            // IndexLocal and RefersTo are ignored, though Excel can find a name by either, and a
            // missing name throws ArgumentException where Excel raises a COMException.
            SpreadsheetML.DefinedName name = Index is int position
                ? All[position - 1]
                : All.FirstOrDefault(n => string.Equals(n.Name, Index?.ToString(), StringComparison.OrdinalIgnoreCase));
            if (name == null)
            {
                throw new ArgumentException("No such name: " + Index);
            }
            return new Name(name.Name);
        }
    }

    public class Name
    {
        internal Name(string nameLocal)
        {
            NameLocal = nameLocal;
        }

        public string NameLocal { get; }
    }

    public class Range
    {
        private readonly Application application;
        private readonly Worksheet sheet;
        private readonly string reference;

        internal Range(Application application, Worksheet sheet, string reference)
        {
            this.application = application;
            this.sheet = sheet;
            this.reference = reference;
            Characters = new Characters(this);
        }

        public Characters Characters { get; }

        /// <summary>Selects the cell; as in the spreadsheet program, only on the active sheet.</summary>
        public void Select()
        {
            if (application.ActiveWorkbook.ActiveSheet != sheet)
            {
                // Excel raises a COMException here; this stub throws InvalidOperationException.
                throw new InvalidOperationException("A cell on a sheet that is not active can't be selected.");
            }
            application.ActiveCell = this;
            application.Selection = this;
        }

        /// <summary>The cell's text; set, it is written into the cell.</summary>
        public object FormulaR1C1
        {
            // Returns the cell's inner text, so for a formula cell the formula and its cached
            // value run together, unlike Excel.
            get => Cell().InnerText;
            set
            {
                SpreadsheetML.Cell cell = Cell();
                cell.RemoveAllChildren();
                // Every value is stored as inline text, so "=R1C1*2" or "5" stays text, where
                // Excel makes a formula or a number of it.
                cell.DataType = SpreadsheetML.CellValues.InlineString;
                cell.AppendChild(new SpreadsheetML.InlineString(new SpreadsheetML.Text(value?.ToString() ?? "") { Space = DocumentFormat.OpenXml.SpaceProcessingModeValues.Preserve }));
            }
        }

        /// <summary>Gives the cell a format of its own whose font has this name.</summary>
        internal void SetFont(string fontName)
        {
            WorkbookPart book = sheet.Part.GetParentParts().OfType<WorkbookPart>().First();
            WorkbookStylesPart styles = book.WorkbookStylesPart ?? book.AddNewPart<WorkbookStylesPart>();
            if (styles.Stylesheet == null)
            {
                styles.Stylesheet = new SpreadsheetML.Stylesheet(
                    new SpreadsheetML.Fonts(new SpreadsheetML.Font()),
                    new SpreadsheetML.Fills(new SpreadsheetML.Fill(new SpreadsheetML.PatternFill { PatternType = SpreadsheetML.PatternValues.None })),
                    new SpreadsheetML.Borders(new SpreadsheetML.Border()),
                    new SpreadsheetML.CellFormats(new SpreadsheetML.CellFormat()));
            }
            SpreadsheetML.Fonts fonts = styles.Stylesheet.Fonts;
            fonts.AppendChild(new SpreadsheetML.Font(new SpreadsheetML.FontName { Val = fontName }));
            fonts.Count = (uint)fonts.ChildElements.Count;
            SpreadsheetML.CellFormats formats = styles.Stylesheet.CellFormats;
            formats.AppendChild(new SpreadsheetML.CellFormat { FontId = fonts.Count - 1, ApplyFont = true });
            formats.Count = (uint)formats.ChildElements.Count;
            Cell().StyleIndex = formats.Count - 1;
        }

        /// <summary>The cell, made where the sheet lacks it, in row and column order.</summary>
        private SpreadsheetML.Cell Cell()
        {
            SpreadsheetML.SheetData data = sheet.Part.Worksheet.GetFirstChild<SpreadsheetML.SheetData>();
            uint rowIndex = uint.Parse(Regex.Match(reference, "[0-9]+").Value);
            SpreadsheetML.Row row = data.Elements<SpreadsheetML.Row>().FirstOrDefault(r => r.RowIndex == rowIndex);
            if (row == null)
            {
                row = new SpreadsheetML.Row { RowIndex = rowIndex };
                data.InsertBefore(row, data.Elements<SpreadsheetML.Row>().FirstOrDefault(r => r.RowIndex > rowIndex));
            }
            SpreadsheetML.Cell cell = row.Elements<SpreadsheetML.Cell>().FirstOrDefault(c => c.CellReference == reference);
            if (cell == null)
            {
                cell = new SpreadsheetML.Cell { CellReference = reference };
                row.InsertBefore(cell, row.Elements<SpreadsheetML.Cell>().FirstOrDefault(c => ColumnOf(c.CellReference) > ColumnOf(reference)));
            }
            return cell;
        }

        private static int ColumnOf(string reference)
        {
            return Regex.Match(reference, "^[A-Z]+").Value.Aggregate(0, (column, letter) => column * 26 + letter - 'A' + 1);
        }
    }

    public class Characters
    {
        internal Characters(Range range)
        {
            Font = new Font(range);
        }

        public Font Font { get; }
    }

    public class Font
    {
        private readonly Range range;
        private string name;

        internal Font(Range range)
        {
            this.range = range;
        }

        public object Name
        {
            // Gives the name last set through this object, or null before any set, not the cell's
            // actual font as Excel does.
            get => name;
            set
            {
                name = value?.ToString();
                range.SetFont(name);
            }
        }
    }
}
