/*
 * Exception type that only passes its message on to Exception and adds no other state.
 */
using System;

namespace MeldeVel.Dominio.Excessoes
{
    public class ArquivoEmProcessamentoException : Exception
    {
        public ArquivoEmProcessamentoException(string mensagem)
            : base(mensagem)
        {

        }
    }
}
