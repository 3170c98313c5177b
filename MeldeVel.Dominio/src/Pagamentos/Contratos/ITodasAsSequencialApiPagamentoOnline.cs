/*
 * Defines the store for online payment API sequence records, found by one API key, by several keys
 * or by code; Incluir returns an int.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Contratos
{
    public interface ITodasAsSequencialApiPagamentoOnline
    {
        int Incluir(SequencialApiPagamentoOnline sequencialApiPagamento);
        void Atualizar(SequencialApiPagamentoOnline sequencialApiPagamento);
        List<SequencialApiPagamentoOnline> ObterPor(List<string> chaveApis);
        SequencialApiPagamentoOnline ObterPor(string chaveApi);
        SequencialApiPagamentoOnline ObterPor(int codigo);
    }
}
