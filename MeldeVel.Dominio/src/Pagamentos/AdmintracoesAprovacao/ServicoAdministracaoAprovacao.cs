/*
 * Loads and saves payment approval models together with their approver lines and each line's
 * branches, through three repositories. Reads go through ComLinhas, which fills Linhas and each
 * line's Filiais after the header is fetched. Writes run in one transaction and remove children
 * before parents. A save re-inserts lines before branches, because branches need the codes the
 * database gives the new lines. VerificarSeUsuarioAprovador builds on the current-date model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;

namespace MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao
{
    /// <summary>
    /// Keeps the payment approval models and their approver lines, header and lines in one
    /// transaction.
    /// </summary>
    public class ServicoAdministracaoAprovacao : IServicoAdministracaoAprovacao
    {
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly ITodasAsAdministracaoAprovacao _todasAsAdministracaoAprovacao;
        private readonly ITodasAsAdministracaoAprovacaoLinha _todasAsAdministracaoAprovacaoLinha;
        private readonly ITodasAsAdministracaoAprovacaoLinhaFilial _todasAsAdministracaoAprovacaoLinhaFilial;
        private readonly IUsuarioConectado _usuarioConectado;

        public ServicoAdministracaoAprovacao(IControleDeTransacao controleDeTransacao,
            ITodasAsAdministracaoAprovacao todasAsAdministracaoAprovacao,
            ITodasAsAdministracaoAprovacaoLinha todasAsAdministracaoAprovacaoLinha,
            ITodasAsAdministracaoAprovacaoLinhaFilial todasAsAdministracaoAprovacaoLinhaFilial,
            IUsuarioConectado usuarioConectado)
        {
            _controleDeTransacao = controleDeTransacao;
            _todasAsAdministracaoAprovacao = todasAsAdministracaoAprovacao;
            _todasAsAdministracaoAprovacaoLinha = todasAsAdministracaoAprovacaoLinha;
            _todasAsAdministracaoAprovacaoLinhaFilial = todasAsAdministracaoAprovacaoLinhaFilial;
            _usuarioConectado = usuarioConectado;
        }

        /// <summary>
        /// A null from the repository passes through ComLinhas unchanged.
        /// </summary>
        public AdministracaoAprovacao ObterAdmAprovacaoDataAtual() => ComLinhas(_todasAsAdministracaoAprovacao.ObterPorDataAtual());

        /// <summary>
        /// False when no model is current; the user match is exact and case-sensitive, so a line
        /// for ABC does not match abc.
        /// </summary>
        public bool VerificarSeUsuarioAprovador() =>
            ObterAdmAprovacaoDataAtual()?.Linhas.Any(l => l.Usuario == _usuarioConectado.UserName) ?? false;

        public List<AdministracaoAprovacao> ObterTodos(bool preencherLinhas)
        {
            var administracoes = _todasAsAdministracaoAprovacao.ObterTodos();
            // ComLinhas fills each model in place with two repository calls per model, so its
            // return value is not needed here.
            if (preencherLinhas) administracoes.ForEach(a => ComLinhas(a));
            return administracoes;
        }

        public AdministracaoAprovacao ObterPor(int codigo) => ComLinhas(_todasAsAdministracaoAprovacao.ObterPor(codigo));

        /// <summary>
        /// A zero Codigo adds the model; any other updates it and replaces its lines and their
        /// branches. A line's branches follow it by the line's user, one line per user.
        /// </summary>
        public void Salvar(AdministracaoAprovacao administracaoAprovacao)
        {
            using (var transacao = _controleDeTransacao.Crie())
            {
                // Incluir returns the generated code, which is stored back so that the lines below
                // can point at the model.
                if (administracaoAprovacao.Codigo == 0)
                    administracaoAprovacao.Codigo = _todasAsAdministracaoAprovacao.Incluir(administracaoAprovacao);
                else
                {
                    _todasAsAdministracaoAprovacao.Atualizar(administracaoAprovacao);
                    // Existing lines and branches are deleted and re-inserted, so line codes
                    // change on every save.
                    RemoverLinhas(administracaoAprovacao.Codigo);
                }

                administracaoAprovacao.Linhas.ForEach(l => l.AdministracaoAprovacaoCodigo = administracaoAprovacao.Codigo);
                if (administracaoAprovacao.Linhas.Any())
                {
                    _todasAsAdministracaoAprovacaoLinha.Incluir(administracaoAprovacao.Linhas);
                    // Reloaded because the line Incluir returns nothing; the codes generated by
                    // the insert are known only from this read.
                    var linhasGravadas = _todasAsAdministracaoAprovacaoLinha.ObterPor(administracaoAprovacao.Codigo);
                    var filiais = administracaoAprovacao.Linhas
                        .Where(l => l.Filiais != null)
                        .SelectMany(l => l.Filiais.Select(f =>
                        {
                            // Runs when ToList executes; if two lines share a user, both point
                            // their branches at the first stored match.
                            f.AprovacaoLinhaCodigo = linhasGravadas.First(g => g.Usuario == l.Usuario).Codigo;
                            return f;
                        })).ToList();
                    if (filiais.Any()) _todasAsAdministracaoAprovacaoLinhaFilial.Incluir(filiais);
                }
                // Reached only when every step above succeeded; a throw leaves the block without
                // completing the transaction.
                transacao.Complete();
            }
        }

        public void RemoverPor(int codigo)
        {
            using (var transacao = _controleDeTransacao.Crie())
            {
                // Lines and branches go before the header they refer to.
                RemoverLinhas(codigo);
                _todasAsAdministracaoAprovacao.RemoverPor(codigo);
                transacao.Complete();
            }
        }

        private void RemoverLinhas(int codigo)
        {
            var linhas = _todasAsAdministracaoAprovacaoLinha.ObterPor(codigo);
            // Branches are removed by their line codes before the lines; the check skips the call
            // when the model has no lines.
            if (linhas.Any()) _todasAsAdministracaoAprovacaoLinhaFilial.Remover(linhas.Select(l => l.Codigo).ToList());
            _todasAsAdministracaoAprovacaoLinha.RemoverPor(codigo);
        }

        private AdministracaoAprovacao ComLinhas(AdministracaoAprovacao administracaoAprovacao)
        {
            if (administracaoAprovacao == null) return null;
            administracaoAprovacao.Linhas = _todasAsAdministracaoAprovacaoLinha.ObterPor(administracaoAprovacao.Codigo);
            var filiais = _todasAsAdministracaoAprovacaoLinhaFilial.ObterTodasPor(administracaoAprovacao.Linhas.Select(l => l.Codigo).ToList());
            administracaoAprovacao.Linhas.ForEach(l => l.Filiais = filiais.Where(f => f.AprovacaoLinhaCodigo == l.Codigo).ToList());
            return administracaoAprovacao;
        }
    }
}
