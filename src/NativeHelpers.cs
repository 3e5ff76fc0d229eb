/*
 * Wraps native calls that report status through return codes and fill caller-supplied text
 * buffers, and turns failures into LicenseManagerException with the native error text. The string
 * readers start with a 4096-character buffer. If a call fails and reports a larger capacity
 * through the ref argument, they grow the buffer and retry once; otherwise they throw.
 * GetLastErrorText uses the same grow-and-retry scheme for the error message. If that fails too,
 * it falls back to a resource message.
 */
using System;
using System.Text;

namespace LicenseManager
{
    public sealed class NativeHelpers
    {
        private NativeHelpers()
        {
        }

        /// <summary>
        /// A status of -1 throws, and 1 gives true. Any other value, including 0, gives false.
        /// </summary>
        public static bool HandleNativeBooleanMethod(int callStatus,
            GetNativeErrorDelegate ErrorDelegate)
        {
            if (callStatus == -1)
            {
                throw new LicenseManagerException(GetLastErrorText(ErrorDelegate));
            }
            return callStatus == 1;
        }

        public static string GetString(GetNativeStringDelegate DelegateMethod,
            GetNativeErrorDelegate ErrorDelegate)
        {
            uint capacity = 4096;
            StringBuilder output = new StringBuilder((int)capacity);
            // Zero means success. A nonzero result with a larger capacity written back means the
            // buffer was too small.
            if (DelegateMethod(output, ref capacity) == 0)
            {
                return output.ToString();
            }
            // If a first call fails and reports 6000, the buffer grows to 6000 and the call is
            // retried once. A second failure, or a failure that needs no more room, throws.
            if (capacity > output.Capacity)
            {
                output.Capacity = (int)capacity;
                if (DelegateMethod(output, ref capacity) == 0)
                {
                    return output.ToString();
                }
            }
            throw new LicenseManagerException(GetLastErrorText(ErrorDelegate));
        }

        /// <summary>
        /// This is the same protocol as GetString, with the index passed unchanged to both
        /// attempts.
        /// </summary>
        public static string GetIndexedString(uint index,
            GetNativeIndexedStringDelegate DelegateMethod,
            GetNativeErrorDelegate ErrorDelegate)
        {
            uint capacity = 4096;
            StringBuilder output = new StringBuilder((int)capacity);
            if (DelegateMethod(index, output, ref capacity) == 0)
            {
                return output.ToString();
            }
            if (capacity > output.Capacity)
            {
                output.Capacity = (int)capacity;
                if (DelegateMethod(index, output, ref capacity) == 0)
                {
                    return output.ToString();
                }
            }
            throw new LicenseManagerException(GetLastErrorText(ErrorDelegate));
        }

        /// <summary>
        /// Never throws for a missing native library or entry point; those cases return the
        /// fallback message with the exception's details.
        /// </summary>
        public static string GetLastErrorText(GetNativeErrorDelegate ErrorDelegate)
        {
            try
            {
                uint capacity = 4096;
                StringBuilder output = new StringBuilder((int)capacity);
                // Unlike the string delegates, the error delegate signals success with true
                // instead of 0.
                if (ErrorDelegate(output, ref capacity))
                {
                    return output.ToString();
                }
                if (capacity > output.Capacity)
                {
                    output.Capacity = (int)capacity;
                    if (ErrorDelegate(output, ref capacity))
                    {
                        return output.ToString();
                    }
                }
                return Properties.Resources.GETLASTERROR_FAILURE;
            }
            catch (DllNotFoundException exc)
            {
                return ErrorMessage.Format(Properties.Resources.GETLASTERROR_FAILURE, exc);
            }
            catch (EntryPointNotFoundException exc)
            {
                return ErrorMessage.Format(Properties.Resources.GETLASTERROR_FAILURE, exc);
            }
        }

        public delegate int GetNativeStringDelegate(StringBuilder output, ref uint capacity);

        public delegate int GetNativeIndexedStringDelegate(uint index, StringBuilder output, ref uint capacity);

        public delegate bool GetNativeErrorDelegate(StringBuilder output, ref uint capacity);
    }
}
