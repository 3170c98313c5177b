/*
 * Domain exception whose empty, message, and message-plus-inner constructors pass straight to
 * Exception. The protected constructor forwards SerializationInfo and StreamingContext to the base
 * class for deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace MeldeVel.Dominio.CobrancaBancaria.Excecoes
{
    [Serializable]
    public class DataDeVencimentoNaoPermitidaException : Exception
    {
        public DataDeVencimentoNaoPermitidaException() { }
        public DataDeVencimentoNaoPermitidaException(string message) : base(message) { }
        public DataDeVencimentoNaoPermitidaException(string message, Exception inner) : base(message, inner) { }
        protected DataDeVencimentoNaoPermitidaException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }
}
