/*
 * Manages saved dynamic filters per screen and user, and each user's default filter per screen.
 * Every write passes through the FluentValidation validator. Changes to existing filters also pass
 * an authorship check against the stored records. Gerenciar resolves removals and renames against
 * the filters visible to the user, validates the renamed ones, and then removes and updates them
 * inside one transaction.
 */
using MeldeVel.Dominio.Integridade;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.FiltrosDinamicos
{
    public class ServicoDeFiltroDinamico : IServicoDeFiltroDinamico
    {
        /// <summary>
        /// Code 0 stands for the system's own default. Choosing it deletes the user's stored
        /// default instead of pointing one at a filter.
        /// </summary>
        private const int CodigoDoFiltroPadraoDoSistema = 0;

        private readonly ITodosOsFiltrosDinamicos _todosOsFiltrosDinamicos;
        private readonly ITodosOsFiltrosDinamicosPadrao _todosOsFiltrosDinamicosPadrao;
        private readonly IValidator<FiltroDinamico> _validadorDeFiltroDinamico;
        private readonly IControleDeTransacao _controleDeTransacao;

        public ServicoDeFiltroDinamico(ITodosOsFiltrosDinamicos todosOsFiltrosDinamicos,
            ITodosOsFiltrosDinamicosPadrao todosOsFiltrosDinamicosPadrao,
            IValidator<FiltroDinamico> validadorDeFiltroDinamico,
            IControleDeTransacao controleDeTransacao)
        {
            _todosOsFiltrosDinamicos = todosOsFiltrosDinamicos;
            _todosOsFiltrosDinamicosPadrao = todosOsFiltrosDinamicosPadrao;
            _validadorDeFiltroDinamico = validadorDeFiltroDinamico;
            _controleDeTransacao = controleDeTransacao;
        }

        public List<FiltroDinamico> ObterVisiveisPara(string tela, string usuario)
        {
            return _todosOsFiltrosDinamicos.ObterVisiveisPara(tela, usuario);
        }

        public int? ObterCodigoDoPadrao(string tela, string usuario)
        {
            return _todosOsFiltrosDinamicosPadrao.ObterPor(tela, usuario)?.CodigoDoFiltro;
        }

        public FiltroDinamico ObterPorCodigo(int codigo)
        {
            return _todosOsFiltrosDinamicos.ObterPorCodigo(codigo);
        }

        public void Incluir(FiltroDinamico filtro, string usuario)
        {
            // The author is set before validation, so any Autor the caller sent is replaced by the
            // acting user.
            filtro.Autor = usuario;
            _validadorDeFiltroDinamico.ValidateAndThrow(filtro);
            _todosOsFiltrosDinamicos.Incluir(filtro);
        }

        public void Atualizar(FiltroDinamico filtro, string usuario)
        {
            // Authorship is checked on the stored copy, not on the incoming filter, so changing
            // Autor in the payload does not change who may update it.
            var filtroGravado = _todosOsFiltrosDinamicos.ObterPorCodigo(filtro.Codigo);
            if (filtroGravado == null)
                throw new Exception("Filtro não encontrado.");
            GarantirQuePertencemAoUsuario(new List<FiltroDinamico> { filtroGravado }, usuario);

            _validadorDeFiltroDinamico.ValidateAndThrow(filtro);
            _todosOsFiltrosDinamicos.Atualizar(filtro);
        }

        public void Gerenciar(GerenciamentoDeFiltrosDinamicos gerenciamento, string usuario)
        {
            var filtrosDaTela = _todosOsFiltrosDinamicos.ObterVisiveisPara(gerenciamento.Tela, usuario);
            var filtrosAfetados = ObterFiltrosAfetados(filtrosDaTela, gerenciamento);

            GarantirQuePertencemAoUsuario(filtrosAfetados, usuario);

            // Renames are applied and validated before the transaction opens, so an invalid name
            // throws before anything is removed.
            var filtrosParaAtualizar = RenomearFiltros(filtrosAfetados, gerenciamento);
            filtrosParaAtualizar.ForEach(filtro => _validadorDeFiltroDinamico.ValidateAndThrow(filtro));

            // Defaults pointing at removed filters go first, then the filters themselves, then the
            // renames. Complete is reached only if all of these run without throwing.
            using (var controle = _controleDeTransacao.Crie())
            {
                RemoverFiltros(gerenciamento.CodigosRemovidos);
                AtualizarFiltros(filtrosParaAtualizar);

                controle.Complete();
            }
        }

        public void DefinirPadrao(string tela, string usuario, int codigoDoFiltro)
        {
            // The current default is read first. Code 0 can then delete it, and any other code can
            // update it in place or insert a new one.
            var padrao = _todosOsFiltrosDinamicosPadrao.ObterPor(tela, usuario);
            if (codigoDoFiltro == CodigoDoFiltroPadraoDoSistema)
            {
                RemoverPadrao(padrao);
                return;
            }

            // Only a filter visible to this user on this screen may become the default; any other
            // code throws "Filtro não encontrado."
            GarantirQueEstaVisivel(tela, usuario, codigoDoFiltro);

            if (padrao == null)
            {
                _todosOsFiltrosDinamicosPadrao.Incluir(new FiltroDinamicoPadrao
                {
                    Tela = tela,
                    Usuario = usuario,
                    CodigoDoFiltro = codigoDoFiltro
                });
            }
            else
            {
                padrao.CodigoDoFiltro = codigoDoFiltro;
                _todosOsFiltrosDinamicosPadrao.Atualizar(padrao);
            }
        }

        private static List<FiltroDinamico> ObterFiltrosAfetados(List<FiltroDinamico> filtrosDaTela, GerenciamentoDeFiltrosDinamicos gerenciamento)
        {
            // Union drops repeated codes, so a filter that is both removed and renamed counts
            // once. Example: removed [3] and renamed {3, 5} give [3, 5]. If only 3 is visible, the
            // counts 1 and 2 differ and it throws.
            var codigosAfetados = gerenciamento.CodigosRemovidos.Union(gerenciamento.NomesAlterados.Keys).ToList();
            var filtrosAfetados = filtrosDaTela.Where(f => codigosAfetados.Contains(f.Codigo)).ToList();

            if (filtrosAfetados.Count != codigosAfetados.Count)
                throw new Exception("Filtro não encontrado.");

            return filtrosAfetados;
        }

        private static List<FiltroDinamico> RenomearFiltros(List<FiltroDinamico> filtrosAfetados, GerenciamentoDeFiltrosDinamicos gerenciamento)
        {
            // Filters that are also being removed are not renamed. The new names are set on the
            // fetched objects, which are then validated and saved.
            var filtrosParaAtualizar = filtrosAfetados.Where(f => gerenciamento.NomesAlterados.ContainsKey(f.Codigo) && !gerenciamento.CodigosRemovidos.Contains(f.Codigo)).ToList();
            filtrosParaAtualizar.ForEach(f => f.Nome = gerenciamento.NomesAlterados[f.Codigo]);
            return filtrosParaAtualizar;
        }

        private void RemoverFiltros(List<int> codigos)
        {
            // An empty list skips both calls. Defaults that reference the codes are removed before
            // the filters themselves.
            if (!codigos.Any()) return;
            _todosOsFiltrosDinamicosPadrao.RemoverPorFiltros(codigos);
            _todosOsFiltrosDinamicos.Remover(codigos);
        }

        private void AtualizarFiltros(List<FiltroDinamico> filtros)
        {
            if (!filtros.Any()) return;
            _todosOsFiltrosDinamicos.Atualizar(filtros.ToArray());
        }

        private void RemoverPadrao(FiltroDinamicoPadrao padrao)
        {
            if (padrao == null) return;
            _todosOsFiltrosDinamicosPadrao.Remover(padrao);
        }

        private void GarantirQueEstaVisivel(string tela, string usuario, int codigoDoFiltro)
        {
            var estaVisivel = _todosOsFiltrosDinamicos.ObterVisiveisPara(tela, usuario).Any(f => f.Codigo == codigoDoFiltro);
            if (estaVisivel) return;
            throw new Exception("Filtro não encontrado.");
        }

        private static void GarantirQuePertencemAoUsuario(List<FiltroDinamico> filtros, string usuario)
        {
            // An empty list passes, since All returns true when there is nothing to check.
            if (filtros.All(f => f.PertenceA(usuario))) return;
            throw new Exception("Somente o autor pode alterar ou remover o filtro.");
        }
    }
}
