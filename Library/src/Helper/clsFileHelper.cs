/*
 * Converts between Base64 text and file contents, in both directions.
 */
using System;
using System.IO;

namespace Helper
{
    public class clsFileHelper
    {
        /// <summary>Writes the decoded Base64 text to the file; false when that fails.</summary>
        public bool SaveBase64ToFile(string Base64String, string filename)
        {
            try
            {
                // An existing file is overwritten whole; invalid Base64 and write errors are both
                // caught below.
                File.WriteAllBytes(filename, Convert.FromBase64String(Base64String));
                return true;
            }
            catch
            {
                return false;
            }
        }

        public string Base64FromFile(string filename)
        {
            // Unlike SaveBase64ToFile, nothing is caught here, so a missing or unreadable file
            // throws to the caller.
            return Convert.ToBase64String(File.ReadAllBytes(filename));
        }
    }
}
