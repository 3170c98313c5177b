using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao
{
    /// <summary>
    /// Persistence of the card contracts.
    /// </summary>
    public interface ITodosOsContratosDeCartaoDeCredito
    {
        ContratoDeCartaoDeCredito ObterPor(int codigo);
        List<ContratoDeCartaoDeCredito> ObterPor(int[] codigos);
        List<ContratoDeCartaoDeCredito> ObterTodos();
        List<ContratoDeCartaoDeCredito> ObterPorConsoliador(string consolidadorCodigo);
        List<ContratoDeCartaoDeCredito> ObterPorOperadora(string consolidadorCodigo, string operadoraCodigo);
        /// <summary>
        /// Returns the code the database gave the contract.
        /// </summary>
        int Incluir(ContratoDeCartaoDeCredito contrato);
        void Atualizar(ContratoDeCartaoDeCredito contrato);
        void Remover(ContratoDeCartaoDeCredito contrato);
        /// <summary>
        /// Writes only the web service keys the acquirer renewed.
        /// </summary>
        void AtualizarChavesContrato(ContratoDeCartaoDeCredito contrato);
    }
}
