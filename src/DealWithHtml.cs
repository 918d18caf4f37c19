/*
 * Stores one string behind a read-write property, with no checks.
 */
namespace Tender
{
    class DealWithHtml
    {
        private string filename;
        /// <summary>
        /// Null or empty values are kept as given.
        /// </summary>
        public string FileName
        {
            get { return filename; }
            set { filename = value; }
        }
    }
}
