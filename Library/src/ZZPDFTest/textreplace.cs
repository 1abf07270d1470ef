/*
 * Pairs a string to search for with the string that replaces it.
 */
namespace ZZPDFTest
{
    public class textreplace
    {
        public string TextToFind { get; set; }
        public string TextToReplace { get; set; }
    }
}
