using Database;
using Model;

namespace DOCGEN
{
    /// <summary>
    /// Gives the stored documents.
    /// </summary>
    public class DocGet
    {
        private readonly string connectionstring;

        public DocGet(string connectionstring)
        {
            this.connectionstring = connectionstring;
        }

        /// <summary>The document's stored PDF as Base64.</summary>
        public clsdok GetDocAsPDF(string dokumentid)
        {
            clsdok dok = new DB(connectionstring).ReadDocument(dokumentid, "pdfdokument");
            dok.doktype = "PDF";
            dok.extension = ".pdf";
            return dok;
        }
    }
}
