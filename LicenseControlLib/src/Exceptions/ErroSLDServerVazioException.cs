/*
 * Exception with a fixed message saying that no SLD license server link was given, optionally
 * wrapping an inner exception.
 */
using System;

namespace LicenseControlLib.Exceptions
{
    public class ErroSLDServerVazioException : Exception
    {
        public ErroSLDServerVazioException() : base("Link para servidor de licença(SLD) não informado")
        {

        }
        public ErroSLDServerVazioException(Exception inner) : base("Link para servidor de licença(SLD) não informado", inner)
        {

        }
    }


}
