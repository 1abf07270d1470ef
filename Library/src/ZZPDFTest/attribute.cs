/*
 * Tag and value pair of strings, both null until assigned.
 */
namespace ZZPDFTest
{
    public class attribute
    {
        public string Tag { get; set; }
        public string Value { get; set; }
    }
}
