using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao
{
    /// <summary>
    /// Persistence of the card contracts.
    /// </summary>
    public interface ITodosOsContratosDeCartaoDeCredito
    {
        ContratoDeCartaoDeCredito ObterPor(int codigo);
        List<ContratoDeCartaoDeCredito> ObterPorConsoliador(string consolidadorCodigo);
        /// <summary>
        /// Writes only the web service keys the acquirer renewed.
        /// </summary>
        void AtualizarChavesContrato(ContratoDeCartaoDeCredito contrato);
    }
}
