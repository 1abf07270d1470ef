/*
 * Draws an Aztec symbol in several ways: as a Windows Forms control, onto a caller's Graphics,
 * into an image file or stream, or as a grid of '0' and '1' characters. Every entry point first
 * copies the text from m_data into m_data_buffer. Along the way it appends eight fixed characters
 * when ModelBarcodeProps is false and expands ~dNNN escapes when HandleTilde is on. It then passes
 * the bytes to FlagSet.aztec and reads the grid size from rec.Depth and rec.Delay and each module
 * through module_is_set. GenCode128 then checks a registry usage record when ModelBarcodeProps is
 * false, scales each set module by ModuleSize and the device resolution, centres the grid and
 * rotates it by Orientation. Len, the buffers, Rows, Columns and the drawing fields are shared
 * instance state, and each entry point restores Len before it returns normally; PrepareAztec is a
 * separate in-class encoder that builds the bit stream, check words and mode message and places
 * them into a QrMatrix.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing.Imaging;

using App;


namespace TALREREX.Aztec
{
  [System.Drawing.ToolboxBitmapAttribute(typeof(AztecNet))]
  public class AztecNet : System.Windows.Forms.UserControl
  {
    #region Declarations
    /// <summary>
    /// Table numbers 1 to 5 equal the column indexes of CODEWORD_THRESHOLDS, so a table number is
    /// passed straight to lookup_code as the column to search and is what valid_mixed_codeword
    /// returns.
    /// </summary>
    private const int UPPER_TABLE = 1;
    private const int LOWER_TABLE = 2;
    private const int MIXED_TABLE = 3;
    private const int PUNCT_TABLE = 4;
    private const int DIGIT_TABLE = 5;
    private const int UNKNOWN_FORMAT = 0;
    private const int COMPACT_FORMAT = 1;
    /// <summary>
    /// Font used only by DrawDemoText for its caption; the family name comes from App.H.A(43), at
    /// size 12.
    /// </summary>
    private Font GDIFont = new Font(App.H.A(43), 12);
    /// <summary>
    /// The control's own paint surface, set in OnPaint; the symbol is drawn into an offscreen
    /// bitmap through graph and then copied onto g in one DrawImage call.
    /// </summary>
    private System.Drawing.Graphics g;
    /// <summary>
    /// Both brushes are disposed and recreated on every successful GenCode128 run, so colour
    /// changes take effect on the next draw.
    /// </summary>
    private System.Drawing.SolidBrush MyBrushForeColor;
    private System.Drawing.SolidBrush MyBrushBackColor;
    private Pen tmpPen = System.Drawing.Pens.Black;
    private Bitmap m_bitmap = null;
    /// <summary>
    /// Shared by CreateSubKey, ExistsinReg and SetDate; each of them opens the key and closes it
    /// before returning normally, so no key stays open between calls.
    /// </summary>
    private RegistryKey m_regmkey;
    private System.ComponentModel.Container components;

    /// <summary>
    /// Subkey name under HKEY_CLASSES_ROOT that holds the usage record read and written by
    /// HasBeenReg.
    /// </summary>
    private static readonly string REGISTRY_SUBKEY = App.H.A(54);
    /* MODULE_COUNTS holds one row per symbol size, smallest first, with the
     * compact and full-range sizes interleaved: layer count, width, height,
     * total codewords, codeword size in bits and capacity in bits, followed by
     * the capacity in digits, text characters and bytes.
     */
    private static readonly int[,] MODULE_COUNTS = new int[,] {
																// {Layers, Width, Height, Codewords, Bits, Capacity, Digits, Text, Bytes}
																 {1,     15,    15,   17,    6,  102,  13,   12,   6},  // 1 layer compact
																 {1,     19,    19,   21,    6,  126,  18,   15,   8},  // 1 layer full-size
																 {2,     19,    19,   40,    6,  240,  40,   33,  19},  // 2 layer compact
																 {2,     23,    23,   48,    6,  288,  49,   40,  24},  // 2 layer full-size
																 {3,     23,    23,   51,    8,  408,  70,   57,  33},  // 3 layer compact
																 {3,     27,    27,   60,    8,  480,  84,   68,  40},  // 3 layer full-size
																 {4,     27,    27,   76,    8,  608, 110,   89,  53},  // 4 layer compact
																 {4,     31,    31,   88,    8,  704, 128,  104,  62},  // 4 layer full-size
																 {5,     37,    37,  120,    8,  960, 178,  144,  87},  // 5 layer full-size
																 {6,     41,    41,  156,    8, 1248, 232,  187, 114},  // 6 layer full-size
																 {7,     45,    45,  196,    8, 1568, 294,  236, 145},  // 7 layer full-size
																 {8,     49,    49,  240,    8, 1920, 362,  291, 179},  // 8 layer full-size
																 {9,     53,    53,  230,   10, 2300, 433,  348, 214},  // 9 layer full-size
																 {10,    57,    57,  272,   10, 2720, 516,  414, 256},  // 10 layer full-size
																 {11,    61,    61,  316,   10, 3160, 601,  482, 298},  // 11 layer full-size
																 {12,    67,    67,  364,   10, 3640, 691,  554, 343},  // 12 layer full-size
																 {13,    71,    71,  416,   10, 4160, 793,  636, 394},  // 13 layer full-size
																 {14,    75,    75,  470,   10, 4700, 896,  718, 446},  // 14 layer full-size
																 {15,    79,    79,  528,   10, 5280,1008,  808, 502},  // 15 layer full-size
																 {16,    83,    83,  588,   10, 5880,1123,  900, 559},  // 16 layer full-size
																 {17,    87,    87,  652,   10, 6520,1246,  998, 621},  // 17 layer full-size
																 {18,    91,    91,  720,   10, 7200,1378, 1104, 687},  // 18 layer full-size
																 {19,    95,    95,  790,   10, 7900,1511, 1210, 753},  // 19 layer full-size
																 {20,   101,   101,  864,   10, 8640,1653, 1324, 824},  // 20 layer full-size
																 {21,   105,   105,  940,   10, 9400,1801, 1442, 898},  // 21 layer full-size
																 {22,   109,   109, 1020,   10,10200,1956, 1566, 976},  // 22 layer full-size
																 {23,   113,   113,  920,   12,11040,2116, 1694,1056},  // 23 layer full-size
																 {24,   117,   117,  992,   12,11904,2281, 1826,1138},  // 24 layer full-size
																 {25,   121,   121, 1066,   12,12792,2452, 1963,1224},  // 25 layer full-size
																 {26,   125,   125, 1144,   12,13728,2632, 2107,1314},  // 26 layer full-size
																 {27,   131,   131, 1224,   12,14688,2818, 2256,1407},  // 27 layer full-size
																 {28,   135,   135, 1306,   12,15672,3007, 2407,1501},  // 28 layer full-size
																 {29,   139,   139, 1392,   12,16704,3205, 2565,1600},  // 29 layer full-size
																 {30,   143,   143, 1480,   12,17760,3409, 2728,1702},  // 30 layer full-size
																 {31,   147,   147, 1570,   12,18840,3616, 2894,1806},  // 31 layer full-size
																 {32,   151,   151, 1664,   12,19968,3832, 3067,1914}}; // 32 layer full-size


		/* CODEWORD_THRESHOLDS lists, for each code value in column 0, the character
		 * it stands for in the upper, lower, mixed, punctuation and digit tables
		 * (columns 1 to 5); -1 marks an unused entry.
		 */
    private static readonly int[,] CODEWORD_THRESHOLDS = new int[,] { {0,-1,-1,-1,-1,-1 }, 
																	  {1, 32, 32, 32,13, 32 },
																	  {2, 65, 97,  1,3338, 48 },
																	  {3, 66, 98,  2,11808, 49 },
																	  {4, 67, 99,  3,11296, 50 },
																	  {5, 68, 100, 4,14880, 51 },
																	  {6, 69, 101, 5,33, 52 },
																	  {7, 70, 102, 6,34, 53 },
																	  {8, 71, 103, 7,35, 54 },
																	  {9, 72, 104, 8,36, 55 },
																	  {10, 73, 105, 9,37, 56 },
																	  {11, 74, 106, 10,38, 57 },
																	  {12, 75, 107, 11,39, 44 },
																	  {13, 76, 108, 12,40, 46 },
																	  {14, 77, 109, 13,41, -1 },
																	  {15, 78, 110, 27,42, -1 },
																	  {16, 79, 111, 28,43, -1 },
																	  {17, 80, 112, 29,44, -1 },
																	  {18, 81, 113, 30,45, -1 },
																	  {19, 82, 114, 31,46, -1 },
																	  {20, 83, 115, 64,47, -1 },
																	  {21, 84, 116, 92,58, -1 },
																	  {22, 85, 117, 94,59, -1 },
																	  {23, 86, 118, 95,60, -1 },
																	  {24, 87, 119, 96,61, -1 },
																	  {25, 88, 120, 124,62, -1 },
																	  {26, 89, 121, 126,63, -1 },
																	  {27, 90, 122, 127,91, -1 },
																	  {28, -1, -1, -1, 93, -1 },
																	  {29, -1, -1, -1, 123, -1 },
																	  {30, -1, -1, -1, 125, -1 },
																	  {31, -1, -1, -1, -1, -1 }
																  };

    /// <summary>
    /// The surface GenCode128 paints on: OnPaint points it at an offscreen bitmap, Render at the
    /// caller's Graphics, and SaveAsImage and SaveAsMemory at a bitmap they create.
    /// </summary>
    Graphics graph;
    /// <summary>
    /// Mode as an int; PrepareAztec compares it with enumMode.mdBinary to choose byte-only encoding
    /// over table encoding.
    /// </summary>
    int m_action = 1;

    /// <summary>
    /// m_data holds the text set through Data, and m_data_buffer holds the text actually encoded
    /// after the fixed suffix and any tilde expansion. Both have 20000 slots, and Len counts the
    /// used slots of whichever one is current.
    /// </summary>
    char[] m_data_buffer = new char[20000];
    char[] m_data = new char[20000];
    Color lineColor = Color.Black;
    Color m_BckColor = Color.White;
    /// <summary>
    /// Module edge length in centimetres, since pixels are derived as dpi * size / 2.54.
    /// </summary>
    float MySize = 0.07f;
    /// <summary>
    /// buf holds data codewords followed by their check words for Calculate_GF; b_out receives the
    /// codewords split out by AddCodeWord, and PrepareAztec copies them into buf.
    /// </summary>
    int[] buf = new int[3000];
    int[] b_out = new int[4000];
    /* The data, mode message and primary bit buffers are kept in the class
     * and re-initialised for each encoding.
     */
    BitBuffer data_it = new BitBuffer();
    BitBuffer primary_it = new BitBuffer();
    BitBuffer message_it = new BitBuffer();
    QrMatrix encoder = new QrMatrix();

    int m_orientation = (int)enumOrientation.Degrees0;
    /// <summary>
    /// CorrectionLevel; PrepareAztec uses it as a percentage (bits * 100 / (100 - level)), and
    /// GenCode128 passes it through rec.Gain.
    /// </summary>
    int m_ceclevel = 1;
    /// <summary>
    /// PreferredFormat as an int; PrepareAztec starts its size search at MODULE_COUNTS row 0 when
    /// this is 0 and at row n - 1 for any other value n.
    /// </summary>
    int m_pref = (int)enumPreferredFormat.pfAuto;
    /// <summary>
    /// While false, every encode path appends eight fixed characters to the data, DrawDemoText
    /// writes its caption, and GenCode128 consults HasBeenReg before drawing.
    /// </summary>
    private bool ModelBarcodeProps = false;

    /// <summary>
    /// Structured-append settings written only by SetStructuredAppend, which keeps the count in
    /// 2..26 and the id in 1..count whenever the flag is left on.
    /// </summary>
    bool m_bStructuredAppend = false;
    short m_structured_append_symbol_id;
    short m_structured_append_symbol_count;
    /// <summary>
    /// Number of valid characters in m_data. The encode paths extend it with the suffix and
    /// RemoveComments replaces it with the expanded length, so every path saves it first and
    /// restores it from the saved copy.
    /// </summary>
    int Len;
    /// <summary>
    /// Set by AddCodeWord to the number of codewords it wrote to b_out.
    /// </summary>
    int codeword_count;
    /// <summary>
    /// Holds the MODULE_COUNTS row index that PrepareAztec settles on; column 0 of that row gives
    /// the layer count and columns 1 and 2 give the matrix size.
    /// </summary>
    int TotBytes;
    int PixelsPerModule;
    /// <summary>
    /// Resolution across and down the symbol; GenCode128 and GetActualSize swap the X and Y
    /// readings for 90 and 270 degree orientations.
    /// </summary>
    int dPI;
    int dPUnit;
    /// <summary>
    /// Margins that centre the symbol in the drawing area, computed in GenCode128 from the area
    /// size minus the symbol's pixel size, halved.
    /// </summary>
    int Hwidth = 0;
    int Hheight = 0;
    /// <summary>
    /// Size of the drawing area. OnPaint overwrites it with the control size, and SetSize sets it
    /// for Render, SaveAsImage and SaveAsMemory.
    /// </summary>
    int BarHeight = 0;
    int BarWidth = 0;// Printing parameters
    int xLeft = 0;
    int yTop = 0;

    /// <summary>
    /// Origin offset added to every rectangle drawn; OnPaint sets it to zero and Render sets it to
    /// the point it is given.
    /// </summary>
    int winXpos = 0;
    int winYpos = 0;
    /// <summary>
    /// Rows * PixelsPerModule; Paint_Pixel adds it to the row offsets to get one module's extent.
    /// </summary>
    int SymbolHeight;
    /// <summary>
    /// Grid size from rec.Depth and rec.Delay of the last successful encode.
    /// </summary>
    int Rows = 0;
    int Columns = 0;
    private bool m_UseTilde = false;

    #endregion Declarations
    #region constructors
    /// <summary>
    /// Starts with the two characters "12", matching the DefaultValue declared on Data.
    /// </summary>
    public AztecNet()
    {
      InitializeComponent();
      m_data[0] = '1';
      m_data[1] = '2';
      Len = 2;
    }
    #endregion constructors
    #region properties
    [DefaultValue(typeof(Color), "Black")]
    [Category("Aztec")]
    public Color BarColor
    {
      get
      {
        return this.lineColor;
      }
      set
      {
        // Each appearance setter invalidates the control, so the next OnPaint re-encodes and
        // redraws with the new value.
        this.lineColor = value;
        this.m_bitmap = null;
        Invalidate();
      }
    }

    [Category("Aztec")]
    public override Color BackColor
    {
      get
      {
        return this.m_BckColor;
      }
      set
      {
        this.m_BckColor = value;
        this.m_bitmap = null;
        Invalidate();
      }
    }

    [Category("Aztec")]
    [DefaultValue("12")]
    public string Data
    {
      get
      {
        // Rebuilds the text from the first Len characters of m_data.
        string sReturn = "";
        for (int i = 0; i < Len; i++)
        {
          sReturn = sReturn + m_data[i];
        }
        return sReturn;
      }
      set
      {
        // A null value is ignored and keeps the previous text. m_data holds 20000 characters, so a
        // longer value throws from the copy loop before Len changes.
        if (value != null)
        {
          char[] data = value.ToCharArray();
          for (int i = 0; i < value.Length; i++)
          {
            m_data[i] = data[i];
          }
          Len = value.Length;
          this.m_bitmap = null;
          Invalidate();
        }
      }
    }

    [DefaultValue(0.07f)]
    [Category("Aztec")]
    public float ModuleSize
    {
      get
      {
        return MySize;
      }
      set
      {
        MySize = value;
        this.m_bitmap = null;
        Invalidate();
      }
    }

    [Category("Aztec")]
    [DefaultValue(typeof(enumOrientation), "Degrees0")]
    public enumOrientation Orientation
    {
      get
      {
        return (enumOrientation)m_orientation;
      }
      set
      {
        // Stored as an int; GenCode128 and Paint_Pixel compare it against the enumOrientation
        // values.
        this.m_orientation = (short)value;
        m_bitmap = null;
        this.Invalidate();
      }
    }

    [DefaultValue(1)]
    [Category("Aztec")]
    public int CorrectionLevel
    {
      get
      {
        return m_ceclevel;
      }
      set
      {
        m_ceclevel = value;
        // Any value outside 1..4 is replaced by 2, so setting 7 reads back as 2. Unlike the other
        // setters, this one does not invalidate the control, so the change shows at the next
        // repaint.
        if (m_ceclevel < 1 || m_ceclevel > 4)
        {
          m_ceclevel = 2;
        }
      }
    }

    [DefaultValue(typeof(enumMode), "mdBinary")]
    [Category("Aztec")]
    public enumMode Mode
    {
      get
      {
        return (enumMode)m_action;
      }
      set
      {
        m_action = (short)value;
        this.m_bitmap = null;
        Invalidate();
      }
    }

    [DefaultValue(typeof(bool), "false")]
    [Category("Aztec")]
    public bool HandleTilde
    {
      get
      {
        return this.m_UseTilde;
      }
      set
      {
        this.m_UseTilde = value;
        this.m_bitmap = null;
        Invalidate();
      }
    }

    [DefaultValue(typeof(enumPreferredFormat), "pfAuto")]
    [Category("Aztec")]
    public enumPreferredFormat PreferredFormat
    {
      get
      {
        return (enumPreferredFormat)m_pref;
      }
      set
      {
        // Stored as an int and read only by PrepareAztec's starting-row choice.
        m_pref = (short)value;
        this.m_bitmap = null;
        Invalidate();
      }
    }


    #endregion

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      // OnPaint reads Width and Height, so a repaint after a resize re-centres the symbol in the
      // new size.
      Invalidate();
    }

    public override void Refresh()
    {
      base.Refresh();
      Invalidate();
    }

    [Description("Draws the ruler marks in the scale requested.")]
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      // Calling the base class OnPaint
      this.g = e.Graphics;
      // The drawing area takes the control's Width and Height on every paint, overriding any
      // SetSize values.
      BarWidth = (short)Width;
      BarHeight = (short)Height;

      winXpos = 0;
      winYpos = 0;

      // Drawing goes to this offscreen bitmap first and is then copied to the screen in one call.
      Bitmap oBitMap = new Bitmap(BarWidth, BarHeight, PixelFormat.Format24bppRgb);
      this.graph = Graphics.FromImage(oBitMap);

      //Set a starting point for the bar code.
      winXpos = 0;
      winYpos = 0;
      // Any exception from GenCode128 or DrawImage is swallowed, so the paint ends without drawing
      // and without an error.
      try
      {
        GenCode128();

        g.DrawImage(oBitMap, 0, 0, BarWidth, BarHeight);
      }
      catch (Exception)
      {
      }
      finally
      {
        // A full collection runs after each paint attempt, whether it succeeded or not.
        System.GC.Collect();
      }
      graph.Dispose();
      oBitMap.Dispose();
    }


    protected override void OnHandleDestroyed(EventArgs e)
    {
      base.OnHandleDestroyed(e);
    }

    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
    }

    private string GetCurrent()
    {
      // Builds year, month and day, placing App.H.A(1) before a one-digit month or day. HasBeenReg
      // compares this result with the first eight characters of the stored record.
      string sDate = "" + DateTime.Now.Year;
      if (DateTime.Now.Month < 10)
      {
        sDate += App.H.A(1) + DateTime.Now.Month;
      }
      else
      {
        sDate += DateTime.Now.Month;
      }
      if (DateTime.Now.Day < 10)
      {
        sDate += App.H.A(1) + DateTime.Now.Day;
      }
      else
      {
        sDate += DateTime.Now.Day;
      }
      return sDate;
    }

    private bool HasBeenReg()
    {
      // Set when positions 8 and 9 of the record hold 'i' and 'h' and position 10 is not 's'.
      bool bImagential = false;
      try
      {
        string sCurrent = GetCurrent();
        //get the date from the registry
        string sDate = ExistsinReg();
        char[] oDate = null;
        if (null != sDate)
        {
          //extract the time to do comparison
          oDate = sDate.ToCharArray();
          // Positions 8 and 9 hold a two-digit count, each digit written as a letter counted from
          // character code 104 ('h' is 0), so the letters 'i','h' mean 10 under the arithmetic
          // used further down.
          if (oDate[8] == 'i' && oDate[9] == 'h' && oDate[10] != 's')
            bImagential = true;
          // When positions 8 and 9 are 'i' and 'm', the method returns false after rewriting the
          // record with App.H.A(4) (unless position 10 is 's'), and GenCode128 then stops before
          // drawing.
          if (oDate[8] == 'i' && oDate[9] == 'm')
          {
            if (oDate[10] != 's')
            {
              sDate = sDate.Substring(0, 10);
              sDate += App.H.A(4);

              SetDate(sDate);
            }
            return false;
          }
        }
        // With no record, the key is created and today's date plus App.H.A(7) is stored, and
        // drawing is allowed.
        if (null == sDate) //no record yet, create one for today
        {
          CreateSubKey();
          sCurrent = sCurrent.Substring(0, 8);
          sCurrent += App.H.A(7);
          SetDate(sCurrent);
          return true;
        }
        bool offset = false;
        // The count changes only when the stored date differs from today, so repeated draws on the
        // same day leave the record as it is.
        if (sCurrent.CompareTo(sDate.Substring(0, 8)) != 0)
        {
          offset = true;
        }
        if (offset)
        {
          if (!bImagential)
          {
            sDate = sCurrent; //set the values to current			
            // Example: letters 'h','j' give 0 * 10 + 2 = 2. The count rises to 3 and is written
            // back as 'h','k' after today's date, followed by App.H.A(14).
            int cVersion = (oDate[8] - 104) * 10 + (oDate[9] - 104);
            cVersion++;
            sDate += (char)((int)cVersion / 10 + 104);
            sDate += (char)((int)cVersion % 10 + 104);
            sDate += App.H.A(14);		//control number supplied here
            SetDate(sDate);
          }
        }
        if (bImagential)
        {
          sDate = sDate.Substring(0, 10);
          sDate += App.H.A(4);
          SetDate(sDate);
        }

      }
      catch (Exception)
      {
        // Any failure, including a record shorter than eleven characters, a missing key or a
        // registry write error, ends here and allows drawing.
        return true; //if exception, assume that we have been installed enough.  
      }
      return true;  //if we've been installed enough, return true to say so. 
    }

    /**
     * Creates the registry key that holds the usage record.
    */
    private void CreateSubKey()
    {
      //try catch block not used, so that if this function
      //fails, the function that calls it fails as well.

      m_regmkey = Registry.ClassesRoot.CreateSubKey(REGISTRY_SUBKEY);
      // The handle is released at once; SetDate reopens the key with write access.
      m_regmkey.Close();
    }

    /**
     * Reads the usage record from the registry key.
     *
     * Returns null if the key or the value does not exist.
    */
    private string ExistsinReg()
    {
      try
      {
        // OpenSubKey returns null for a missing key, so the GetValue call then throws and the
        // catch turns that into null. A missing value also yields null from GetValue.
        m_regmkey = Registry.ClassesRoot.OpenSubKey(REGISTRY_SUBKEY);
        string data;

        data = (string)m_regmkey.GetValue(App.H.A(17));
        m_regmkey.Close();
        return data;
      }
      catch (Exception)
      {
        return null;
      }
    }

    /**
     * Stores the usage record in the registry key.
    */
    private void SetDate(string data)
    {
      //No try catch used, in case it fails,
      //that way, the calling function is also aware of it's failure
      m_regmkey = Registry.ClassesRoot.OpenSubKey(REGISTRY_SUBKEY, true);
      // Opened with write access; a failure throws to HasBeenReg, whose catch allows drawing.
      m_regmkey.SetValue(App.H.A(17), data);
      m_regmkey.Close();
    }

    /// <summary>
    /// Splits the bit buffer into code-bit codewords by reading code - 1 bits at a time. If those
    /// bits are all zero, a 1 is appended. If they are all ones, a 0 is appended without consuming
    /// input. Otherwise the next input bit completes the word. For code 6: 00000 becomes 000001
    /// (1), 11111 becomes 111110 (62). The result overwrites b_out from index 0.
    /// </summary>
    private void AddCodeWord(int code, BitBuffer dataArray)
    {
      /* Split the bits into codewords, stuffing one bit so that no codeword
       * is made of zeros or ones only.
       */
      codeword_count = 0;
      while (dataArray.getLength() > 0)
      {
        int temp = dataArray.getAndRemoveBits(code - 1);
        if (temp == 0)
        {
          temp = temp * 2 + 1;
        }
        else if (temp == mask(code - 1) - 1)
        {
          temp = temp * 2;
        }
        else
        {
          temp = temp * 2 + dataArray.getAndRemoveBits(1);
        }
        b_out[codeword_count++] = temp;
      }
    }
    /// <summary>
    /// Returns 2 to the power size, for example mask(6) = 64 and mask(0) = 1; AddCodeWord subtracts
    /// 1 to get an all-ones pattern, and PrepareAztec passes it as the Galois field size.
    /// </summary>
    private int mask(int size)
    {
      int temp = 1;
      for (int Increment = 1; Increment <= size; Increment++)
      {
        temp <<= 1;
      }
      return temp;
    }

    /// <summary>
    /// Rounds up by truncating and adding one for any positive remainder: 3.03 gives 4 and 5.0
    /// stays 5. A negative value such as -1.5 gives -1, because its remainder is negative.
    /// </summary>
    private int IntegerCeiling(double x)
    {
      int n = (int)x;

      double fRemainder = x - n;
      if (fRemainder > 0)
      {
        n++;
      }
      return n;
    }


    /// <summary>
    /// Returns the row of CODEWORD_THRESHOLDS whose entry in column mode equals the character, for
    /// example 'A' (65) in UPPER_TABLE gives 2 and a space gives 1; -1 means the character is not
    /// in that table.
    /// </summary>
    private int lookup_code(int codeword, int mode)
    {
      // Find the row of the character in the column of the mode:
      for (int i = 0; i < 32; ++i)
      {
        if (CODEWORD_THRESHOLDS[i, mode] == codeword)
        {
          // The code value is in column 0
          return CODEWORD_THRESHOLDS[i, 0];
        }
      }
      //No code found
      return -1;
    }
    /// <summary>
    /// With structured append on, six 5-bit values are written before the data: 29 twice, the code
    /// for a space twice, then the symbol id and count as the letters 'A' onward. For example, id 2
    /// of 3 gives 'B' (code 3) and 'C' (code 4).
    /// </summary>
    private void Setup_Lookup_Tables()
    {
      if (m_bStructuredAppend)
      {
        primary_it.addBits(29, 5);
        primary_it.addBits(29, 5);
        primary_it.addBits(lookup_code(32, UPPER_TABLE), 5);
        primary_it.addBits(lookup_code(32, UPPER_TABLE), 5);
        // Symbol position and symbol count, each as a capital letter.
        int anIndex = 65;
        anIndex = anIndex + m_structured_append_symbol_id - 1;
        primary_it.addBits(lookup_code(anIndex, UPPER_TABLE), 5);
        anIndex = 65;
        anIndex = anIndex + m_structured_append_symbol_count - 1;
        primary_it.addBits(lookup_code(anIndex, UPPER_TABLE), 5);
      }
    }
    /// <summary>
    /// Byte-only path: resets primary_it, writes any structured-append prefix, then emits all Len
    /// characters as binary bytes.
    /// </summary>
    private void setup_bit_layer_1()
    {
      // Set up the bit layer
      primary_it.Init();
      Setup_Lookup_Tables();

      Append_Data_Code(0, Len);
    }

    /// <summary>
    /// Counts the characters from start that appear in none of the five tables, stopping at the
    /// first one that does or at Len. For example, codes 200, 201 then 'A' give 2. Convert.ToByte
    /// throws OverflowException for a character above 255.
    /// </summary>
    private int Calculate_Data_Size(int start)
    {
      int adder = 0;
      byte codeword;

      while (start + adder < Len)
      {
        codeword = Convert.ToByte(m_data_buffer[start + adder]);

        if (valid_mixed_codeword(codeword) > 0)
          break;
        ++adder;
      }
      return adder;
    }
    private void Append_Data_Code(int start, int length)
    {
      byte codeword;
      long TotalBitsUsed = primary_it.getLength();
      // When the bit count leaves remainder 2 on division by 6, ten bits (0 then 31) are written
      // first. For example, 32 bits become 42 before the two 28 values.
      if ((TotalBitsUsed % 6) == 2)
      {
        primary_it.addBits(0, 5);
        primary_it.addBits(31, 5);
      }
      primary_it.addBits(28, 5);
      primary_it.addBits(28, 5);
      // A 5-bit length of 0 followed by an 11-bit count of length - 31 is the long form of the
      // binary shift, so 40 bytes are written as 31, 0, 9 and then 320 data bits.
      if (length > 31)
      {
        primary_it.addBits(31, 5);
        primary_it.addBits(0, 5);
        primary_it.addBits(length - 31, 11);
        for (int current = 0; current < length; ++current)
        {
          codeword = Convert.ToByte(m_data_buffer[start + current]);
          primary_it.addBits(codeword, 8);
        }
      }
      else
      {
        // For 31 bytes or fewer, each byte gets its own 31, 1 prefix, costing 18 bits per
        // character.
        for (int current = 0; current < length; ++current)
        {
          primary_it.addBits(31, 5);
          primary_it.addBits(1, 5);
          codeword = Convert.ToByte(m_data_buffer[start + current]);
          primary_it.addBits(codeword, 8);
        }
      }
    }

    /// <summary>
    /// Table encoder that writes a 5-bit code (4 bits in the digit table) for each character found
    /// in the current table. Any other character is switched or shifted to via the first table that
    /// holds it. For example, "Ab" writes 2, then 28 and 3, and ends latched to LOWER_TABLE.
    /// </summary>
    private void Encode_Default()
    {
      primary_it.Init();

      Setup_Lookup_Tables();
      int latch = UPPER_TABLE;
      byte codeword;
      int code;
      int size;
      int index = 0;
      while (index < Len)
      {
        codeword = (byte)m_data_buffer[index];
        code = lookup_code(codeword, latch);
        // The character is in the current table, so only its code is written, with no switch.
        if (code >= 0)
        {
          if (latch == DIGIT_TABLE)
          {
            primary_it.addBits(code, 4);
          }
          else
          {
            primary_it.addBits(code, 5);
          }
          ++index;
          continue;
        }
        // Picks the first table, by row and then column, that contains the character; -1 means it
        // can only go out as a byte.
        size = valid_mixed_codeword(codeword);
        if (size == -1)
        {
          // Before a byte run, the encoder leaves the punctuation or digit table for UPPER_TABLE,
          // so the state after the run matches latch.
          if (latch == PUNCT_TABLE)
          {
            primary_it.addBits(31, 5);
            latch = UPPER_TABLE;
          }
          else if (latch == DIGIT_TABLE)
          {
            primary_it.addBits(14, 4);
            latch = UPPER_TABLE;
          }

          // All following characters that no table holds go out together in one Append_Data_Code
          // run.
          size = Calculate_Data_Size(index);
          Append_Data_Code(index, size);
          index += size;
          continue;
        }

        code = lookup_code(codeword, size);

        if (latch == UPPER_TABLE)
        {
          if (size == LOWER_TABLE)
          {
            primary_it.addBits(28, 5);
            primary_it.addBits(code, 5);
            latch = LOWER_TABLE;
          }
          else if (size == MIXED_TABLE)
          {
            primary_it.addBits(29, 5);
            primary_it.addBits(code, 5);
            latch = MIXED_TABLE;
          }
          else if (size == PUNCT_TABLE)
          {
            // Punctuation from the upper or lower table is a one-character shift: the code follows
            // 0, and latch does not change.
            primary_it.addBits(0, 5);
            primary_it.addBits(code, 5);
          }
          else if (size == DIGIT_TABLE)
          {
            primary_it.addBits(30, 5);
            primary_it.addBits(code, 4);		//Only lower four bits	
            latch = DIGIT_TABLE;
          }
        }
        else if (latch == LOWER_TABLE)
        {
          // From lower, an upper character is a one-character shift via 28, so latch stays
          // LOWER_TABLE.
          if (size == UPPER_TABLE)
          {
            primary_it.addBits(28, 5);
            primary_it.addBits(code, 5);
          }
          else if (size == MIXED_TABLE)
          {
            primary_it.addBits(29, 5);
            primary_it.addBits(code, 5);
            latch = MIXED_TABLE;
          }
          else if (size == PUNCT_TABLE)
          {
            primary_it.addBits(0, 5);
            primary_it.addBits(code, 5);
          }
          else if (size == DIGIT_TABLE)
          {
            primary_it.addBits(30, 5);
            primary_it.addBits(code, 4);		//Only lower four bits	
            latch = DIGIT_TABLE;
          }
        }
        else if (latch == MIXED_TABLE)
        {
          if (size == UPPER_TABLE)
          {
            primary_it.addBits(29, 5);
            primary_it.addBits(code, 5);
            latch = UPPER_TABLE;
          }
          else if (size == LOWER_TABLE)
          {
            primary_it.addBits(28, 5);
            primary_it.addBits(code, 5);
            latch = LOWER_TABLE;
          }
          else if (size == PUNCT_TABLE)
          {
            // From mixed, 30 latches to PUNCT_TABLE, after which punctuation characters need no
            // prefix.
            primary_it.addBits(30, 5);
            primary_it.addBits(code, 5);
            latch = PUNCT_TABLE;
          }
          else if (size == DIGIT_TABLE)
          {
            // There is no direct switch from mixed to digits here, so the encoder goes through the
            // upper table with 29 and then 30.
            primary_it.addBits(29, 5);
            primary_it.addBits(30, 5);
            primary_it.addBits(code, 4);      //Only lower four bits	
            latch = DIGIT_TABLE;
          }
        }
        else if (latch == PUNCT_TABLE)
        {
          if (size == UPPER_TABLE)
          {
            // 31 takes the punctuation table back to UPPER_TABLE; a lower or mixed character then
            // adds that table's own switch.
            primary_it.addBits(31, 5);
            primary_it.addBits(code, 5);
            latch = UPPER_TABLE;
          }
          else if (size == LOWER_TABLE)
          {
            primary_it.addBits(31, 5);
            primary_it.addBits(28, 5);
            primary_it.addBits(code, 5);
            latch = LOWER_TABLE;
          }
          else if (size == MIXED_TABLE)
          {
            primary_it.addBits(31, 5);
            primary_it.addBits(29, 5);
            primary_it.addBits(code, 5);
            latch = MIXED_TABLE;
          }
          else if (size == DIGIT_TABLE)
          {
            primary_it.addBits(31, 5);
            primary_it.addBits(30, 5);
            primary_it.addBits(code, 4);		//Only lower four bits	
            latch = DIGIT_TABLE;
          }
        }
        else if (latch == DIGIT_TABLE)
        {
          if (size == UPPER_TABLE)
          {
            // 14 is the 4-bit value that leaves the digit table for UPPER_TABLE, written before
            // any further switch.
            primary_it.addBits(14, 4);
            primary_it.addBits(code, 5);
            latch = UPPER_TABLE;
          }
          else if (size == LOWER_TABLE)
          {
            primary_it.addBits(14, 4);
            primary_it.addBits(28, 5);
            primary_it.addBits(code, 5);
            latch = LOWER_TABLE;
          }
          else if (size == MIXED_TABLE)
          {
            primary_it.addBits(14, 4);
            primary_it.addBits(29, 5);
            primary_it.addBits(code, 5);
            latch = MIXED_TABLE;
          }
          else if (size == PUNCT_TABLE)
          {
            primary_it.addBits(14, 4);
            primary_it.addBits(0, 5);
            primary_it.addBits(code, 5);
            // After the punctuation shift, the encoder records latch as UPPER_TABLE, matching the
            // earlier 14 switch.
            latch = UPPER_TABLE;
          }
        }
        ++index;
      }
    }
    /// <summary>
    /// Scans row by row and, within a row, columns 1 to 5, so a character held by several tables
    /// gets the one in the earliest row. For example, '.' (46) is in the digit table at row 13 and
    /// in punctuation at row 19, so this returns 5; a space returns 1.
    /// </summary>
    private int valid_mixed_codeword(int codeword)
    {
      for (int i = 0; i < 32; ++i)
      {
        if (CODEWORD_THRESHOLDS[i, 1] == codeword) return 1;
        if (CODEWORD_THRESHOLDS[i, 2] == codeword) return 2;
        if (CODEWORD_THRESHOLDS[i, 3] == codeword) return 3;
        if (CODEWORD_THRESHOLDS[i, 4] == codeword) return 4;
        if (CODEWORD_THRESHOLDS[i, 5] == codeword) return 5;
      }
      return -1;
    }

    /// <summary>
    /// Galois field multiply through logarithms: antilog((log a + log b) mod (size - 1)). In GF(16)
    /// with 19, 2 * 8 gives logs 1 + 3 = 4 and power_of_two_gf[4] = 3. Either factor being zero
    /// gives 0, which avoids reading the log of 0.
    /// </summary>
    private int modulus(int number, int mod, int[] number_log, int[] power_of_two_gf, int size)
    {
      if (number == 0 || mod == 0)
        return 0;

      int x = power_of_two_gf[(number_log[number] + number_log[mod]) % (size - 1)];
      return x;
    }
    /**
     * Computes ecWords Reed-Solomon check words over a Galois field of the
     * given size with the primitive polynomial mod, for the first start
     * codewords, and stores them from index start on.
     */
    private void Calculate_GF(int[] codewords, int start, int ecWords, int size, int mod)
    {
      int[] number_log = new int[size];
      int[] power_of_two_gf = new int[size];

      // Initialise a size-long group of out-paramters that specific the Galois-Field
      number_log[0] = 1 - size; // = -(size - 1);
      power_of_two_gf[0] = 1;
      // Antilog table: doubling, and when a value reaches size, XOR with mod. For size 16 and mod
      // 19, 2^4 = 16 becomes 16 ^ 19 = 3, and number_log[3] is set to 4.
      for (int index = 1; index < size; ++index)
      {
        power_of_two_gf[index] = power_of_two_gf[index - 1] * 2;
        if (power_of_two_gf[index] >= size)
        {
          power_of_two_gf[index] = power_of_two_gf[index] ^ mod;
        }
        number_log[power_of_two_gf[index]] = index;
      }

      // Initialise temporary storage
      int[] modulus_storage = new int[ecWords + 1];

      // Precalculate coefficients
      modulus_storage[0] = 1;
      for (int divisor = 1; divisor <= ecWords; divisor++)
      {
        modulus_storage[divisor] = 0;
      }

      // Builds the generator polynomial one factor at a time, with roots 2^1 to 2^ecWords.
      // modulus_storage[0..ecWords-1] ends up holding its coefficients below the leading one.
      for (int index = 1; index <= ecWords; ++index)
      {
        modulus_storage[index] = modulus_storage[index - 1];
        for (int divisor = index - 1; divisor >= 1; --divisor)
        {
          modulus_storage[divisor] = (modulus_storage[divisor - 1] ^ modulus(modulus_storage[divisor], power_of_two_gf[index], number_log, power_of_two_gf, size));
        }

        modulus_storage[0] = modulus(modulus_storage[0], power_of_two_gf[index], number_log, power_of_two_gf, size);
      }
      // Re-organise the codewords array to stage the proceedure of binary long division with an XOR
      for (int index = start; index <= start + ecWords; ++index)
      {
        codewords[index] = 0;
      }

      // Long division as a shift register: each data word is XORed with the leading remainder
      // word, and the remainder shifts down one place with generator multiples added. The ecWords
      // check words are left in codewords[start..start+ecWords-1].
      for (int index = 0; index < start; ++index)
      {
        int temp = codewords[start] ^ codewords[index];
        for (int divisor = 0; divisor < ecWords; ++divisor)
        {
          codewords[start + divisor] = codewords[start + divisor + 1] ^ modulus(temp, modulus_storage[ecWords - divisor - 1], number_log, power_of_two_gf, size);
        }
      }
    }

    /**
     * Same as Calculate_GF, with the generator polynomial coefficients
     * supplied in modulus_storage.
     */

    private void Calculate_GF_16(int[] codewords, int start, int ecWords, int size, int mod, int[] modulus_storage)
    {
      int[] number_log = new int[size];
      int[] power_of_two_gf = new int[size];

      number_log[0] = 1 - size; // = -(size - 1);
      power_of_two_gf[0] = 1;
      for (int index = 1; index < size; ++index)
      {
        power_of_two_gf[index] = power_of_two_gf[index - 1] * 2;
        if (power_of_two_gf[index] >= size)
        {
          power_of_two_gf[index] = power_of_two_gf[index] ^ mod;
        }
        number_log[power_of_two_gf[index]] = index;
      }

      // Same zeroing and division as Calculate_GF; only the generator coefficients come from the
      // caller instead of being built here.
      for (int index = start; index <= start + ecWords; ++index)
      {
        codewords[index] = 0;
      }
      for (int index = 0; index < start; ++index)
      {
        int temp = codewords[start] ^ codewords[index];

        for (int divisor = 0; divisor < ecWords; ++divisor)
        {
          codewords[start + divisor] = codewords[start + divisor + 1] ^ modulus(temp, modulus_storage[ecWords - divisor - 1], number_log, power_of_two_gf, size);
        }
      }
    }


    /// <summary>
    /// Builds the mode message in message_it. Compact form: 2 bits of layers - 1 and 6 bits of
    /// codewords - 1, split into two 4-bit words, plus 5 check words, giving 28 bits. Full form: 5
    /// plus 11 bits, split into four words, plus 6 check words, giving 40 bits. Both use GF(16)
    /// with polynomial 19.
    /// </summary>
    private void Calculate_Mode_Encoding(int layers, int codewords, bool bCompact)
    {
      message_it.Init();
      if (bCompact == true)
      {
        // 2 bits of layers
        message_it.addBits(layers - 1, 2);
        codewords = codewords - 1;
        // 6 bits of codewords
        message_it.addBits(codewords, 6);
        int[] dataWords = new int[8];
        // Reading the words back empties message_it, so the loop below refills it with data and
        // check words in order.
        dataWords[0] = message_it.getAndRemoveBits(4);
        dataWords[1] = message_it.getAndRemoveBits(4);
        Calculate_GF(dataWords, 2, 5, 16, 19);

        for (int index = 0; index < 7; ++index)
        {

          message_it.addBits(dataWords[index], 4);
        }
      }
      else
      {
        message_it.addBits(layers - 1, 5);
        int codewordCount = codewords - 1;
        message_it.addBits(codewordCount, 11);
        int[] dataWords = new int[11];
        dataWords[0] = message_it.getAndRemoveBits(4);
        dataWords[1] = message_it.getAndRemoveBits(4);
        dataWords[2] = message_it.getAndRemoveBits(4);
        dataWords[3] = message_it.getAndRemoveBits(4);
        Calculate_GF(dataWords, 4, 6, 16, 19);

        for (int index = 0; index < 10; ++index)
        {

          message_it.addBits(dataWords[index], 4);
        }
      }
    }

    private bool PrepareAztec()
    {
      if (m_action == (int)enumMode.mdBinary)
      {
        setup_bit_layer_1();
      }
      else
        Encode_Default();

      // Scales the bit count by the correction percentage: 120 bits at level 1 give ceil(12000 /
      // 99) = 122.
      int length = IntegerCeiling(primary_it.getLength() * 100.0 / (100 - m_ceclevel));
      double overhead = 300.0;
      // This is a fixed overhead of 300 bits, scaled by the same percentage and then multiplied by
      // the codeword size of the row tried. At level 1 it is ceil(300 / 99) = 4, and 4 * 6 = 24
      // bits on the smallest row.
      int overheadbits = IntegerCeiling(overhead / (100 - m_ceclevel));
      if (m_pref == 0)
        TotBytes = 0;
      else
        TotBytes = m_pref - 1;

      int layers = 0;

      // If the starting row is too small, rows are tried upward. With 122 bits and 4 overhead
      // units at level 1: row 0 needs 146 > 102, row 1 needs 146 > 126, and row 2 needs 146 <=
      // 240, so the 2-layer compact row is used.
      if (length + overheadbits * MODULE_COUNTS[TotBytes, 4] > MODULE_COUNTS[TotBytes, 5])
      {
        for (layers = TotBytes; layers < 36; ++layers)
        {
          if (length + overheadbits * MODULE_COUNTS[layers, 4] <= MODULE_COUNTS[layers, 5])
          {
            TotBytes = layers;
            break;
          }
        }
      }

      // The loop reaches 36 only when even the largest of the 36 rows cannot hold the data, and
      // then nothing is placed. If the starting row already fits, layers stays 0.
      if (layers == 36)
        return false;

      int codeword_size = MODULE_COUNTS[TotBytes, 4];
      // Bit stuffing happens here, after the row choice, using that row's codeword width.
      AddCodeWord(codeword_size, primary_it);
      // The compact mode message counts at most 64 data codewords; more take the full four-layer
      // size, whose codewords are as wide.
      if (TotBytes == 6 && codeword_count > 64)
        TotBytes = 7;

      // The codewords left over in the chosen row become check words; zero when the data already
      // fills the row.
      int adder = MODULE_COUNTS[TotBytes, 3] - codeword_count;
      if (adder < 0)
        adder = 0;

      for (layers = 0; layers < codeword_count; ++layers)
        buf[layers] = b_out[layers];

      // Field polynomial per codeword width: 67 for 6 bits, 301 for 8, 1033 for 10 and 4201 for
      // 12. The field size is mask(width), for example 64 for 6 bits.
      int mode = 67;
      if (codeword_size == 8)
        mode = 301;

      if (codeword_size == 10)
        mode = 1033;

      if (codeword_size == 12)
        mode = 4201;

      if (adder > 0)
        Calculate_GF(buf, codeword_count, adder, mask(codeword_size), mode);

      data_it.Init();
      for (layers = 0; layers < codeword_count + adder; ++layers)
      {
        data_it.addBits(buf[layers], codeword_size);
      }

      bool bCompact;
      // Rows 0, 2, 4 and 6 of MODULE_COUNTS are the compact sizes; every other row is full-range.
      if (TotBytes == 0 || TotBytes == 2 || TotBytes == 4 || TotBytes == 6)
        bCompact = true;
      else
        bCompact = false;

      // The matrix is sized first; the mode message and then the data and check bits are placed
      // into it.
      encoder.Init(MODULE_COUNTS[TotBytes, 1], MODULE_COUNTS[TotBytes, 2], bCompact);
      Calculate_Mode_Encoding(MODULE_COUNTS[TotBytes, 0], codeword_count, bCompact);

      encoder.placeModeMessage(message_it, bCompact);
      encoder.placeDominos(data_it, bCompact);

      return true;

    }

    #region 128 Producers
    private void DrawDemoText()
    {
      if (ModelBarcodeProps == false)
      {
        // Centres the caption horizontally across the drawing area, at its top edge.
        SizeF textSize = graph.MeasureString(App.H.A(26), GDIFont);
        int xText = (BarWidth - (int)textSize.Width) / 2 + winXpos;
        int yText = winYpos;
        graph.DrawString(App.H.A(26), GDIFont, MyBrushForeColor, xText, yText);
      }
    }

    /// <summary>
    /// Copies m_data into m_data_buffer, replacing each "~d" or "~D" followed by three digits with
    /// that character code modulo 256. For example, "~d065" becomes 'A' and "~d300" becomes ','.
    /// Any other tilde is copied as it is, and Len becomes the output length.
    /// </summary>
    private void RemoveComments()
    {
      int ch = 0;
      int total = Len;
      bool bReplaced = false;
      int index = 0;
      Len = 0;
      while (index < total)
      {
        bReplaced = false;
        ch = m_data[index];
        // "~dNNN" stands for the character with the decimal code NNN
        if (ch == '~' && index + 4 < total)
        {
          if (m_data[index + 1] == 'd' || m_data[index + 1] == 'D')
          {
            if (m_data[index + 2] >= '0' && m_data[index + 2] <= '9' &&
                m_data[index + 3] >= '0' && m_data[index + 3] <= '9' &&
                m_data[index + 4] >= '0' && m_data[index + 4] <= '9')
            {
              int value = (m_data[index + 2] - '0') * 100 + (m_data[index + 3] - '0') * 10 + (m_data[index + 4] - '0');
              m_data_buffer[Len++] = (char)(value % 256);
              index += 5;
              bReplaced = true;
            }
          }
        }
        if (bReplaced)
          continue;
        m_data_buffer[Len++] = (char)ch;
        index++;
      }
    }

    private void GenCode128()
    {
      GraphicsUnit oldUnit = graph.PageUnit;
      graph.PageUnit = GraphicsUnit.Pixel;
      // Len is restored from oLen on every normal exit below, including both early returns.
      int oLen = Len;
      // The eight characters go after the caller's text in m_data, so they are encoded and later
      // dropped again by restoring Len.
      if (ModelBarcodeProps == false)
      {
        m_data[Len++] = 'Z';
        m_data[Len++] = 'Q';
        m_data[Len++] = '8';
        m_data[Len++] = ' ';
        m_data[Len++] = 'D';
        m_data[Len++] = 'e';
        m_data[Len++] = 'm';
        m_data[Len++] = 'o';
      }

      if (m_UseTilde == true)
      {
        RemoveComments();
      }
      else
      {
        for (int index = 0; index < Len; index++)
          m_data_buffer[index] = m_data[index];
      }

      Record rec = new Record();
      rec.Gain = m_ceclevel;
      rec.Pixels = new byte[178, 143];
      rec.Levels = new int[178];
      // Bytes beyond Len are cleared, and one terminating zero follows the data.
      byte[] data = new byte[5000];
      System.Array.Clear(data, 0, 5000);
      for (int index = 0; index < Len; index++)
      {
        data[index] = (byte)m_data_buffer[index];
      }
      data[Len] = 0;

      FlagSet mb = new FlagSet();
      int error = mb.aztec(ref rec, data, Len);
      // A nonzero result from the encoder ends the draw with nothing painted, not even the
      // background.
      if (error != 0)
      {
        Len = oLen;
        graph.PageUnit = oldUnit;
        return;
      }

      Rows = rec.Depth;
      Columns = rec.Delay;

      MyBrushBackColor?.Dispose();
      MyBrushForeColor?.Dispose();
      MyBrushBackColor = new SolidBrush(m_BckColor);
      MyBrushForeColor = new SolidBrush(lineColor);

      if (m_orientation == (int)enumOrientation.Degrees0 || m_orientation == (int)enumOrientation.or180)
      {
        dPI = (int)graph.DpiX;
        dPUnit = (int)graph.DpiY;
      }
      else
      {
        dPI = (int)graph.DpiY;
        dPUnit = (int)graph.DpiX;
      }
      // A reported resolution of 0 falls back to 96 pixels per inch.
      if (dPI == 0)
        dPI = 96;  //If Screen Resolution, set to standard of 96 pixels per inch.

      if (dPUnit == 0)
        dPUnit = 96;   //If Screen Resolution, set to standard of 96 pixels per inch.

      if (ModelBarcodeProps == false)
      {
        if (HasBeenReg() == false)
        {
          Len = oLen;
          graph.PageUnit = oldUnit;
          return;
        }
      }


      // Pixels per module are rounded to the nearest whole pixel: 96 dpi at 0.07 cm gives 2.6457,
      // which rounds to 3. With a size of 0, the previous PixelsPerModule is kept.
      if (MySize != 0)
      {

        double MyPixelsPerModuleSize = dPI * (float)MySize / 2.54;
        PixelsPerModule = (int)MyPixelsPerModuleSize;
        if (MyPixelsPerModuleSize - PixelsPerModule > 0.5)
        {
          PixelsPerModule++;
        }
      }


      // Margins are half the free space. For example, a height of 200, 23 rows and 3 pixels per
      // module give (200 - 69) / 2 = 65; the two margins swap roles for 90 and 270 degrees.
      if (m_orientation == (int)enumOrientation.Degrees0 ||
        m_orientation == (int)enumOrientation.or180)
      {
        Hheight = (BarHeight - Rows * PixelsPerModule) / 2;
        Hwidth = (BarWidth - Columns * PixelsPerModule) / 2;
      }
      else
      {
        Hheight = (BarHeight - Columns * PixelsPerModule) / 2;
        Hwidth = (BarWidth - Rows * PixelsPerModule) / 2;
      }

      if (m_orientation == (int)enumOrientation.Degrees0 ||
          m_orientation == (int)enumOrientation.or180)
      {
        yTop = Hwidth;
        xLeft = Hheight;
      }
      else
      {
        yTop = Hheight;
        xLeft = Hwidth;
      }
      // The background is filled over the whole area before the caption and modules are drawn on
      // top of it.
      graph.FillRectangle(MyBrushBackColor, winXpos, winYpos, BarWidth, BarHeight); 		//Create the white background box
      DrawDemoText();
      int ySrc = 0;
      int yCtr;

      SymbolHeight = Rows * PixelsPerModule;
      // Each source row starts again at the horizontal margin, and yTop moves one module per
      // column. Paint_Pixel advances it for a set module, and the else branch advances it for a
      // clear one.
      for (ySrc = 0; ySrc < Rows; ++ySrc)
      {
        if (m_orientation == (int)enumOrientation.Degrees0 ||
            m_orientation == (int)enumOrientation.or180)
        {
          yTop = Hwidth;
        }
        else
        {
          yTop = Hheight;
        }

        yCtr = ySrc * PixelsPerModule;
        // yCtr counts module rows from the top and yPrint from the bottom; Paint_Pixel combines
        // them with SymbolHeight to get one module's extent in the rotated direction.
        int yPrint = -((Rows - ySrc - 1) * PixelsPerModule);
        //Cycle through each module, painting the dark ones
        for (int xSrc = 0; xSrc < Columns; ++xSrc)
        {
          if (mb.module_is_set(ref rec, ySrc, xSrc) != 0)
          {
            Paint_Pixel(PixelsPerModule, yCtr, yPrint, true);
          }
          else
            yTop += PixelsPerModule;
        }
        xLeft += PixelsPerModule;
      }
      // Restore the old length of the Data
      Len = oLen;
      graph.PageUnit = oldUnit;
    }
    /// <summary>
    /// Draws one module sized TotBytes pixels (the parameter, not the field) at yTop along the row,
    /// then advances yTop. For 0 degrees, the height is SymbolHeight + y - x = Rows*p -
    /// (Rows-ySrc-1)*p - ySrc*p = p. With 23 rows, p = 3 and row 5: 69 - 51 - 15 = 3.
    /// </summary>
    private void Paint_Pixel(int TotBytes, int x, int y, bool Paint)
    {
      //Create the four corners of each pixel     
      //Create first corner     
      int x1 = 0;
      int x2 = 0;
      int y1 = 0;
      int y2 = 0;
      int Bytesmin = 0;

      Bytesmin = 0;

      if (Paint)
      {
        if (m_orientation == (int)enumOrientation.Degrees0)
        {
          x1 = yTop + winXpos;
          y1 = Hheight + x + winYpos;
          x2 = x1 + TotBytes;
          y2 = y1 + SymbolHeight + Bytesmin + y - x;
        }	//0 degrees 

        if (m_orientation == (int)enumOrientation.or90)
        {
          // At 90 degrees, source rows run across from the left margin and columns run upward from
          // the bottom of the area.
          x1 = Hwidth + x + winXpos;
          y1 = BarHeight - yTop - TotBytes + winYpos;
          x2 = x1 + SymbolHeight + Bytesmin + y - x;
          y2 = y1 + TotBytes;
        }	//90 degrees CCW (cclockwise)
        if (m_orientation == (int)enumOrientation.or180)
        {
          // At 180 degrees, columns run from the right edge and rows from the bottom, because
          // subtracting y flips the row order.
          x1 = BarWidth - yTop - TotBytes + winXpos;
          y1 = Hheight - y + winYpos;
          x2 = x1 + TotBytes;
          y2 = y1 + SymbolHeight + Bytesmin + y - x;
        }	//180 degrees rotation
        if (m_orientation == (int)enumOrientation.or270)
        {
          // At 270 degrees, rows run across in reverse order, starting from Hwidth + (Rows - ySrc
          // - 1) * p, and columns run down from the top margin.
          x1 = Hwidth - y + winXpos;
          y1 = yTop + winYpos;
          x2 = x1 + SymbolHeight + Bytesmin + y - x;
          y2 = y1 + TotBytes;
        } //270 degrees CCW
        graph.FillRectangle(MyBrushForeColor, x1, y1, x2 - x1, y2 - y1);

      }
      yTop += TotBytes;
    }

    #endregion 128 producers

    #region mallinator




    /// <summary>
    /// Computes the width and height in pixels of the symbol for the current
    /// data and module size on the screen or on the given target.
    /// </summary>
    /// <param name="ScreenIsTarget"></param>
    /// <param name="TargetG"></param>

    public void GetActualSize(bool ScreenIsTarget, System.Drawing.Graphics TargetG, ref int ActualWidth, ref int ActualHeight)
    {
      Graphics g;
      Bitmap oBitMap = null;

      //Get measurement in inches for the bar code.
      if (ScreenIsTarget == true)
      {
        // For the screen, a small scratch bitmap supplies the resolution; a target Graphics is
        // used as given, and its PageUnit is left set to pixels.
        oBitMap = new Bitmap(10, 10, PixelFormat.Format24bppRgb);
        g = Graphics.FromImage(oBitMap);
      }
      else
      {
        g = TargetG;										//if target isn't screen, use the target graphics.
      }

      g.PageUnit = GraphicsUnit.Pixel;

      if (m_orientation == (int)enumOrientation.Degrees0 || m_orientation == (int)enumOrientation.or180)
      {
        dPI = (int)g.DpiX;
        dPUnit = (int)g.DpiY;
      }
      else
      {
        dPUnit = (int)g.DpiX;
        dPI = (int)g.DpiY;
      }

      double MyPixelsPerModuleSize = 0;

      if (MySize != 0)
      {
        // Pixels per module here come from dPUnit, rounded to the nearest whole pixel as in
        // GenCode128; with a module size of 0, the previous value is kept.
        MyPixelsPerModuleSize = (float)dPUnit * (float)MySize / 2.54;
        PixelsPerModule = (short)MyPixelsPerModuleSize;
        if (MyPixelsPerModuleSize - PixelsPerModule > 0.5)
        {
          PixelsPerModule++;
        }
      }
      // Keep the length of the Data to restore it afterwards.
      int oLen = Len;
      if (ModelBarcodeProps == false)
      {
        m_data[Len++] = 'Z';
        m_data[Len++] = 'Q';
        m_data[Len++] = '8';
        m_data[Len++] = ' ';
        m_data[Len++] = 'D';
        m_data[Len++] = 'e';
        m_data[Len++] = 'm';
        m_data[Len++] = 'o';
      }

      if (m_UseTilde == true)
      {
        RemoveComments();
      }
      else
      {
        for (int index = 0; index < Len; index++)
          m_data_buffer[index] = m_data[index];
      }

      Record rec = new Record();
      rec.Pixels = new byte[178, 143];
      rec.Levels = new int[178];
      byte[] data = new byte[5000];
      System.Array.Clear(data, 0, 5000);
      for (int index = 0; index < Len; index++)
      {
        data[index] = (byte)m_data_buffer[index];
      }
      data[Len] = 0;

      FlagSet mb = new FlagSet();
      // Encodes the same text as GenCode128, suffix and tilde handling included, but without the
      // correction level in rec.Gain; a failure reports 0 by 0.
      int iErrRetAztecMatrix = mb.aztec(ref rec, data, Len);
      if (iErrRetAztecMatrix != 0)
      {
        ActualWidth = 0;
        ActualHeight = 0;
        Len = oLen;
        if (ScreenIsTarget == true)
        {
          g.Dispose();
          oBitMap.Dispose();
        }
        return;
      }

      Rows = rec.Depth;
      Columns = rec.Delay;



      // Rows scale the width and Columns the height, using the pixel size found above.
      ActualWidth = Rows * PixelsPerModule;
      ActualHeight = Columns * PixelsPerModule;

      if (ScreenIsTarget == true)
      {
        g.Dispose();
        oBitMap.Dispose();
      }


      Len = oLen;

    }


    /// <summary>
    /// Reports only the module grid size for the current text, or 0 by 0 when encoding fails,
    /// without drawing.
    /// </summary>
    public void GetActualRC(ref int ActualRows, ref int ActualCols)
    {
      int oLen = Len;
      if (ModelBarcodeProps == false)
      {
        m_data[Len++] = 'Z';
        m_data[Len++] = 'Q';
        m_data[Len++] = '8';
        m_data[Len++] = ' ';
        m_data[Len++] = 'D';
        m_data[Len++] = 'e';
        m_data[Len++] = 'm';
        m_data[Len++] = 'o';
      }

      if (m_UseTilde == true)
      {
        RemoveComments();
      }
      else
      {
        for (int index = 0; index < Len; index++)
          m_data_buffer[index] = m_data[index];
      }

      Record rec = new Record();
      rec.Pixels = new byte[178, 143];
      rec.Levels = new int[178];
      byte[] data = new byte[5000];
      System.Array.Clear(data, 0, 5000);
      for (int index = 0; index < Len; index++)
      {
        data[index] = (byte)m_data_buffer[index];
      }
      data[Len] = 0;

      FlagSet mb = new FlagSet();
      int error = mb.aztec(ref rec, data, Len);
      if (error != 0)
      {
        ActualRows = 0;
        ActualCols = 0;
        Len = oLen;
        return;
      }

      Rows = rec.Depth;
      Columns = rec.Delay;

      ActualRows = Rows;
      ActualCols = Columns;
      Len = oLen;

    }

    public void Render(Graphics renderG, Point p)
    {
      // The drawing area keeps the size last set by SetSize or the last OnPaint; exceptions are
      // swallowed here as in OnPaint.
      winXpos = (short)p.X;
      winYpos = (short)p.Y;
      graph = renderG;

      try
      {
        GenCode128();
      }
      catch (Exception)
      {
      }
      finally
      {
        System.GC.Collect();
      }
    }

    public void SetSize(int Width, int Height)
    {
      // Both values are cast to short, and the next OnPaint replaces them with the control size.
      BarHeight = (short)Height;
      BarWidth = (short)Width;
    }





    public void SetStructuredAppend(bool AllowSA, int SymbolID, int SymbolCount)
    {
      this.m_bStructuredAppend = AllowSA;
      // The count must be 2 to 26 and the id 1 to count, keeping both within the letters 'A' to
      // 'Z' used by Setup_Lookup_Tables. Any other pair turns the flag off and keeps the previous
      // id and count.
      if (SymbolCount < 2 || SymbolCount > 26)
      {
        m_bStructuredAppend = false;
        return;
      }

      if (SymbolID < 1 || SymbolID > SymbolCount)
      {
        m_bStructuredAppend = false;
        return;
      }

      m_structured_append_symbol_id = (short)SymbolID;
      m_structured_append_symbol_count = (short)SymbolCount;

    }


    /// <summary>
    /// SaveAsImage draws the bar code into a new bitmap of the current size
    /// and saves it to the file/path specified in the given image format.
    /// </summary>
    /// <param name="FileName"></param>

    public void SaveAsImage(string FileName, ImageFormat ImgFormat)
    {
      // A size of zero makes the Bitmap constructor throw. An exception reaches the caller, and the
      // bitmap and its graphics are released either way.
      try
      {
        using (Bitmap oBitMap = new Bitmap(BarWidth, BarHeight, PixelFormat.Format24bppRgb))
        using (this.graph = Graphics.FromImage(oBitMap))
        {
          // GenCode128 paints through the graph field, which now refers to this bitmap, at the
          // winXpos and winYpos left by the last OnPaint or Render.
          GenCode128();

          //Save the file by using the save method

          oBitMap.Save(FileName, ImgFormat);
        }
      }
      finally
      {
        System.GC.Collect();
      }
    }

    public void SaveAsMemory(MemoryStream MS, ImageFormat ImgFormat)
    {
      try
      {
        using (Bitmap oBitMap = new Bitmap(BarWidth, BarHeight, PixelFormat.Format24bppRgb))
        using (this.graph = Graphics.FromImage(oBitMap))
        {
          // The image is written at the stream's current position, and the stream stays open; a
          // reader needs to rewind it first.
          GenCode128();

          //Save the file using the save method

          oBitMap.Save(MS, ImgFormat);
        }
      }
      finally
      {
        System.GC.Collect();
      }
    }





    public bool GetPatternData(ref char[] Buffer, ref long Size, ref int Rows, ref int Columns)
    {
      bool bRetVal;
      int oLen = Len;

      if (ModelBarcodeProps == false)
      {
        m_data[Len++] = 'Z';
        m_data[Len++] = 'Q';
        m_data[Len++] = '8';
        m_data[Len++] = ' ';
        m_data[Len++] = 'D';
        m_data[Len++] = 'e';
        m_data[Len++] = 'm';
        m_data[Len++] = 'o';
      }

      if (m_UseTilde == true)
      {
        RemoveComments();
        // do not copy in this case
      }
      else

        for (int index = 0; index < Len; index++)
        {
          m_data_buffer[index] = m_data[index];
        }

      Record rec = new Record();
      rec.Pixels = new byte[178, 143];
      rec.Levels = new int[178];
      byte[] data = new byte[5000];
      System.Array.Clear(data, 0, 5000);
      for (int index = 0; index < Len; index++)
      {
        data[index] = (byte)m_data_buffer[index];
      }
      data[Len] = 0;

      FlagSet mb = new FlagSet();
      int error = mb.aztec(ref rec, data, Len);
      // On encoder failure, the method reports zero size and still returns true.
      if (error != 0)
      {
        Size = 0;
        Rows = 0;
        Columns = 0;

        Len = oLen;
        return true;
      }

      this.Rows = rec.Depth;
      this.Columns = rec.Delay;
      // When the caller's Size is smaller than Rows * Columns, the needed size and grid are
      // reported and false is returned, with nothing written to Buffer.
      if (Size < this.Rows * this.Columns)
      {
        Size = this.Rows * this.Columns;
        Rows = this.Rows;
        Columns = this.Columns;

        bRetVal = false;
      }
      else
      {
        Size = this.Rows * this.Columns;
        Rows = this.Rows;
        Columns = this.Columns;
        bRetVal = true;


        // Modules are written row by row, '1' for set and '0' for clear, so the module at row r
        // and column c is at r * Columns + c.
        long counter = 0;
        for (int xSrc = 0; xSrc < this.Rows; ++xSrc)
        {
          for (int ySrc = 0; ySrc < this.Columns; ++ySrc)
          {
            if (mb.module_is_set(ref rec, xSrc, ySrc) != 0)
            {
              Buffer[counter++] = '1';
            }
            else
            {
              Buffer[counter++] = '0';
            }
          }
        }
      }

      Len = oLen;

      return bRetVal;

    }





    #endregion mallinator
    #endregion
  }//end class
}//end namespace
