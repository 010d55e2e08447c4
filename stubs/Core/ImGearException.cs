// Stand-in for the imaging SDK that this library plugs into (not ours, not available here): the error type, its codes, and the licence check.
using System;
using Storage;

namespace ImageGear.Core
{
    public enum ImGearErrorCodes
    {
        /// <summary>
        /// The operation is beyond what the stand-in does.
        /// </summary>
        NOT_SUPPORTED = 1,

        /// <summary>
        /// No licence for the product.
        /// </summary>
        LICENSE_REFUSED = 2,

        /// <summary>
        /// No registered filter stands for the format or recognises the stream.
        /// </summary>
        FORMAT_NOT_REGISTERED = 3,

        /// <summary>
        /// A pixel format or colour layout has no counterpart.
        /// </summary>
        CONVERSION_FAILED = 5,

        /// <summary>
        /// A page index outside the pages there are.
        /// </summary>
        PAGE_INDEX_OUT_OF_RANGE = 16,

        /// <summary>
        /// The format cannot store the page.
        /// </summary>
        CANNOT_SAVE_PAGE = 21
    }

    public class ImGearException : Exception
    {
        public ImGearException(ImGearErrorCodes errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        public ImGearErrorCodes ErrorCode { get; private set; }

        /// <summary>
        /// Throws an ImGearException whose message names the code.
        /// </summary>
        public static void ThrowError(ImGearErrorCodes errorCode)
        {
            throw new ImGearException(errorCode, errorCode.ToString());
        }

        public static void ThrowError(ImGearErrorCodes errorCode, string message)
        {
            throw new ImGearException(errorCode, message);
        }

        /// <summary>
        /// Throws an ImGearException whose message is the format string filled with the
        /// arguments.
        /// </summary>
        public static void ThrowError(ImGearErrorCodes errorCode, string format, params object[] args)
        {
            throw new ImGearException(errorCode, string.Format(format, args));
        }
    }

    public static class ImGearLicense
    {
        /// <summary>
        /// The stand-in holds no licence of any kind, so every check is refused with an
        /// ImGearException.
        /// </summary>
        public static void VerifyLicense(LicenseType type, string product)
        {
            ImGearException.ThrowError(ImGearErrorCodes.LICENSE_REFUSED, "No " + type + " licence is available: the stand-in SDK holds none.");
        }
    }
}
