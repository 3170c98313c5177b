using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    /// <summary>
    /// Repository for the boleto situations; it exposes list-based inclusion, update and removal
    /// and a read of all situations.
    /// </summary>
    public interface ITodasAsBoletoDeCobrancaSituacao
    {
        /// <summary>
        /// Situation exposed separately from ObterTodos, so callers can reach it without scanning
        /// the list.
        /// </summary>
        BoletoDeCobrancaSituacao SituacaoPadraoNaoAlterar { get; }

        /// <summary>
        /// Obtém a lista de situações do boleto de cobrança
        /// </summary>
        /// <returns></returns>
        List<BoletoDeCobrancaSituacao> ObterTodos();

        /// <summary>
        /// Inclui a lista de situações de boleto de cobrança
        /// </summary>
        /// <param name="situacoes"></param>
        void Incluir(List<BoletoDeCobrancaSituacao> situacoes);

        /// <summary>
        /// Atualiza a lista de situações de boleto de cobrança
        /// </summary>
        /// <param name="situacoes"></param>
        void Atualizar(List<BoletoDeCobrancaSituacao> situacoes);

        /// <summary>
        /// Remove a lista de situações de boleto de cobrança
        /// </summary>
        /// <param name="situacoes"></param>
        void Remover(List<BoletoDeCobrancaSituacao> situacoes);
    }
}
