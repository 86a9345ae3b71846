/*
 * Holds a result object and an error string for COM clients; the wrapper starts Error at "" and
 * calls SetError on failure.
 */
using System.Runtime.InteropServices;

namespace DiadocApiExtension.Data
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ICacheResult))]
    public class CacheResult : SafeComObject, ICacheResult
    {
        public CacheResult()
        {
        }

        public CacheResult(object result, string error)
        {
            Result = result;
            Error = error;
        }

        #region Implementation of ICacheResult

        public object Result { get; set; }
        public string Error { get; set; }

        #endregion Implementation of ICacheResult

        /// <summary>
        /// Overwrites any earlier message, so only the last error set is kept.
        /// </summary>
        public void SetError(string error)
        {
            Error = error;
        }
    }
}
