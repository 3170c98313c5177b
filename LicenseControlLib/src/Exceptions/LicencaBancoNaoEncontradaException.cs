/*
 * Exception type built from a caller-supplied message alone, without an inner exception.
 */
using System;

namespace LicenseControlLib.Exceptions
{
    public class LicencaBancoNaoEncontradaException : Exception
    {
        public LicencaBancoNaoEncontradaException(string message) : base(message)
        {

        }
    }
}
