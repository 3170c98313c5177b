/*
 * Adds the card consolidator with code 007 and its single operator to the database as a
 * FluentMigrator migration. Up first inserts each consolidator row with fixed type, own-layout,
 * communication and authentication values, then inserts the nested operator rows that point back
 * to their consolidator by code. Down deletes rows matching those same column values. Both
 * dictionaries share the key "007", which ties each operator row to the consolidator inserted just
 * before it.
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
	/// Cadastro do Novo Consolidador [007 - GetNet] de Cartao de Credito
	/// </summary>
	[Migration(20180403094101, "Cadastro do Novo Consolidador [007 - GetNet] de Cartao de Credito")]
	public class _20180403094101_Cadastrar_Consolidador_e_Operadoras_da_GetNet : Migration
	{
		#region Local Variables

		/// <summary>
		/// Table names go through PrefixoDeTabela so that inserts and deletes target the same
		/// prefixed names the schema uses.
		/// </summary>
		private readonly string _nomeDaTabelaOperadoraDeCartao = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OperadorasDeCartao");
		private readonly string _nomeDaTabelaConsolidadorDeCartao = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ConsolidadorDeCartao");

		/// <summary>
		/// Enum members are cast to int because the rows are written as plain integers.
		/// </summary>
		private readonly int _tipoDeComunicacaArquivoTexto = (int) TipoDeComunicacaoGenerico.ArquivoTexto;
		private readonly int _tipoDeAutenticacaoNenhuma = (int) TipoDeAutenticacaoGenerico.Nenhuma;
		private readonly int _tipoDeConsolidadorAdquirente = (int) TipoDeConsolidadorEnum.Adquirente;
		/// <summary>
		/// Convert.ToInt32(true) yields 1, so the consolidator is stored with the own-layout flag
		/// set.
		/// </summary>
		private readonly int _temLayoutProprio = Convert.ToInt32(true);

		// Consolidador - Configuração
		private readonly Dictionary<string, string> _listaDeConsolidadoresAmex = new Dictionary<string, string>
		{
			{"007", "GetNet"},
		};

		/// <summary>
		/// The outer key is the consolidator code and the inner dictionary maps operator code to
		/// name. Each outer key should also appear in the consolidator dictionary so every operator
		/// row references a consolidator that Up has inserted.
		/// </summary>
		private readonly Dictionary<string, Dictionary<string, string>> _listaDeConsolidadoresComOperadorasAmex = new Dictionary<string, Dictionary<string, string>>
		{
			{"007", new Dictionary<string, string>
						{
							{"007", "GetNet"},
						}}
		};

		#endregion Local Variables

		#region Overridden Methods

		public override void Up()
		{
			// Consolidators are inserted before operators, so the operator rows can refer to an
			// existing consolidator code.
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

			foreach (var item in _listaDeConsolidadoresComOperadorasAmex)
			{
				// Each operator row takes item.Key as its consolidatorDeCartao value. For the
				// single entry this gives consolidator "007", operator code "007" and name
				// "GetNet".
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

		public override void Down()
		{
			// The delete matches on every column listed, so these values must stay identical to
			// the ones Up inserted or no row is removed.
			foreach (var consolidador in _listaDeConsolidadoresAmex)
			{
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
					// As with the consolidator delete, the operator row is matched by its
					// consolidator, code and name together.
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
