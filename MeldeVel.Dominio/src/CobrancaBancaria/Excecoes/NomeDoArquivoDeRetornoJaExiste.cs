/*
 * Serializable exception with empty, message, and message-plus-inner constructors that hand their
 * arguments to Exception. A protected constructor taking SerializationInfo and StreamingContext is
 * also declared.
 */
using System;
using System.Runtime.Serialization;

namespace MeldeVel.Dominio.CobrancaBancaria.Excecoes
{
    [Serializable]
    public class NomeDoArquivoDeRetornoJaExiste : Exception
    {
        public NomeDoArquivoDeRetornoJaExiste()
        {
        }

        public NomeDoArquivoDeRetornoJaExiste(string message) : base(message)
        {
        }

        public NomeDoArquivoDeRetornoJaExiste(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected NomeDoArquivoDeRetornoJaExiste(
            SerializationInfo info,
            StreamingContext context)
        {
        }
    }
}
