/*
 * Message-only exception type. Like ArquivoEmProcessamentoException, it adds nothing beyond
 * Exception.
 */
using System;

namespace MeldeVel.Dominio.Excessoes
{
    public class ArquivoProcessadoException : Exception
    {
        public ArquivoProcessadoException(string mensagem)
            : base(mensagem)
        {

        }
    }
}
