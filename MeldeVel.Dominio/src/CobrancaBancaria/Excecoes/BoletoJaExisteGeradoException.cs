/*
 * Domain exception with the usual constructor set: empty, message, and message plus inner
 * exception, each handing its arguments to Exception. It is marked Serializable and declares a
 * protected serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace MeldeVel.Dominio.CobrancaBancaria.Excecoes
{
    [Serializable]
    public class BoletoJaExisteGeradoException : Exception
    {
        public BoletoJaExisteGeradoException()
        {
        }

        public BoletoJaExisteGeradoException(string message)
            : base(message)
        {

        }

        public BoletoJaExisteGeradoException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        protected BoletoJaExisteGeradoException(
          SerializationInfo info,
          StreamingContext context)
        {

        }
    }
}
