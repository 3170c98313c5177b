/*
 * Reads, inserts and updates credit consultations in the add-on database through the base
 * repository. Searches take filter objects whose non-null expressions are AND-combined, in the
 * same way as the retorno repository does, before a single query runs. Inserts hand back the
 * identity converted to int.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores
{
    /// <summary>
    /// The credit consultations, on the add-on database.
    /// </summary>
    public class TodosOsAdministracaoCreditoScore : Repositorio<AdministracaoCreditoScore>, ITodosOsAdministracaoCreditoScore
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsAdministracaoCreditoScore(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon, MapeamentoCache mapeamentoCache)
            : base(controleDeTransacao, mapeamentoCache)
            => _bancoDeDadosAddon = bancoDeDadosAddon;

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        /// <summary>
        /// Joins the conditions of the filters with AND; with none, every consultation is returned.
        /// </summary>
        public List<AdministracaoCreditoScore> ObterPor(IFiltroAdministracaoCreditoScore[] filtros)
        {
            // Stays null until the first usable filter, which becomes the expression unchanged;
            // later filters are ANDed onto it.
            Expression<Func<AdministracaoCreditoScore, bool>> expressao = null;

            foreach (var filtro in filtros)
            {
                // Filters that return null, such as a convenio filter at 0, are skipped rather
                // than matching nothing.
                var expressaoFiltro = filtro.ObterExpressaoParaFiltro();

                if (expressaoFiltro != null)
                    expressao = expressao != null ? expressao.CombinarComAClausulaAnd(expressaoFiltro) : expressaoFiltro;
            }

            return ObterPor(_bancoDeDadosAddon.BancoDeDados, expressao);
        }

        /// <summary>
        /// Convert.ToInt32 turns the identity value into the returned id; a value beyond the int
        /// range throws an OverflowException.
        /// </summary>
        public int Incluir(AdministracaoCreditoScore score) =>
            Convert.ToInt32(IncluirComIdentity(_bancoDeDadosAddon.BancoDeDados, score));

        public void Atualizar(AdministracaoCreditoScore score) =>
            Atualizar(_bancoDeDadosAddon.BancoDeDados, score);
    }
}
