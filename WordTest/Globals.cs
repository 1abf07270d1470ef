/*
 * Holds program-wide state: the main window handle set after document creation and the wordlib
 * instances keyed by document name.
 */
namespace WordTest
{
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using System.Data;

    [StandardModule()]
    sealed class Globals
    {
        public static int Apphandle;
        public static Microsoft.VisualBasic.Collection Words = new Microsoft.VisualBasic.Collection();
        public static bool UseOffice2016 = true;
        public static bool Office2016Debug = false;
        public static System.Data.DataTable office2010WatchFiles = new System.Data.DataTable();
    }
}
