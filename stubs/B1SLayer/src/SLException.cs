// Stand-in for B1SLayer (SAP Business One Service Layer client): the error a Service Layer request
// ends with, carrying the code and message of the error body the server answered.
using System;

namespace B1SLayer
{
    public class SLException : Exception
    {
        internal SLException(string message, SLErrorDetails errorDetails, Exception innerException)
            : base(message, innerException)
        {
            ErrorDetails = errorDetails;
        }

        public SLErrorDetails ErrorDetails { get; }
    }

    /// <summary>
    /// The "error" object of a Service Layer answer: { "error": { "code": ..., "message": { "value": ... } } }.
    /// </summary>
    public class SLErrorDetails
    {
        public string Code { get; set; }
        public SLErrorMessage Message { get; set; }
    }

    /// <summary>
    /// The "message" object of a Service Layer error: its language and its text.
    /// </summary>
    public class SLErrorMessage
    {
        public string Lang { get; set; }
        public string Value { get; set; }
    }
}
