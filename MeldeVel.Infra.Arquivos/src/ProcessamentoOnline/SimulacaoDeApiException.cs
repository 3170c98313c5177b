/*
 * Base exception for simulation errors, holding only a message; EnvioSimuladoException derives
 * from it.
 */
using System;

namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    public class SimulacaoDeApiException : Exception
    {
        public SimulacaoDeApiException(string mensagem) : base(mensagem)
        {
        }
    }
}
