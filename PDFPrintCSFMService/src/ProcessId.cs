/*
 * Hands out increasing integer ids from one static counter: each read of ID returns the current
 * value and then adds one.
 */
namespace PDFPrintCSFM
{
    public static class ProcessId
    {
        public static int _ID = 1;
        public static int ID
        {
            get
            {
                return _ID++;
            }
            set
            {
                _ID = value;
            }
        }
    }
}
