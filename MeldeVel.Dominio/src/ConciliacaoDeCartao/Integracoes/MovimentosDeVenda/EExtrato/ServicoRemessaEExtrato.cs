/*
 * Stores an E-Extrato remittance header and its lines in two repositories and makes them behave as
 * one record. Reads join the two by remittance id. Inserts, removals and file generation each run
 * inside a transaction from IControleDeTransacao, and Complete is reached only after every step
 * has run. The header must be written before its lines, because the lines need the header's
 * generated id.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Filtros;
using MeldeVel.Dominio.Integridade;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato
{
    /// <summary>
    /// A remittance and its lines are stored and removed together, in one transaction.
    /// </summary>
    public class ServicoRemessaEExtrato : IServicoRemessaEExtrato
    {
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly ITodasAsRemessaEExtrato _todasAsRemessaEExtrato;
        private readonly ITodasAsRemessaEExtratoLinha _todasAsRemessaEExtratoLinha;

        public ServicoRemessaEExtrato(IControleDeTransacao controleDeTransacao,
            ITodasAsRemessaEExtrato todasAsRemessaEExtrato,
            ITodasAsRemessaEExtratoLinha todasAsRemessaEExtratoLinha)
        {
            _controleDeTransacao = controleDeTransacao;
            _todasAsRemessaEExtrato = todasAsRemessaEExtrato;
            _todasAsRemessaEExtratoLinha = todasAsRemessaEExtratoLinha;
        }

        public RemessaEExtrato ObterPor(int id)
        {
            var remessa = _todasAsRemessaEExtrato.ObterPor(id);
            // Lines are looked up only when the header exists, so a missing id returns null.
            if (remessa != null)
                remessa.Linhas = _todasAsRemessaEExtratoLinha.ObterPor(id);
            return remessa;
        }

        /// <summary>
        /// Unlike ObterPor(int), this overload does not attach lines to the remittances it returns.
        /// </summary>
        public List<RemessaEExtrato> ObterPor(params IFiltroRemessaEExtrato[] filtros) =>
            _todasAsRemessaEExtrato.ObterPor(filtros);

        public int Incluir(RemessaEExtrato remessa)
        {
            using (var transacao = _controleDeTransacao.Crie())
            {
                // A new remittance always starts as Pendente, whatever status the caller set.
                remessa.StatusEnum = RemessaVendaCartaoStatusEnum.Pendente;
                remessa.Id = _todasAsRemessaEExtrato.Incluir(remessa);
                // Linhas must not be null. Each line gets the new Id as its foreign key before the
                // batch insert, and an empty list skips the insert.
                remessa.Linhas.ForEach(l => l.RemessaId = remessa.Id);
                if (remessa.Linhas.Count > 0)
                    _todasAsRemessaEExtratoLinha.Incluir(remessa.Linhas);
                transacao.Complete();
            }
            return remessa.Id;
        }

        public void Remover(RemessaEExtrato remessa)
        {
            using (var transacao = _controleDeTransacao.Crie())
            {
                // The lines are removed first, then the header they point to.
                _todasAsRemessaEExtratoLinha.Remover(remessa.Id);
                _todasAsRemessaEExtrato.Remover(remessa.Id);
                transacao.Complete();
            }
        }

        public string GerarArquivo(RemessaEExtrato remessa, string caminhoDoArquivo)
        {
            // Lines are fetched only when none are in memory, so a list the caller already filled
            // takes precedence.
            if (remessa.Linhas.Count == 0)
                remessa.Linhas = _todasAsRemessaEExtratoLinha.ObterPor(remessa.Id);

            using (var transacao = _controleDeTransacao.Crie())
            {
                var caminho = _todasAsRemessaEExtrato.GerarArquivo(remessa, caminhoDoArquivo);
                // Saves the remittance after the file is written, inside the same transaction.
                _todasAsRemessaEExtrato.Atualizar(remessa);
                transacao.Complete();
                return caminho;
            }
        }
    }
}
