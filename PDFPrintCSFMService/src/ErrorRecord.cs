/*
 * Holds one logged error, event or warning and renders it as a semicolon-separated line. Reading
 * FullDescription also turns numeric event codes in ShortText into localized resource text.
 */
using PDFPrintCSFM.Properties;
using System;
using System.Security.Cryptography;

namespace PDFPrintCSFM
{
    [Serializable]
    public class ErrorRecord
    {
        public int TypeMessage { get; set; }
        public string DateTime { get; set; }
        public string ErrorKeyword { get; set; }//"ERROR" or "EVENT" or "WARNING"
        public string Id { get; set; }
        public string ShortText { get; set; }
        public string InFilePath { get; set; }
        public string JobName { get; set; }
        public string Profile { get; set; }
        public string ErrorMessage { get; set; }
        public string Action { get; set; }
        public string EndFolderPath { get; set; }
        /// <summary>
        /// Builds ten fields in this order: date, keyword, Id, then the error message for "ERROR"
        /// or the short text for any other keyword, action, input path, an empty field, job name,
        /// profile and a trailing empty field.
        /// </summary>
        public string FullDescription
        {
            get
            {
                string temp = DateTime + ";" + ErrorKeyword + ";" + Id + ";";
                if (ErrorKeyword == "ERROR")
                {
                    temp += ErrorMessage + ";";
                }
                else
                {
                    // This rewrites ShortText in place, so the record keeps the converted text
                    // after the first read of FullDescription.
                    ConvertEvents();
                    temp += ShortText + ";";
                }
                temp += Action + ";" + InFilePath + ";" + "" + ";" + JobName + ";" + Profile + ";" + "";
                return temp;
            }
        }

        /// <summary>
        /// Maps the codes "10" to "13" to the copied, deleted, uploaded and printed texts. Any
        /// other value, including null, is left unchanged.
        /// </summary>
        internal void ConvertEvents()
        {
            switch (ShortText)
            {
                case ("10"): ShortText = Resources.eventCopied;
                    break;
                case ("11"): ShortText = Resources.eventDeleted;
                    break;
                case ("12"): ShortText = Resources.eventUploaded;
                    break;
                case ("13"): ShortText = Resources.eventPrinted;
                    break;
                default: break;
            }
        }
    }
}
