/*
 * Holds a document's settings as strings, plus one list of attribute pairs and one list of
 * textreplace pairs; the class only stores them and checks nothing.
 */
using System.Collections.Generic;

namespace ZZPDFTest
{
    public class dokument
    {
        public string VorlagenTypID { get; set; }
        public string Partnernr { get; set; }
        public string TGNrErsteller { get; set; }
        public string TGNrVerantwortlich { get; set; }
        public string TGNrUnterschriftLinks { get; set; }
        public string TGNrUnterschriftRechts { get; set; }
        /// <summary>
        /// These flags are plain strings, so any text is accepted.
        /// </summary>
        public string OhneUnterschrift { get; set; }
        public string FaksimileUnterschrift { get; set; }
        public string PrintLogo { get; set; }
        public string Dokumentdatum { get; set; }
        public string Bezeichnung { get; set; }
        /// <summary>
        /// Both lists start null, so a caller must assign them before adding items.
        /// </summary>
        public List<attribute> Attributes { get; set; }
        public List<textreplace> TextToReplace { get; set; }
    }
}
