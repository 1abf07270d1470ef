/*
 * These are plain data carriers for document generation, serial letters, dispatch and archiving,
 * with no logic beyond initializers, constructors and null-replacing setters. clsDocData and
 * serienbrief bundle template, barcode, logo and signature settings with their placeholder values.
 * DocCreate, DokumentCreate with its APIDokument list, ArchiveDoc and Versandpaket with
 * Versanddokument entries carry request and dispatch data. Many string properties wrap a backing
 * field whose setter replaces null with a default, so an explicit null assigned through the
 * property never reaches the field. Two classes are named attribute, one top-level with Tag, Value
 * and Type and one nested in OnBaseDocUpload with fieldname and fieldvalue, and the one a member
 * gets depends on where it is declared.
 */
namespace Model
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    /// <summary>
    /// Class1 has no members.
    /// </summary>
    public class Class1
    {
        
    }


    /// <summary>
    /// Klasse für die Übermittlung aller notwendigen Daten an die Dokumentengenerierung
    /// </summary>
    public class clsDocData
    {
        public string Dokumentid { get; set; }  // Nummer des Dokumentes im DocPool
        public string DokumenttypNr { get; set; }  // Dokumententyp
        public string VorlageNr { get; set; }  // Vorlagen-ID
        public string DokumentDatum { get; set; }  // Dokumentendatum
        public string Termin { get; set; }  // Termin (Wiedervorlage)
        public string postzustellung { get; set; }  // Zustelladresse
        public string Bezeichnung { get; set; }  // Bezeichnung im DocPool
        public string PartnerNr { get; set; }  // Partnernummer
        public string Ersteller { get; set; }  // Ersteller
        public string Verantwortlich { get; set; }  // Zustaendige Person
        public string Zustaendig { get; set; }  // Bearbeiter
        public string Zustaendig_Kube { get; set; }  // Kube Betreuer
        public string Team { get; set; }  // Team
        public string Unterschrift_Links { get; set; }  // Unterschrift links
        public string Unterschrift_Rechts { get; set; }  // Unterschrift rechts
        public string Status { get; set; }  // Status des Dokumentes
        public string As_Faksimile { get; set; }// Unterschrift als Faksimile
        public string Form_ohne_Unterschrift { get; set; }// Form_ohne_Unterschrift "Ja" / "Nein"
        public string Lock { get; set; }            // Lock das Dokument
        public string Direct_to_Archive { get; set; } // Archievieren ohne fertigstellen (zur Veränderung)
        public string Result_as_PDF { get; set; } // Archivieren nach Office-Bearbeitung als PDF
        public string barcode_textposition { get; set; } // Barcodetext links oder rechts vom Barcode
        public string barcode_kantenlaenge { get; set; } // Kantenlänge des Barode
        public string UseEDOKA_Values { get; set; } // Schaltet bei "Ja" die Datenbank als Datenquelle ein
        public bool Barcode { get; set; } //Barcode auf Dokument erzeugen ja/nein

        // Einzelwerte des Dokumentes

        public List<clsav_authl_ref> avq_authl_ref { get; set; } //Authl_Ref-ID für Doku-Entscheide

        /// <summary>
        /// These list and table properties have no initializer, so they stay null until a caller
        /// assigns them, and readers must check for null before they iterate.
        /// </summary>
        public List<clsDocValue> DocValues { get; set; }//Name-Value-Paare
        public List<clsDocMacro> DocMacros { get; set; }//Name der ausführenden Funktionen-Value
        public List<clsNameVOrnameTM> VornameNameTextmarken { get ; set ; }//Unterschrift Links-Unterschrift Rechts

        public DataTable dokumentwerte { get; set; }

        /// <summary>
        /// attribute here resolves to the top-level type with Tag, Value and Type, because
        /// clsDocData is not nested inside OnBaseDocUpload.
        /// </summary>
        public List<attribute> APIValues { get; set; }

        public List<textreplace> TextToReplace { get; set; }

        public bool Kopfzeile_generieren { get; set; } = false;  // Kopfzeile mit Logo und Kontakt wird erzeugt
        public string barcode_zusatz { get; set; } = "";  // Textbaustein des Barocodes (Nur als Information)
        /// <summary>
        /// Barcode position, size and the horizontal code all start at 0.
        /// </summary>
        public int barcode_top { get; set; } = 0;
        public int barcode_left { get; set; } = 0;
        public int barcode_width { get; set; } = 0;
        public int barcode_height { get; set; } = 0;
        public int barcode_horizontal { get; set; } = 0;
        /// <summary>
        /// The default font name and size are used when nothing is assigned. serienbrief stores
        /// barcode_fontsize as a string instead of an int, so copying it between the two types
        /// needs a conversion.
        /// </summary>
        public string barcode_font { get; set; } = "Bar 25i c HR";
        public int barcode_fontsize { get; set; } = 26;
        public string Zusatz_Font { get; set; } = "Arial"; // Font für Zusatzzeile
        public int Zusatz_FontSize { get; set; } = 8; // Font-Grösse für Zusatzzeile
        public string barcode_type { get; set; } = "";
        public string barcode_content { get; set; } = "";
        public string barcode_text { get; set; } = "";
        public string barcode_formatn { get; set; } = "";
        public string zustelladresse { get; set; } = "";
        public string anrede { get; set; } = "";
        /// <summary>
        /// The approval counters are ints starting at 0. serienbrief has the same group, but its
        /// first member is named toapproval rather than toapprove.
        /// </summary>
        public int toapprove { get; set; } = 0;
        public int approved { get; set; } = 0;
        public int approval1 { get; set; } = 0;
        public int approval2 { get; set; } = 0;
        public bool PrintLogo { get; set; } = false;
        public bool Erstellung_in_Office { get; set; } = false;
        public string CompatibilityMode { get; set; } = "";
        public bool FillOffice { get; set; } = false;
        public bool signiert { get; set; } = false;
        public bool remove_signature { get; set; } = false;
        public bool sign { get; set; } = false;
        public bool AutomArchivierung { get; set; } = false;
        public string prefix { get; set; } = "";
        public bool APICall { get; set; } = false;
        //Unterschriften
        public string img_unterschrift_links { get; set; } = "";
        /// <summary>
        /// The signature image references start as empty strings rather than null, so they can be
        /// compared or concatenated without a null test.
        /// </summary>
        public string img_unterschrift_rechts { get; set; } = "";

        //Logo
        public string img_logo { get; set; } = "";
        /// <summary>
        /// Logo placement defaults to 20 from the top, 25 from the left, 160 wide and 40 high. The
        /// unit is set by whatever code renders the logo.
        /// </summary>
        public int logo_top { get; set; } = 20;
        public int logo_left { get; set; } = 25;
        public int logo_width { get; set; } = 160;
        public int logo_heigth { get; set; } = 40;

        //Unterschriftsanzeige
        public bool print_signature { get; set; } = true;

        //CLM
        public List<CLMDocItem> CLMDocItems { get; set; }
    }

    public class clsav_authl_ref
    {
        public string auth_ref { get; set; }

    }


    public class clsNameVOrnameTM
    {
        public string TM { get; set; }
        public string FNKT { get; set; }
    }

    /// <summary>
    /// clsDocData.DocValues and serienbrief.DocValues both hold lists of this placeholder entry.
    /// </summary>
    public class clsDocValue
    {
        public string TMBeginn { get; set; }  // Start für die Ersetzung
        public string TMEnd { get; set; }  // Ende der Ersetzung
        public string FieldName { get; set; }  // Textmarkename
        public string Value { get; set; }  // Value
        /// <summary>
        /// used is an int, not a bool, and every new entry starts at 1.
        /// </summary>
        public int used { get; set; } = 1;  // Wurde der Platzhalter gefunden und ersetzt?
    }

    public class clsDocMacro
    {
        public string Name { get; set; }  // Name der Makroinstanz
        public string BookMark { get; set; }  // Makroname
    }

    /// <summary>
    /// Several values that clsDocData keeps as strings are booleans here; for example,
    /// frormularOhneUnterschrift corresponds to Form_ohne_Unterschrift. The generation mode is
    /// chosen through erstellungsart.
    /// </summary>
    public class clsdocgendata
    {
        public string bezeichnung { get; set; }
        public string dokumenttypnr { get; set; }
        public string partnernr { get; set; }
        public string inhaberadresse { get; set; }
        public string zustelladresse { get; set; }
        public string anrede { get; set; }
        public string postzustellung { get; set; }
        public string dokumentdatum { get; set; }
        public string ersteller { get; set; }
        public string zustaendigkube { get; set; }
        public string zustaendigmitarbeiter { get; set; }
        public bool frormularOhneUnterschrift { get; set; } = false;
        public string unterschriftLinks { get; set; }
        public string unterschriftRehts { get; set; }
        public bool digitaleunterschrift { get; set; }
        public string team { get; set; }
        public string verantwortlich { get; set; }
        public string status { get; set; }
        public bool versandstrasse_moeglich { get; set; }
        public string logo { get; set; } = "";
        public bool erstelling_in_office { get; set; } = false;
        /// <summary>
        /// erstellungsart has no initializer, so as an enum it starts at value 0, which is
        /// DokumentBearbeiten.
        /// </summary>
        public Erstellungsart erstellungsart { get; set; }
        public DataTable dokumentwerte { get; set; }
    }
    /// <summary>
    /// No member has an explicit value, so they are numbered 0 to 5 in declaration order. Inserting
    /// or reordering members changes the number of every stored or transmitted value that follows.
    /// </summary>
    public enum Erstellungsart
    {
        DokumentBearbeiten,
        DokumentSpäterBearbeiten,
        DokumentAlsPDF,
        DokumentAlsPDFArchivieren,
        DokumentPreview,
        ErstellungInOffice
    }

    /// <summary>
    /// A document string is bundled with its type, extension and name, all set in one constructor.
    /// There is no parameterless constructor, so every instance is created with all four values,
    /// although they can be changed later.
    /// </summary>
    public class clsdok
    {
        public string dokument { get; set; }
        public string doktype { get; set; }
        public string extension { get; set; }
        public string dokumentname { get; set; }

        public clsdok(string dokument, string doktype, string extension, string dokumentname)
        {
            this.dokument = dokument;
            this.doktype = doktype;
            this.extension = extension;
            this.dokumentname = dokumentname;
        }

    }


    /// <summary>
    /// Settings for a serial letter: numeric ids for people and team, flags stored partly as
    /// strings and partly as ints, timestamps, approval counters, a Base64 template and a DataSet
    /// of recipients.
    /// </summary>
    public class serienbrief
    {
        public int serienbriefnr { get; set; } = 0;
        public string bezeichnung { get; set; } = "";
        public int verantwortlich { get; set; } = 0;
        public int postzustellung { get; set; } = 0;
        /// <summary>
        /// Each DateTime initializer reads DateTime.Now separately when the instance is created. A
        /// new serienbrief therefore has dokumentdatum, archivdatum, termin, erstellt_am and
        /// mutiert_am all close to its local creation time, though not guaranteed to be identical.
        /// </summary>
        public DateTime dokumentdatum { get; set; } = DateTime.Now;
        public int zustaendig { get; set; } = 0;
        public int unterschriftlinks { get; set; } = 0;
        public int unterschriftrechts { get; set; } = 0;
        /// <summary>
        /// These flags start as the string "False" with a capital F, which is the form
        /// bool.ToString() produces. DocCreate uses the lower-case "false" for similar flags.
        /// </summary>
        public string ohne_unterschrift { get; set; } = "False";
        public string faksimile_unterschrfit { get; set; } = "False";
        public int team { get; set; } = 0;
        public DateTime archivdatum { get; set; } = DateTime.Now;
        public DateTime termin { get; set; } = DateTime.Now;
        public string bemerkung { get; set; } = "";
        public DateTime erstellt_am { get; set; } = DateTime.Now;
        public DateTime mutiert_am { get; set; } = DateTime.Now;
        public int mutierer { get; set; } = 0;
        /// <summary>
        /// A new serienbrief starts with aktiv set to true and every status counter below at 0.
        /// </summary>
        public bool aktiv { get; set; } = true;
        public int status { get; set; } = 0;
        public int dokumenttypnr { get; set; } = 0;
        public int windowwidth { get; set; } = 0;
        public int windowheight { get; set; } = 0;
        public int treewidth { get; set; } = 0;
        public int fehlerhaft { get; set; } = 0;
        public int inBearbeitung { get; set; } = 0;
        public int erstellt { get; set; } = 0;
        public int gedruckt { get; set; } = 0;
        public int bestaetigt { get; set; } = 0;
        public int ausgeloest { get; set; } = 0;
        public int bldossier { get; set; } = 0;
        public int vertrag { get; set; } = 0;
        public int ppfaktura { get; set; } = 0;
        public int officevorlagenr { get; set; } = 0;
        // Vorlage Dokument
        public string VorlageBase64 { get; set; } = "";
        //Pfade zu den Unterschriften
        public string img_unterschriftlinks { get; set; } = "";
        public string img_unterschrfitrechts { get; set; } = "";
        public string img_faktura { get; set; } = "";

        // Barcode Optionen
        public int barcode_height { get; set; } = 0; // Hoehe des Barcodes
        public int barcode_width { get; set; } = 0; // Breite des Barcodes
        public int barcode_top { get; set; } = 0; // Abstand von "oben" des Barcodes
        public int barcode_left { get; set; } = 0; // Abstand von "links" des Barcodes
        public int barcode_horizontal { get; set; } = 0; //  1= Links,2=zentriert, 3=rechts
        /// <summary>
        /// Unlike clsDocData, the font and font size start empty here, and the size is a string. An
        /// empty value must be handled before it is parsed as a number.
        /// </summary>
        public string barcode_font { get; set; } = "";
        public string barcode_fontsize { get; set; } = "";
        public string barcode_textposition { get; set; } = "";
        public string barcode_type { get; set; } = "";
        public string barcode_content { get; set; } = "";
        public string barcode_text { get; set; } = "";

        //Approvals
        public int toapproval { get; set; } = 0;
        public int approved { get; set; } = 0;
        public int approval1 { get; set; } = 0;
        public int approval2 { get; set; } = 0;

        //Unterschriften in MultiSigns
        public int faksimile { get; set; } = 0;
        /// <summary>
        /// The ints faksimile and ohneunterschrift sit next to the string flags
        /// faksimile_unterschrfit and ohne_unterschrift. Each member is set on its own, and nothing
        /// here keeps the pairs in step.
        /// </summary>
        public int ohneunterschrift { get; set; } = 0;

        //Serienbrief Empfaengerliste
        public DataSet dsempfaenger { get; set; }

        //Bradetec Dokumentfelder
        public List<clsDocValue> DocValues { get; set; }

        //Zusatzzeile für den Barcode 
        public string barcode_zusatz { get; set; }



        //Vorlage die verwendet werden soll
        public string filename { get; set; }

    }


    /// <summary>
    /// Recipient, subject and body are strings with no initializer, so any member not set is null.
    /// </summary>
    public class EMail
    {
        // E-Mail Empfänger
        public string empfaenger { get; set; }
        // E-Mail Betreff
        public string betreff { get; set; }
        // E-Mail Nachricht
        public string message { get; set; }

    }


    /// <summary>
    /// This class only contains nested types: an upload with a dokumentDatei, the same metadata
    /// without dokumentDatei and ReferenceId, and a revision that carries a dokumentHandle.
    /// </summary>
    public class OnBaseDocUpload
    {
        public class OnBaseDokument
        {
            public string dokumentTyp { get; set; }
            public string dokumentDatum { get; set; }
            public string dateiTyp { get; set; }
            public string bpNummer { get; set; }
            public string personNummer { get; set; }
            public string dokumentDatei { get; set; }
            public string ReferenceId { get; set; }
            /// <summary>
            /// attribute here means the nested OnBaseDocUpload.attribute with fieldname and
            /// fieldvalue, because the nested class is found before the top-level attribute.
            /// </summary>
            public List<attribute> attributes { get; set; }
        }

        public class attribute
        {
            /// <summary>
            /// This is the only constructor, so every instance is built with both values supplied.
            /// </summary>
            public attribute(string fname, string fvalue)
            {
                fieldname = fname;
                fieldvalue = fvalue;
            }
            public string fieldname { get; set; }
            public string fieldvalue { get; set; }
        }


        /// <summary>
        /// It has the same members as OnBaseDokument except dokumentDatei and ReferenceId.
        /// </summary>
        public class OnBaseDokumentFileUpload
        {
            public string dokumentTyp { get; set; }
            public string dokumentDatum { get; set; }
            public string dateiTyp { get; set; }
            public string bpNummer { get; set; }
            public string personNummer { get; set; }
            public List<attribute> attributes { get; set; }
        }




        /// <summary>
        /// It carries a dokumentHandle, a new dokumentDatei and a comment. Its attributes are the
        /// nested fieldname/fieldvalue pairs.
        /// </summary>
        public class OnBaseDokument_Revision
        {
            public string dokumentHandle { get; set; }
            public string dateiTyp { get; set; }
            public string dokumentDatei { get; set; }
            public string dokumentDatum { get; set; }
            public string dokumentTyp { get; set; }
            public string comment { get; set; }
            public List<attribute> attributes { get; set; }
        }
    }



    // ########################################
    // ########################################
    // ########################################


    public class DocCreate{

        /// <summary>
        /// In DocCreate, flags travel as strings such as "false" or "true" rather than bool. A
        /// value never assigned keeps its initializer, while an explicit null goes through the
        /// setter's fallback, and the two can differ, as with UnterschriftLinksGeprueft below.
        /// </summary>
        private string _Versandstrasse = "false";
        public string Versandstrasse {
            get
            {
                return this._Versandstrasse;
            }
            set
            {
                this._Versandstrasse = value ?? "false";
            }
        }

        private string _VersandDirekt = "";
        public string VersandDirekt {
            get
            {
                return this._VersandDirekt;
            }
            set
            {
                this._VersandDirekt = value ?? "";
            }
        }

        
        private string _VersandOption = "B1_Post";
        public string  VersandOption {
            get
            {
                return this._VersandOption;
            }
            set
            {
                // The property starts as "B1_Post", but assigning null stores "B1_POST", and the
                // two differ in letter case.
                this._VersandOption = value ?? "B1_POST";
            }
        }
        
        private string _GASAdresse = "";
        public string GASAdresse {
            get
            {
                return this._GASAdresse;
            }
            set
            {
                this._GASAdresse = value ?? "";
            }
        }

        /// <summary>
        /// _GASCouvert is public, so code can write it directly, and such a write bypasses the null
        /// fallback in GASCouvert's setter.
        /// </summary>
        public string _GASCouvert = "C5mini";
        public string GASCouvert {
            get
            {
                return this._GASCouvert;
            }
            set
            {
                this._GASCouvert = value ?? "C5mini";
            }
        }

        /// <summary>
        /// These auto-properties have neither an initializer nor a null fallback, so each stays
        /// null unless a caller sets it.
        /// </summary>
        public string VorlagenTypID { get; set; }
        public string Paket { get; set; }
        public string PartnerNr { get; set; }
        public string PersonNr { get; set; }
        public string TGNrErsteller { get; set; }
        public string TGNrVerantwortlich { get; set; }
        private string _TGNrUnterschriftLinks = "";
        public string TGNrUnterschriftLinks {
            get
            {
                return this._TGNrUnterschriftLinks;
            }
            set
            {
                this._TGNrUnterschriftLinks = value ?? "";
            }
        }

        private string _TGNrunterschriftrechts = "";
        public string TGNrUnterschriftRechts {
            get
            {
                return this._TGNrunterschriftrechts;
            }
            set
            {
                this._TGNrunterschriftrechts = value ?? "";
            }
        }

        /// <summary>
        /// The property starts as an empty string, but assigning null stores "false", so an unset
        /// value and an explicit null end up as different strings. UnterschriftRechtsGeprueft
        /// behaves the same way.
        /// </summary>
        private string _UnterschriftLinksGeprueft = "";
        public string UnterschriftLinksGeprueft {
            get
            {
                return this._UnterschriftLinksGeprueft;
            }
            set
            {
                this._UnterschriftLinksGeprueft = value ?? "false";
            }
        }
        private string _UnterschriftRechtsGeprueft = "";
        public string UnterschriftRechtsGeprueft {
            get
            {
                return this._UnterschriftRechtsGeprueft;
            }
            set
            {
                this._UnterschriftRechtsGeprueft = value ?? "false";
            }
        }

        private string _OhneUnterschrift = "false";
        public string OhneUnterschrift {
            get
            {
                return this._OhneUnterschrift;
            }
            set
            {
                this._OhneUnterschrift = value ?? "false";
            }
        }

        private string _FaksimileUnterschrift = "false";
        public string FaksimileUnterschrift {
            get
            {
                return this._FaksimileUnterschrift;
            }
            set
            {
                this._FaksimileUnterschrift = value ?? "false";
            }
        }

        /// <summary>
        /// PrintLogo is a string here, while clsDocData.PrintLogo is a bool, so moving the value
        /// across needs a parse.
        /// </summary>
        public string PrintLogo { get; set; }

        /// <summary>
        /// This public field starts with the creation date as two-digit day, two-digit month and
        /// four-digit year joined by literal dots. Writing the field directly bypasses the
        /// property's fallback.
        /// </summary>
        public string _Dokumentdatum = DateTime.Now.ToString("dd.MM.yyyy");
        public string Dokumentdatum
        {
            get
            {
                return this._Dokumentdatum;
            }
            set
            {
                // A null reads the clock again at the time of the assignment, so after midnight
                // the result can differ from the initial value.
                this._Dokumentdatum = value ?? DateTime.Now.ToString("dd.MM.yyyy");
            }
        }

        private string _Bezeichnung = "";
        public string Bezeichnung {
            get
            {
                return this._Bezeichnung;
            }
            set
            {
                this._Bezeichnung = value ?? "";
            }
        }

        private string _Herkunftsapplikation = "";
        public string Herkunftsapplikation {
            get
            {
                return this._Herkunftsapplikation;
            }
            set
            {
                this._Herkunftsapplikation = value ?? "";
            }
        }

        /// <summary>
        /// OnDocSignCheck is a plain auto-property here with no default, whereas DokumentCreate's
        /// version defaults to "false".
        /// </summary>
        public string OnDocSignCheck { get; set; }
        /// <summary>
        /// ResultOnDoc starts as an empty string, but assigning null stores "true". ResultSender
        /// below follows the same pattern.
        /// </summary>
        private string _ResultOnDOc = "";
        public string ResultOnDoc
        {
            get
            {
                return this._ResultOnDOc;
            }
            set
            {
                this._ResultOnDOc = value ?? "true";
            }
        }
        private string _ResultSender = "";
        public string ResultSender
        {
            get
            {
                return this._ResultSender;
            }
            set
            {
                this._ResultSender = value ?? "true";
            }
        }

        /// <summary>
        /// ResultFileType uses "PDF" both as its initial value and as its null fallback.
        /// </summary>
        private string _ResultFileType = "PDF";
        public string ResultFileType
        {
            get
            {
                return this._ResultFileType;
            }
            set
            {
                this._ResultFileType = value ?? "PDF";
            }
        }

        private string _ConfirmationMail = "false";
        public string ConfirmationMail
        {
            get
            {
                return this._ConfirmationMail;
            }
            set
            {
                this._ConfirmationMail = value ?? "false";
            }
        }

        private string _ConfirmationMailAddress = "";
        public string ConfirmationMailAddress
        {
            get
            {
                return this._ConfirmationMailAddress;
            }
            set
            {
                this._ConfirmationMailAddress = value ?? "";
            }
        }

        // Einzelwerte des Dokumentes
        public List<attribute> APIValues { get; set; }
        /// <summary>
        /// Like APIValues above, these lists start null. attribute here is the top-level type with
        /// Tag, Value and Type.
        /// </summary>
        public List<textreplace> TextToReplace { get; set; }
        /// <summary>
        /// Each Listen object wraps its own Liste list, so entries are nested two levels deep, as
        /// in DocCreate.Listen[i].Liste[j].
        /// </summary>
        public List<Listen> Listen { get; set; }

        private string _Reference = "";
        public string Reference
        {
            get
            {
                return this._Reference;
            }
            set
            {
                this._Reference = value ?? "";
            }
        }
    }

    /// <summary>
    /// Listname and Placeholder are repeated on every entry rather than stored once per list.
    /// </summary>
    public class Liste
    {
        public string Listname { get; set; }
        public string Placeholder { get; set; }

        public string Tag { get; set; }
        public string Value { get; set; }
    }

    public class Listen
    {
        public List<Liste> Liste { get; set; }
    }

    /// <summary>
    /// clsDocData, DocCreate and APIDokument use this top-level pair. Only Type replaces null with
    /// an empty string, so Tag and Value can be null.
    /// </summary>
    public class attribute
    {
        public string Tag { get; set; }
        public string Value { get; set; }

        private string _Type = "";
        public string Type
        {
            get
            {
                return this._Type;
            }
            set
            {
                this._Type = value ?? "";
            }
        }
    }


    /// <summary>
    /// A single find/replace pair. clsDocData, DocCreate and APIDokument hold these in list
    /// properties that also happen to be named TextToReplace.
    /// </summary>
    public class textreplace
    {
        public string TextToFind { get; set; }
        public string TextToReplace { get; set; }
    }


    /// <summary>
    /// This request holds several APIDokument entries in Dokumente, and they share one set of
    /// dispatch, result and confirmation settings. It repeats most of DocCreate's null-fallback
    /// properties and adds VersandVerantwortlich, Paketbezeichnung and a defaulted OnDocSignCheck.
    /// </summary>
    public class DokumentCreate
    {

        private string _Versandstrasse = "false";
        public string Versandstrasse {
            get
            {
                return this._Versandstrasse;
            }
            set
            {
                this._Versandstrasse = value ?? "false";
            }
        }


        private string _VersandDirekt = "";
        public string VersandDirekt
        {
            get
            {
                return this._VersandDirekt;
            }
            set
            {
                this._VersandDirekt = value ?? "";
            }
        }

        private string _Versandverantwortlich = "";
        public string VersandVerantwortlich
        {
            get
            {
                return this._Versandverantwortlich;
            }
            set
            {
                this._Versandverantwortlich = value ?? "";
            }
        }

        private string _VersandOption = "B1_Post";
        public string VersandOption
        {
            get
            {
                return this._VersandOption;
            }
            set
            {
                // Like DocCreate, this starts as "B1_Post" but stores "B1_POST" when assigned
                // null.
                this._VersandOption = value ?? "B1_POST";
            }
        }

        private string _GASAdresse = "";
        public string GASAdresse
        {
            get
            {
                return this._GASAdresse;
            }
            set
            {
                this._GASAdresse = value ?? "";
            }
        }

        /// <summary>
        /// This backing field is public as well, so a direct write skips the "C5mini" fallback.
        /// </summary>
        public string _GASCouvert = "C5mini";
        public string GASCouvert
        {
            get
            {
                return this._GASCouvert;
            }
            set
            {
                this._GASCouvert = value ?? "C5mini";
            }
        }

        /// <summary>
        /// Like DocCreate, ResultOnDoc and ResultSender start empty but turn into "true" on a null
        /// assignment.
        /// </summary>
        private string _ResultOnDOc = "";
        public string ResultOnDoc
        {
            get
            {
                return this._ResultOnDOc;
            }
            set
            {
                this._ResultOnDOc = value ?? "true";
            }
        }
        private string _ResultSender = "";
        public string ResultSender
        {
            get
            {
                return this._ResultSender;
            }
            set
            {
                this._ResultSender = value ?? "true";
            }
        }

        private string _ResultFileType = "PDF";
        public string ResultFileType
        {
            get
            {
                return this._ResultFileType;
            }
            set
            {
                this._ResultFileType = value ?? "PDF";
            }
        }

        private string _ConfirmationMail = "false";
        public string ConfirmationMail
        {
            get
            {
                return this._ConfirmationMail;
            }
            set
            {
                this._ConfirmationMail = value ?? "false";
            }
        }

        private string _ConfirmationMailAddress = "";
        public string ConfirmationMailAddress
        {
            get
            {
                return this._ConfirmationMailAddress;
            }
            set
            {
                this._ConfirmationMailAddress = value ?? "";
            }
        }

        private string _Herkunftsapplikation = "";
        public string Herkunftsapplikation
        {
            get
            {
                return this._Herkunftsapplikation;
            }
            set
            {
                this._Herkunftsapplikation = value ?? "";
            }
        }

        /// <summary>
        /// Unlike DocCreate, OnDocSignCheck here starts as "false" and also maps null to "false".
        /// </summary>
        private string _OnDocSignCheck = "false";
        public string OnDocSignCheck
        {
            get
            {
                return this._OnDocSignCheck;
            }
            set
            {
                this._OnDocSignCheck = value ?? "false";
            }
        }

        private string _PaketBezeichnung = "";
        public string Paketbezeichnung
        {
            get
            {
                return this._PaketBezeichnung;
            }
            set
            {
                this._PaketBezeichnung = value ?? "";
            }
        }

        private string _Reference = "";
        public string Reference
        {
            get
            {
                return this._Reference;
            }
            set
            {
                this._Reference = value ?? "";
            }
        }

        // Einzelwerte des Dokumentes
        public List<APIDokument> Dokumente { get; set; }
    }

    /// <summary>
    /// This is one document inside a DokumentCreate request. Only the two TGNrUnterschrift
    /// properties replace null, and the rest are plain auto-properties that may be null.
    /// </summary>
    public class APIDokument
    {
        public string VorlagenTypID { get; set; }
        public string PartnerNr { get; set; }
        public string TGNrErsteller { get; set; }
        public string TGNrVerantwortlich { get; set; }

        private string _TGNrUnterschriftLinks = "";
        public string TGNrUnterschriftLinks
        {
            get
            {
                return this._TGNrUnterschriftLinks;
            }
            set
            {
                this._TGNrUnterschriftLinks = value ?? "";
            }
        }

        private string _TGNrunterschriftrechts = "";
        public string TGNrUnterschriftRechts
        {
            get
            {
                return this._TGNrunterschriftrechts;
            }
            set
            {
                this._TGNrunterschriftrechts = value ?? "";
            }
        }

        public string UnterschriftLinksGeprueft { get; set; }
        public string UnterschriftRechtsGeprueft { get; set; }
        public string OhneUnterschrift { get; set; }
        public string FaksimileUnterschrift { get; set; }
        public string PrintLogo { get; set; }
        /// <summary>
        /// DokumentID starts empty but has no null fallback, so an explicit null is stored as it
        /// is.
        /// </summary>
        public string DokumentID { get; set; } = "";
      
        public string Dokumentdatum { get; set; }
        public string Bezeichnung { get; set; }
        
        // Einzelwerte des Dokumentes
        public List<attribute> APIValues { get; set; }
        public List<textreplace> TextToReplace { get; set; }

        public string PDFDoc { get; set; }
    }

    public class APIDokumentResult
    {
        public string dokumentid { get; set; }
        public string dokument { get; set; }
    }


    /// <summary>
    /// Unlike most types here, these members are public fields rather than properties. Reflection
    /// or tooling that enumerates only properties does not see them.
    /// </summary>
    public class CLMDocItem
    {
        public string itemname;
        public string itemtag;
        public string itemvalue;
        public string doclinkname;
        public string type;
        public string field;
        public string bmstart;
        public string bmend;
        /// <summary>
        /// Position and size are kept as strings, so consumers must parse them. An empty or
        /// non-numeric value is not rejected here.
        /// </summary>
        public string top;
        public string left;
        public string width;
        public string height;
        public string tablevalues;
        public string format;
        /// <summary>
        /// done starts as false for each new item and is the only non-string member.
        /// </summary>
        public bool done = false;

    }

    /// <summary>
    /// Every string property here replaces null with an empty string except DokumentType.
    /// DokumentType starts empty but stores "PDF" when assigned null.
    /// </summary>
    public class ArchiveDoc
    {
        /// <summary>
        /// _DokumentID and _PartnerNr are public fields, so direct writes to them bypass the null
        /// fallbacks in their properties.
        /// </summary>
        public string _DokumentID = "";
        public string DokumentID
        {
            get
            {
                return this._DokumentID;
            }
            set
            {
                this._DokumentID = value ?? "";
            }
        }

        private string _DokumenttypNr = "";
        public string DokumenttypNr
        {
            get
            {
                return this._DokumenttypNr;
            }
            set
            {
                this._DokumenttypNr = value ?? "";
            }
        }

        public string _PartnerNr = "";
        public string PartnerNr
        {
            get
            {
                return this._PartnerNr;
            }
            set
            {
                this._PartnerNr = value ?? "";
            }
        }

        private string _Status = "";
        public string Status
        {
            get
            {
                return this._Status;
            }
            set
            {
                this._Status = value ?? "";
            }
        }

        private string _Herkunftsapplikation = "";
        public string Herkunftsapplikation
        {
            get
            {
                return this._Herkunftsapplikation;
            }
            set
            {
                this._Herkunftsapplikation = value ?? "";
            }
        }

        private string _Reference = "";
        public string Reference
        {
            get
            {
                return this._Reference;
            }
            set
            {
                this._Reference = value ?? "";
            }
        }

        private string _DokumentDatum = "";
        public string DokumentDatum
        {
            get
            {
                return this._DokumentDatum;
            }
            set
            {
                this._DokumentDatum = value ?? "";
            }
        }

        private string _TGCreatedBy = "";
        public string TGCreatedBy
        {
            get
            {
                return this._TGCreatedBy;
            }
            set
            {
                this._TGCreatedBy = value ?? "";
            }
        }

        private string _Bezeichung = "";
        public string Bezeichnung
        {
            get
            {
                return this._Bezeichung;
            }
            set
            {
                this._Bezeichung = value ?? "";
            }
        }

        private string _TGResponsible = "";
        public string TGResponsible
        {
            get
            {
                return this._TGResponsible;
            }
            set
            {
                this._TGResponsible = value ?? "";
            }
        }

        private string _Dokument = "";
        public string Dokument
        {
            get
            {
                return this._Dokument;
            }
            set
            {
                this._Dokument = value ?? "";
            }
        }


        private string _DokumentType = "";
        public string DokumentType
        {
            get
            {
                return this._DokumentType;
            }
            set
            {
                this._DokumentType = value ?? "PDF";
            }
        }
    }
    /// <summary>
    /// A dispatch package carrying partner and package identifiers, GAS options, the documents in
    /// Dokument and an optional serienbrief in sb next to the isSerienbrief flag. sb defaults to
    /// null and Dokument has no initializer, and no code here ties sb to the flag, so readers need
    /// null checks for both.
    /// </summary>
    public class Versandpaket
    {
        public bool verified { get; set; } = false;
        /// <summary>
        /// partnernr is an int here, while Versanddokument.Partnernr is a string, so moving the
        /// value between them needs a conversion.
        /// </summary>
        public int partnernr { get; set; } = 0;
        // E-Mail und SMS Inhalte
        public string bezeichnung { get; set; }
        public string PaketNr { get; set; }
        public string handle { get; set; } = "";
        public string finaldoc { get; set; } = "";
        public string Versandoption { get; set; }
        public string Mitteilung { get; set; }
        public string GAS { get; set; }
        public string GASAdresse { get; set; }
        public string GASSize { get; set; }
        public bool send_onbase_doc { get; set; } = false;
        public serienbrief sb { get; set; } = null;
        public bool isSerienbrief { get; set; } = false;
        public int protokollid { get; set; } = 0;
        public string bemerkung { get; set; } = "";
        public List<Versanddokument> Dokument { get; set; }
        public string ReferenceID { get; set; } = "";
    }

    /// <summary>
    /// The only constructor sets the id, name and partner number, so every instance starts with
    /// those three values. dokument starts empty, and inteintragnr is a public field starting at 0.
    /// </summary>
    public class Versanddokument
    {
        public string DokumentID { get; set; }
        public string Bezeichnung { get; set; }
        public string Partnernr { get; set; }
        public string dokument { get; set; } = "";

        public int inteintragnr = 0;
        public Versanddokument(string dokumentID, string bezeichnung, string partnernr)
        {
            DokumentID = dokumentID;
            Bezeichnung = bezeichnung;
            Partnernr = partnernr;
        }

    }

    public class OnBase_Attributes
    {
        /// <summary>
        /// Dokumenttyp is the only member with a non-empty default, and all other members start as
        /// empty strings.
        /// </summary>
        public string Dokumenttyp { get; set; } = "TECH Versandstrasse SendDoc";
        public string BPNummer { get; set; } = "";
        public string DocumentHandle { get; set; } = "";
        public string DistributionOption { get; set; } = "";
        public string GASCouvert { get; set; } = "";
        public string GASSize { get; set; } = "";
        public string Returnaddress { get; set; } = "";
        public string O2ODochandle { get; set; } = "";
        public string Status { get; set; } = "";
        public string ReferenceId { get; set; } = "";
    }
}
