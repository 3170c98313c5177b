/*
 * Persistence contract for CustodiaDeCheque. It offers batch insert and update, a separate update
 * of return-related fields for one cheque, and reads by filters, by a list of codes, by one code,
 * or by remittance id plus status.
 */
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques
{
    public interface ITodosAsCustodiaDeCheque
    {
        void Incluir(List<CustodiaDeCheque> custodiaDeCheques);
        void Atualizar(List<CustodiaDeCheque> custodiaDeCheques);
        void AtualizarCamposRetornoCustodiaCheque(CustodiaDeCheque custodiaDeCheques);
        /// <summary>
        /// Because of params, this can be called with zero or more filters.
        /// </summary>
        List<CustodiaDeCheque> ObterPor(params IFiltraCustodiaDeCheque[] filtros);
        List<CustodiaDeCheque> ObterPor(List<int> codigos);
        CustodiaDeCheque ObterPor(int codigo);
        List<CustodiaDeCheque> ObterTodosPor(int remessaId, CustodiaDeChequeStatusEnum statusEnum);
    }
}
