/*
 * Persistence contract for credit-administration records: list-based insert, update and removal,
 * plus queries by invoice serials, nosso número, remittance id, filters, boleto ids with a
 * movement id, and document numbers.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.Filtros;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito
{
    public interface ITodosOsArquivosAdminCredito
    {
        void Incluir(List<ArquivosAdministracaoDeCredito> arquivosAdminCreditos);
        void Atualizar(List<ArquivosAdministracaoDeCredito> arquivosAdminCreditos);
        void Remover(List<ArquivosAdministracaoDeCredito> arquivosAdminCreditos);
        List<ArquivosAdministracaoDeCredito> ObterPor(List<string> seriaisNf);
        List<ArquivosAdministracaoDeCredito> ObterPorNossoNumero(List<string> nossoNumeros);
        List<ArquivosAdministracaoDeCredito> ObterTodosPor(int remessaId);
        /// <summary>
        /// Accepts any number of IFiltraAdministracaoDeCredito filters, such as the agreement,
        /// company, partner and status variants, each contributing an expression over the records.
        /// </summary>
        List<ArquivosAdministracaoDeCredito> ObterPor(IFiltraAdministracaoDeCredito[] filtros);
        List<ArquivosAdministracaoDeCredito> ObterPor(List<int> boletoIds, int movimentoId);
        List<ArquivosAdministracaoDeCredito> ObterPorNumeroDoDocumento(List<string> documentoId);
    }
}
