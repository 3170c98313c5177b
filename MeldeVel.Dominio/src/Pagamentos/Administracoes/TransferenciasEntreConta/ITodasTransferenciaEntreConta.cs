/*
 * Repository of transfers between accounts. ObterPor with filters takes any number of criteria
 * built by the service. Incluir returns the new id, which Salvar stores on the entity. Atualizar
 * takes a list, so the service writes a whole batch in one call.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta
{
    public interface ITodasTransferenciaEntreConta
    {
        List<TransferenciaEntreConta> ObterTodas();
        TransferenciaEntreConta ObterPor(long id);
        List<TransferenciaEntreConta> ObterPor(params IFiltraTransferenciaEntreConta[] filtros);
        int Incluir(TransferenciaEntreConta transferenciaEntreConta);
        void Atualizar(List<TransferenciaEntreConta> transferenciasEntreConta);
        void AtualizarSituacao(List<int> ids, BoletoSituacao situacao);
        void Remover(List<int> ids);
        void AtualizarSituacaoDeProcessamento(int id, int idDaSituacao);
    }
}
