/*
 * Holds a list of rows, each a dictionary mapping string keys to object values.
 */
using System.Collections.Generic;

namespace Model
{
    public class JsonTable
    {
        public List<Dictionary<string, object>> Listen { get; set; }
    }
}
