/*
 * Synchronises stored protest instructions with a list the caller hands in, and separately does
 * the same for the partner rows of one contract and instruction. Both save methods follow the same
 * path: read the stored rows and work out which ones the list no longer has, then in one
 * transaction remove those, include rows whose Codigo is zero and update every row with a nonzero
 * Codigo. The read of stored rows happens before the transaction opens.
 */
using MeldeVel.Dominio.Integridade;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto
{
    /// <summary>
    /// Saves a whole list as the new state: rows without a code are included, the others updated,
    /// and stored rows missing from the list removed.
    /// </summary>
    public class ServicoDeInstrucaoDeProtesto : IServicoDeInstrucaoDeProtesto
    {
        private readonly ITodasAsInstrucaoDeProtesto _todasAsInstrucaoDeProtesto;
        private readonly ITodasAsInstrucaoDeProtestoDoParceiro _todasAsInstrucaoDeProtestoDoParceiro;
        private readonly IControleDeTransacao _controleDeTransacao;

        public ServicoDeInstrucaoDeProtesto(ITodasAsInstrucaoDeProtesto todasAsInstrucaoDeProtesto,
            ITodasAsInstrucaoDeProtestoDoParceiro todasAsInstrucaoDeProtestoDoParceiro,
            IControleDeTransacao controleDeTransacao)
        {
            _todasAsInstrucaoDeProtesto = todasAsInstrucaoDeProtesto;
            _todasAsInstrucaoDeProtestoDoParceiro = todasAsInstrucaoDeProtestoDoParceiro;
            _controleDeTransacao = controleDeTransacao;
        }

        public List<InstrucaoDeProtesto> ObterTodas() => _todasAsInstrucaoDeProtesto.ObterTodas();

        public void Salvar(List<InstrucaoDeProtesto> instrucoes)
        {
            var codigos = instrucoes.Select(i => i.Codigo).ToList();
            // Example: stored codes 1, 2 and 3 with a list holding code 2 and one new row of code
            // 0 give removals 1 and 3, one inclusion and one update of 2. An empty list removes
            // every stored row.
            var removidas = _todasAsInstrucaoDeProtesto.ObterTodas().Where(i => !codigos.Contains(i.Codigo)).ToList();

            using (var transacao = _controleDeTransacao.Crie())
            {
                // Each step is skipped when its list is empty. Complete is reached only after all
                // three calls return, so an exception in any of them leaves it uncalled.
                if (removidas.Any()) _todasAsInstrucaoDeProtesto.Remover(removidas);
                var novas = instrucoes.Where(i => i.Codigo == 0).ToList();
                if (novas.Any()) _todasAsInstrucaoDeProtesto.Incluir(novas);
                // Every row that has a code goes to Atualizar, whether or not it changed.
                var alteradas = instrucoes.Where(i => i.Codigo != 0).ToList();
                if (alteradas.Any()) _todasAsInstrucaoDeProtesto.Atualizar(alteradas);
                transacao.Complete();
            }
        }

        public List<InstrucaoDeProtestoDoParceiro> ObterInstrucaoDoParceiroPor(int contratoId, int instrucaoId) =>
            _todasAsInstrucaoDeProtestoDoParceiro.ObterTodasPor(contratoId, instrucaoId);

        public void SalvarInstrucaoDoParceiro(List<InstrucaoDeProtestoDoParceiro> instrucoesDoParceiro, int contratoId, int instrucaoId)
        {
            var codigos = instrucoesDoParceiro.Select(i => i.Codigo).ToList();
            // Removals look only at rows of this contract and instruction, so partner rows of
            // other instructions are never touched here.
            var removidas = _todasAsInstrucaoDeProtestoDoParceiro.ObterTodasPor(contratoId, instrucaoId).Where(i => !codigos.Contains(i.Codigo)).ToList();

            using (var transacao = _controleDeTransacao.Crie())
            {
                if (removidas.Any()) _todasAsInstrucaoDeProtestoDoParceiro.Remover(removidas);
                var novas = instrucoesDoParceiro.Where(i => i.Codigo == 0).ToList();
                if (novas.Any()) _todasAsInstrucaoDeProtestoDoParceiro.Incluir(novas);
                var alteradas = instrucoesDoParceiro.Where(i => i.Codigo != 0).ToList();
                if (alteradas.Any()) _todasAsInstrucaoDeProtestoDoParceiro.Atualizar(alteradas);
                transacao.Complete();
            }
        }
    }
}
