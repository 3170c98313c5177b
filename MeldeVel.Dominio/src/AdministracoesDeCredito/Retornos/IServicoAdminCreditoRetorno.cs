/*
 * Declares, without implementation, the retorno operations. A retorno is added from a named file
 * with a layout and a movement type. Its occurrences can then be validated against an agreement,
 * processed, cancelled or marked as an error, and retornos can be read by filter, by id or by
 * movement type.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos
{
    /// <summary>
    /// Retornos from the credit bureau: importing the file, validating its occurrences against the
    /// boletos, and processing them into the bureau status of each title.
    /// </summary>
    public interface IServicoAdminCreditoRetorno
    {
        /// <summary>
        /// The file is given by name, and the progress callback is optional here as well as in
        /// validation and processing.
        /// </summary>
        void AdicionarRetorno(ConvenioAdminCredito convenio, string nomeDoArquivo, string layoutRetorno, int tipoMovimento, Action<int, int, string> barraDeProgresso = null);
        void Remover(AdminCreditoRetorno retorno);
        List<AdminCreditoRetorno> ObterPor(FiltroAdminCreditoRetorno filtro);
        List<AdminCreditoRetorno> ObterPorTipoMovimento(int tipoMovimentoid);
        AdminCreditoRetorno ObterPor(int retornoId);
        List<AdminCreditoRetornoOcorrencia> ObterOcorrencias(int retornoId);
        void Atualizar(AdminCreditoRetorno retornoCobranca);
        void AtualizarOcorrencias(List<AdminCreditoRetornoOcorrencia> ocorrencias);
        void CancelarValidacao(AdminCreditoRetorno retorno);
        void ProcessarRetorno(AdminCreditoRetorno retorno, Action<int, int, string> barraDeProgresso = null);
        void ValidarRetorno(ConvenioAdminCredito convenio, AdminCreditoRetorno retorno, Action<int, int, string> barraDeProgresso = null);
        void AtualizarStatusRetornoComoErro(AdminCreditoRetorno retorno);
        /// <summary>
        /// The link status is passed as a plain int, not as an enum.
        /// </summary>
        void AtualizarStatusDeVinculo(int retornoId, int statusDeVinculo);
    }
}
