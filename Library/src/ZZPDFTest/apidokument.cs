/*
 * Plain holder of string values with public get/set properties and no logic of its own.
 */
namespace ZZPDFTest
{
    public class apidokument
    {
        public string Result_Versandstrasse { get; set; }
        public string Result_OnDoc { get; set; }
        public string Result_Sender { get; set; }
        public string Result_FileType { get; set; }
        public string ConfirmationMail { get; set; }
        public string ConfirmationMailAddress { get; set; }
        /// <summary>
        /// Unlike the properties above, which stay null until assigned, these three start as empty
        /// strings.
        /// </summary>
        public string Versand_Direkt { get; set; } = "";
        public string Versand_Option { get; set; } = "";
        public string GAS_Adresse { get; set; } = "";
    }
}
