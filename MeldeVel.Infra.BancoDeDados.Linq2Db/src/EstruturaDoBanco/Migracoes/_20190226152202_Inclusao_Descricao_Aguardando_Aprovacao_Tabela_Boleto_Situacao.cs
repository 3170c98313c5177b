/*
 * Seeds the BoletoSituacao lookup table with code -1, Aguardando Aprovação, inserting one row per
 * dictionary entry; Down deletes those same rows.
 */
using FluentMigrator;
using System.Collections.Generic;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20190226152202, "Inclusão Descrição Aguardando Aprovação para Situação do boleto ")]
	public class _20190226152202_Inclusao_Descricao_Aguardando_Aprovacao_Tabela_Boleto_Situacao : Migration
	{
		private readonly string _nomeDaTabelaDeSituacaoDeBoleto = PrefixoDeTabela("BoletoSituacao");
		/// <summary>
		/// Keys become Codigo and values become Descricao; the -1 code matches the -1 valid value
		/// that migration 20190222121908 sets on the SAP field SituacaoDoBoleto, where it reads
		/// Aguard. Aprovação.
		/// </summary>
		private readonly Dictionary<int, string> _listaDeSituacaoBoleto = new Dictionary<int, string>
		{
			[-1] = "Aguardando Aprovação",
		};

		public override void Up()
		{
			// Each entry added to the dictionary adds one more inserted row here and one more
			// deletion in Down.
			foreach (var situacaoBoleto in _listaDeSituacaoBoleto)
			{
				Insert.IntoTable(_nomeDaTabelaDeSituacaoDeBoleto)
				.Row(new
				{
					Codigo = situacaoBoleto.Key,
					Descricao = situacaoBoleto.Value,
				});
			}
		}

		public override void Down()
		{
			foreach (var situacaoBoleto in _listaDeSituacaoBoleto)
			{
				// Deletes by Codigo and Descricao together, so a row whose description was later edited is
				// left in place.
				Delete.FromTable(_nomeDaTabelaDeSituacaoDeBoleto)
				.Row(new
				{
					Codigo = situacaoBoleto.Key,
					Descricao = situacaoBoleto.Value,
				});
			}
		}
	}
}
