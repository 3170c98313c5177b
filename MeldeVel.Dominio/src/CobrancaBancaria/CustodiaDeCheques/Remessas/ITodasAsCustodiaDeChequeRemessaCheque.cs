/*
 * Persistence for cheques inside a remittance: reads by remittance or by codes, batch insert,
 * update and remove, plus removal by remittance id or by a list of ids.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas
{
    public interface ITodasAsCustodiaDeChequeRemessaCheque
    {
        List<CustodiaDeChequeRemessaCheque> ObterPor(int remessaId);
        List<CustodiaDeChequeRemessaCheque> ObterPor(List<int> codigos);
        void Incluir(List<CustodiaDeChequeRemessaCheque> remessaCheques);
        void Atualizar(List<CustodiaDeChequeRemessaCheque> remessaCheques);
        void Remover(List<CustodiaDeChequeRemessaCheque> remessaCheques);
        void Remover(int remessaId);
        void Remover(List<int> ids);

        /// <summary>
        /// Looks up by cheque ids together with a remittance status passed as a plain int, not as
        /// the enum.
        /// </summary>
        List<CustodiaDeChequeRemessaCheque> ObterPorRemessaAberta(List<int> chequeIds, int statusRemessa);

    }
}
