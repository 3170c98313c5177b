/*
 * Seeds one card consolidator, code "020", into the ConsolidadorDeCartao table and one operator
 * row under it into OperadorasDeCartao, and removes those rows on rollback. Up and Down walk the
 * same two dictionaries, so the rows deleted are built from exactly the values that were inserted.
 * Up writes the consolidator before its operators, and Down deletes in that same order.
 */
using System;
using System.Collections.Generic;
using FluentMigrator;
using FluentMigrator.Runner;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220117083222L, "Cadastro do Novo Consolidador [020 - Belluno] de Cartao de Credito")]
    public class _20220117083222_Cadastrar_Consolidador_e_Operadoras_da_Belluno : Migration
    {
        private readonly string _nomeDaTabelaOperadoraDeCartao =
            ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OperadorasDeCartao");

        private readonly string _nomeDaTabelaConsolidadorDeCartao =
            ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ConsolidadorDeCartao");

        /// <summary>
        /// These fixed column values go into every consolidator row, and Down repeats them so that
        /// its delete matches the inserted row.
        /// </summary>
        private readonly int _tipoDeComunicacaArquivoTexto = 0;

        private readonly int _tipoDeAutenticacaoNenhuma = 0;
        private readonly int _tipoDeConsolidadorAdquirente = 1;
        /// <summary>
        /// Convert.ToInt32(true) yields 1, so the flag is stored as an integer rather than a
        /// boolean.
        /// </summary>
        private readonly int _temLayoutProprio = Convert.ToInt32(true);

        /// <summary>
        /// The key is the consolidator's Codigo and the value its Nome; adding an entry here adds a
        /// row in both Up and Down.
        /// </summary>
        private readonly Dictionary<string, string> _listaDeConsolidadores = new Dictionary<string, string>
        {
            { "020", "Belluno" }
        };

        /// <summary>
        /// The outer key is the consolidator code that each operator row points to through
        /// CodigoDoConsolidador, and the inner dictionary maps operator Codigo to its Operadora
        /// name. Here the single consolidator "020" owns one operator that reuses code "020".
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> _listaDeConsolidadoresComOperadoras =
            new Dictionary<string, Dictionary<string, string>>()
            {
                {
                    "020", new Dictionary<string, string>
                    {
                        { "020", "Belluno" }
                    }
                }
            };

        public override void Up()
        {
            foreach (KeyValuePair<string, string> consolidador in _listaDeConsolidadores)
            {
                Insert.IntoTable(_nomeDaTabelaConsolidadorDeCartao)
                    .Row(new
                    {
                        Codigo = consolidador.Key,
                        Nome = consolidador.Value,
                        TipoDeConsolidador = _tipoDeConsolidadorAdquirente,
                        TemLayoutProprio = _temLayoutProprio,
                        TipoDeComunicacao = _tipoDeComunicacaArquivoTexto,
                        TipoDeAutenticacao = _tipoDeAutenticacaoNenhuma
                    });
            }

            foreach (KeyValuePair<string, Dictionary<string, string>> consolidador in _listaDeConsolidadoresComOperadoras)
            {
                // One row is written per operator, so a consolidator with an empty inner
                // dictionary gets no operator rows.
                foreach (KeyValuePair<string, string> operadora in consolidador.Value)
                {
                    Insert.IntoTable(_nomeDaTabelaOperadoraDeCartao).Row(new
                    {
                        CodigoDoConsolidador = consolidador.Key,
                        Codigo = operadora.Key,
                        Operadora = operadora.Value
                    });
                }
            }
        }

        public override void Down()
        {
            // Delete.FromTable(...).Row matches on every listed column, so a row whose fields were
            // edited after insertion would not be removed.
            foreach (KeyValuePair<string, string> consolidador in _listaDeConsolidadores)
            {
                Delete.FromTable(_nomeDaTabelaConsolidadorDeCartao).Row(new
                {
                    Codigo = consolidador.Key,
                    Nome = consolidador.Value,
                    TipoDeConsolidador = _tipoDeConsolidadorAdquirente,
                    TemLayoutProprio = _temLayoutProprio,
                    TipoDeComunicacao = _tipoDeComunicacaArquivoTexto,
                    TipoDeAutenticacao = _tipoDeAutenticacaoNenhuma
                });
            }

            foreach (KeyValuePair<string, Dictionary<string, string>> consolidador in _listaDeConsolidadoresComOperadoras)
            {
                foreach (KeyValuePair<string, string> operadora in consolidador.Value)
                {
                    Delete.FromTable(_nomeDaTabelaOperadoraDeCartao).Row(new
                    {
                        CodigoDoConsolidador = consolidador.Key,
                        Codigo = operadora.Key,
                        Operadora = operadora.Value
                    });
                }
            }
        }
    }
}
