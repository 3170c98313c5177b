// Stand-in for B1SLayer (SAP Business One Service Layer client): the error a Service Layer request
// ends with, carrying the code and message of the error body the server answered.
using System;

namespace B1SLayer
{
    public class SLException : Exception
    {
        public SLException(string message, SLErrorDetails errorDetails, Exception innerException)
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
        public string Message { get; set; }
    }
}
