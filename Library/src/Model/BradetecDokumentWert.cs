/*
 * Holds one name/value string pair, set in the constructor and changeable later through both
 * properties. It is marked Serializable, which covers its two private fields.
 */
using System;

namespace Model
{
    [Serializable]
    public class BradetecDokumentWert
    {
        string strName;
        string strValue;

        public BradetecDokumentWert(string name, string value)
        {
            this.name = name;
            this.value = value;
        }
		public string name
        {
            get { return strName; }
            set { strName = value; }
        }
		
        public string value
        {
            get { return strValue; }
            set { strValue = value; }
        }
    }
}
