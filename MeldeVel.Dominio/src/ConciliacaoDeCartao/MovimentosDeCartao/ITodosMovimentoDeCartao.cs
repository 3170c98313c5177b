/*
 * Declares the persistence contract for card movements. It reads one movement by id, or many by an
 * id list, by filter objects or all at once, and it includes, updates and removes movements in
 * batch lists. The methods that take id lists each set specific fields, such as the credit date,
 * the fee entry id, or the entry id together with the status id, on many movements in one call.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public interface ITodosMovimentoDeCartao
    {
        MovimentoDeCartao ObterPor(int codigo);

        List<MovimentoDeCartao> ObterPor(params IFiltraMovimentoDeCartao[] filtros);

        List<MovimentoDeCartao> ObterPor(List<int> codigos);

        List<MovimentoDeCartao> ObterTodos();

        void Incluir(List<MovimentoDeCartao> movimentosDeCartao);

        void Atualizar(List<MovimentoDeCartao> movimentosDeCartao);

        void Remover(List<MovimentoDeCartao> movimentosDeCartao);

        void AtualizarDataDeCredito(List<int> movimentosAtualizar, DateTime dataDeCredito);

        void AtualizarLcmTaxa(List<int> movimentosIds, int lancamentoContabilIdTaxa);

        void AtualizarStatuELcmId(List<int> movimentosIds, int lancamentoContabilId, int statusId);
    }
}
