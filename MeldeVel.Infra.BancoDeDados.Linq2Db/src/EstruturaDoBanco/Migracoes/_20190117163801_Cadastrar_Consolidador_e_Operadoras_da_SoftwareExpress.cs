/*
 * Seeds one credit-card consolidator and its card operators. Up first inserts each entry of
 * _listaDeConsolidadoresAmex into the ConsolidadorDeCartao table. It then walks the nested
 * dictionary and inserts one OperadorasDeCartao row per operator, keyed by the consolidator code.
 * Down removes the same rows by matching every column value, so it finds only rows that still hold
 * exactly the seeded values. Both table names come from PrefixoDeTabela.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using System;
using System.Collections.Generic;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20190117163801, "Cadastro do Novo Consolidador [011 - SoftwareExpress] de Cartao de Credito")]
	public class _20190117163801_Cadastrar_Consolidador_e_Operadoras_da_SoftwareExpress : Migration
	{
		private readonly string _nomeDaTabelaOperadoraDeCartao = PrefixoDeTabela("OperadorasDeCartao");
		private readonly string _nomeDaTabelaConsolidadorDeCartao = PrefixoDeTabela("ConsolidadorDeCartao");
		/// <summary>
		/// These integer codes are written unchanged into each consolidator row, and Down reuses
		/// them to match that row.
		/// </summary>
		private readonly int _tipoDeComunicacaArquivoTexto = 0;
		private readonly int _tipoDeAutenticacaoNenhuma = 0;
		private readonly int _tipoDeConsolidadorAdquirente = 1;
		/// <summary>
		/// Convert.ToInt32(true) gives 1, which is stored in the TemLayoutProprio column.
		/// </summary>
		private readonly int _temLayoutProprio = Convert.ToInt32(true);

		private readonly Dictionary<string, string> _listaDeConsolidadoresAmex = new Dictionary<string, string>()
		{
			["011"] = "SoftwareExpress"
		};

		/// <summary>
		/// The outer key is the consolidator code, and the inner dictionary maps operator code to
		/// name; here consolidator 011 has one operator, also coded 011.
		/// </summary>
		private readonly Dictionary<string, Dictionary<string, string>> _listaDeConsolidadoresComOperadorasAmex = new Dictionary<string, Dictionary<string, string>>()
		{
			["011"] = new Dictionary<string, string>
			{
				// OPERADORAS DE CARTAO
				["011"] = "SoftwareExpress"
			}
		};

		public override void Up()
		{
			foreach (var consolidadorAmex in _listaDeConsolidadoresAmex)
			{
				Insert
				.IntoTable(_nomeDaTabelaConsolidadorDeCartao)
				.Row(new
				{
					Codigo = consolidadorAmex.Key,
					Nome = consolidadorAmex.Value,
					TipoDeConsolidador = _tipoDeConsolidadorAdquirente,
					TemLayoutProprio = _temLayoutProprio,
					TipoDeComunicacao = _tipoDeComunicacaArquivoTexto,
					TipoDeAutenticacao = _tipoDeAutenticacaoNenhuma
				});
			}

			// Runs after the consolidator inserts, so each operator row's CodigoDoConsolidador
			// refers to a code already inserted by the first loop.
			foreach (var consolidadorComOperadora in _listaDeConsolidadoresComOperadorasAmex)
			{
				foreach (var operadora in consolidadorComOperadora.Value)
				{
					Insert
						.IntoTable(_nomeDaTabelaOperadoraDeCartao)
						.Row(new
						{
							CodigoDoConsolidador = consolidadorComOperadora.Key,
							Codigo = operadora.Key,
							Nome = operadora.Value
						});
				}
			}
		}

		public override void Down()
		{
			foreach (var consolidadorAmex in _listaDeConsolidadoresAmex)
			{
				Delete.FromTable(_nomeDaTabelaConsolidadorDeCartao)
				.Row(new
				{
					Codigo = consolidadorAmex.Key,
					Nome = consolidadorAmex.Value,
					TipoDeConsolidador = _tipoDeConsolidadorAdquirente,
					TemLayoutProprio = _temLayoutProprio,
					TipoDeComunicacao = _tipoDeComunicacaArquivoTexto,
					TipoDeAutenticacao = _tipoDeAutenticacaoNenhuma
				});
			}

			foreach (var consolidadorComOperadora in _listaDeConsolidadoresComOperadorasAmex)
			{
				foreach (var operadora in consolidadorComOperadora.Value)
				{
					Delete
						.FromTable(_nomeDaTabelaOperadoraDeCartao)
						.Row(new
						{
							CodigoDoConsolidador = consolidadorComOperadora.Key,
							Codigo = operadora.Key,
							Nome = operadora.Value
						});
				}
			}
		}
	}
}
