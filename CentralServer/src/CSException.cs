/*
 * Carries a server error as an exception whose numeric code is also its HResult, with a table of
 * texts for the known codes. The one-argument constructor looks the text up through
 * GetErrorMessage, and ThrowIfFailed turns any nonzero code into a throw. The code survives
 * serialization because GetObjectData writes it and the protected constructor reads it back under
 * the same name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CentralServer
{
    /// <summary>
    /// An error the central server reports, with its numeric code and the table of error texts.
    /// </summary>
    [Serializable]
    public class CSException : Exception
    {
        public const int NoError = 0;
        /// <summary>
        /// A hex literal this large is a uint in C#, so unchecked is needed to keep its bits as a
        /// negative int.
        /// </summary>
        public const int Failed = unchecked((int)0x81370001);
        public const int LoginFailed = unchecked((int)0x81370002);
        public const int NotLoggedIn = unchecked((int)0x81370003);
        public const int AccessDenied = unchecked((int)0x81370004);
        public const int ObjectNotFound = unchecked((int)0x81370005);
        public const int InvalidRequest = unchecked((int)0x81370006);
        public const int DuplicateTitle = unchecked((int)0x81370007);
        public const int SystemObjectReadOnly = unchecked((int)0x81370008);
        public const int ParentNotFound = unchecked((int)0x81370009);
        public const int NotSupported = unchecked((int)0x8137000A);
        public const int NotEnoughLicenses = -2127167327;
        public const int LicenseLimitReached = -2127167325;

        /// <summary>
        /// Built with Add, so a code listed twice would throw while the type initializes and leave
        /// the whole class unusable; codes absent here fall back to the generic text.
        /// </summary>
        private static readonly Dictionary<int, string> ErrorMessages = new Dictionary<int, string>
        {
            { NoError, "No error" },
            { Failed, "The operation failed" },
            { LoginFailed, "Login failed: unknown user or wrong password" },
            { NotLoggedIn, "The session is not logged in" },
            { AccessDenied, "Access denied" },
            { ObjectNotFound, "Object not found" },
            { InvalidRequest, "Invalid request" },
            { DuplicateTitle, "An object with this title already exists" },
            { SystemObjectReadOnly, "A system object cannot be changed" },
            { ParentNotFound, "The parent object does not exist" },
            { NotSupported, "The server does not support this operation" },
            { NotEnoughLicenses, "Not enough licenses" },
            { LicenseLimitReached, "The license limit is reached" },
        };

        public CSException(int errorCode)
            : this(errorCode, GetErrorMessage(errorCode))
        {
        }

        public CSException(int errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
            // Setting HResult as well lets code that only sees an Exception still read the code.
            HResult = errorCode;
        }

        protected CSException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Must read the same name that GetObjectData writes; renaming one side makes
            // deserialization throw for a missing member.
            ErrorCode = info.GetInt32(nameof(ErrorCode));
        }

        public int ErrorCode { get; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(ErrorCode), ErrorCode);
        }

        /// <summary>
        /// Text of an error code; an unknown code gives a text naming the code.
        /// </summary>
        public static string GetErrorMessage(int errorCode)
        {
            // For example, LoginFailed gives its table text, while 5, which is not in the table,
            // gives "Error 0x00000005"; a negative code prints in its eight-digit two's-complement
            // form.
            return ErrorMessages.TryGetValue(errorCode, out var message)
                ? message
                : string.Format("Error 0x{0:X8}", errorCode);
        }

        public static void ThrowIfFailed(int errorCode)
        {
            // Any nonzero code throws, including one missing from the table, which then gets the
            // generic text.
            if (errorCode != NoError)
                throw new CSException(errorCode);
        }
    }
}
