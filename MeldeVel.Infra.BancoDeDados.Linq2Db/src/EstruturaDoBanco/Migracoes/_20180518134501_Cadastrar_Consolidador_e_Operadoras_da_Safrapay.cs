/*
 * Seeds one card consolidator and the operators listed under it, and on Down deletes exactly those
 * rows again. Up first inserts the consolidator rows from the flat dictionary with fixed type,
 * layout, communication and authentication values. It then inserts one operator row per entry of
 * the nested dictionary, each tagged with the outer consolidator code. Down reuses every one of
 * those values as its match criteria.
 */
using System;
using System.Collections.Generic;
using FluentMigrator;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	/// <summary>
	/// Cadastro do Novo Consolidador [009 - Safrapay] de Cartao de Credito
	/// </summary>
	[Migration(20180518134501, "Cadastro do Novo Consolidador [009 - Safrapay] de Cartao de Credito")]
	public class _20180518134501_Cadastrar_Consolidador_e_Operadoras_da_Safrapay : Migration
	{
		#region Local Variables

		private readonly string _nomeDaTabelaOperadoraDeCartao = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OperadorasDeCartao");
		private readonly string _nomeDaTabelaConsolidadorDeCartao = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ConsolidadorDeCartao");

		private readonly int _tipoDeComunicacaArquivoTexto = (int) TipoDeComunicacaoGenerico.ArquivoTexto;
		private readonly int _tipoDeAutenticacaoNenhuma = (int) TipoDeAutenticacaoGenerico.Nenhuma;
		private readonly int _tipoDeConsolidadorAdquirente = (int) TipoDeConsolidadorEnum.Adquirente;
		/// <summary>
		/// Convert.ToInt32(true) yields 1, which goes into the int column TemLayoutProprio instead
		/// of a boolean.
		/// </summary>
		private readonly int _temLayoutProprio = Convert.ToInt32(true);

		// Consolidador - Configuração
		private readonly Dictionary<string, string> _listaDeConsolidadoresAmex = new Dictionary<string, string>
		{
			{"009", "Safrapay"},
		};

		/// <summary>
		/// The outer key is the consolidator code, written into each operator row's
		/// consolidadorDeCartao; the inner dictionary maps each operator code to its name, here the
		/// single pair "009".
		/// </summary>
		private readonly Dictionary<string, Dictionary<string, string>> _listaDeConsolidadoresComOperadorasAmex = new Dictionary<string, Dictionary<string, string>>
		{
			{"009", new Dictionary<string, string>
						{
							{"009", "Safrapay"},
						}}
		};

		#endregion Local Variables

		#region Overridden Methods

		/// <summary>
		/// Inserts the consolidator first, because each operator row refers to its code.
		/// </summary>
		public override void Up()
		{
			// Nothing checks for an existing row, so a second consolidator with code "009" makes
			// this insert fail on the Codigo primary key.
			foreach (var consolidador in _listaDeConsolidadoresAmex)
			{
				Insert.IntoTable(_nomeDaTabelaConsolidadorDeCartao)
					  .Row(new
					  {
						  Codigo = consolidador.Key,
						  Nome = consolidador.Value,
						  TipoDeConsolidador = _tipoDeConsolidadorAdquirente,
						  TemLayoutProprio = _temLayoutProprio,
						  TipoDeComunicacao = _tipoDeComunicacaArquivoTexto,
						  TipoDeAutenticacao = _tipoDeAutenticacaoNenhuma,
					  });
			}

			// One operator row per inner entry; the Safrapay operator reuses code "009".
			foreach (var item in _listaDeConsolidadoresComOperadorasAmex)
			{
				// Every inner pair yields exactly one operator row, and the same pair drives the
				// matching delete in Down.
				foreach (var operadora in item.Value)
				{
					Insert.IntoTable(_nomeDaTabelaOperadoraDeCartao)
						  .Row(new
						  {
							  consolidadorDeCartao = item.Key,
							  Codigo = operadora.Key,
							  Nome = operadora.Value,
						  });
				}
			}
		}

		/// <summary>
		/// Deletes only rows matching every listed column value.
		/// </summary>
		public override void Down()
		{
			foreach (var consolidador in _listaDeConsolidadoresAmex)
			{
				// Since Nome and the four setting columns are part of the match, a seeded row
				// changed later, say to another TipoDeAutenticacao, is not deleted.
				Delete.FromTable(_nomeDaTabelaConsolidadorDeCartao)
					  .Row(new
					  {
						  Codigo = consolidador.Key,
						  Nome = consolidador.Value,
						  TipoDeConsolidador = _tipoDeConsolidadorAdquirente,
						  TemLayoutProprio = _temLayoutProprio,
						  TipoDeComunicacao = _tipoDeComunicacaArquivoTexto,
						  TipoDeAutenticacao = _tipoDeAutenticacaoNenhuma,
					  });
			}

			foreach (var item in _listaDeConsolidadoresComOperadorasAmex)
			{
				foreach (var operadora in item.Value)
				{
					Delete.FromTable(_nomeDaTabelaOperadoraDeCartao)
						  .Row(new
						  {
							  consolidadorDeCartao = item.Key,
							  Codigo = operadora.Key,
							  Nome = operadora.Value,
						  });
				}
			}
		}

		#endregion Overridden Methods
	}
}
