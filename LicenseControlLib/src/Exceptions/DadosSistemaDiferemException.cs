/*
 * Exception type that carries only a caller-supplied message and no inner exception.
 */
using System;

namespace LicenseControlLib.Exceptions
{
    public class DadosSistemaDiferemException : Exception
    {
        public DadosSistemaDiferemException(string message) : base(message)
        {

        }
        

    }
}
