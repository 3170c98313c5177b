/*
 * Service contract for credit-administration records: lookups by invoice serials, nosso número,
 * remittance, filter, boleto ids with a movement, or document number, plus saving, updating,
 * removing, status changes and history.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.Filtros;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito
{
    public interface IServicoDeAdminCredito
    {       
        List<ArquivosAdministracaoDeCredito> ObterPor(List<string> seriaisNf);
        List<ArquivosAdministracaoDeCredito> ObterPorNossoNumero(List<string> nossoNumeros);
        List<ArquivosAdministracaoDeCredito> ObterPor(int remessaId);
        List<ArquivosAdministracaoDeCredito> ObterPor(FiltroAdministracaoDeCredito filtros);
        List<ArquivosAdministracaoDeCredito> ObterPor(List<int> boletoIds, int movimentoId);
        List<ArquivosAdministracaoDeCredito> ObterPorNumeroDoDocumento(List<string> documentoId);
        void Salvar(List<ArquivosAdministracaoDeCredito> arquivosAdminCreditos);
        void Atualizar(List<ArquivosAdministracaoDeCredito> arquivosAdminCreditos);
        /// <summary>
        /// Applies the given status to every listed record; gerarHistorico defaults to true and
        /// mensagemHistorico to an empty string.
        /// </summary>
        void AtualizarStatusAdminCredito(List<ArquivosAdministracaoDeCredito> administracaoDeCreditos, AdminCreditoStatusEnum adminCreditoStatusEnum, bool gerarHistorico = true, string mensagemHistorico = "");
        void RemoverAdminCredito(List<ArquivosAdministracaoDeCredito> administracaoDeCreditos);
        void GerarHistorico(List<ArquivosAdministracaoDeCredito> administracaoDeCreditos, string mensagem = "");
        /// <summary>
        /// This overload takes a status and a function that receives one record and returns that
        /// record's history message text.
        /// </summary>
        void GerarHistorico(List<ArquivosAdministracaoDeCredito> administracaoDeCreditos, AdminCreditoStatusEnum status, Func<ArquivosAdministracaoDeCredito, string> obterMensagem);
        List<ArquivosAdministracaoDeCreditoHistorico> ObterHistoricosPor(List<int> boletoIds);
    }
}
