/*
 * Serializable domain exception with the standard constructors: empty, message only, and message
 * with inner exception. The last two hand their arguments to Exception, and a protected
 * serialization constructor is also declared.
 */
using System;
using System.Runtime.Serialization;

namespace MeldeVel.Dominio.CobrancaBancaria.Excecoes
{
    [Serializable]
    public class FormaDePagamentoNaoDefinidaException : Exception
    {
        public FormaDePagamentoNaoDefinidaException()
        {
        }

        public FormaDePagamentoNaoDefinidaException(string message) : base(message)
        {
        }

        public FormaDePagamentoNaoDefinidaException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected FormaDePagamentoNaoDefinidaException(
            SerializationInfo info,
            StreamingContext context)
        {
        }
    }
}
