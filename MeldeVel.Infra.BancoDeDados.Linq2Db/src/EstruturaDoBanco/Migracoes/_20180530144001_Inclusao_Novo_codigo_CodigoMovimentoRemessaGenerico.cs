/*
 * Inserts the generic remittance movement code 3, "Inclusão de Pagamento Pendente", into the
 * prefixed CodigoMovimentoRemessaGenerico table. Down removes the row again by matching both its
 * code and its description.
 */
using System.Collections.Generic;
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	/// <summary>
	/// Criação de Novo Codigo de Movimento de Remessa Generico [CodigoDeMovimentoRemessaGenerico]
	/// </summary>
	[Migration(20180530144001, "Criação de Novo Codigo de Movimento de Remessa Generico [CodigoDeMovimentoRemessaGenerico]")]
	public class _20180530144001_Inclusao_Novo_codigo_CodigoMovimentoRemessaGenerico : Migration
	{
		#region Local Variables

		private readonly string _nomeDaTabelaDeCodigoDeMovimentoRemessaGenerico = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("CodigoMovimentoRemessaGenerico");

		/// <summary>
		/// The key becomes Codigo and the value becomes Descricao. Adding an entry here makes both
		/// Up and Down handle it, since both loop over this dictionary.
		/// </summary>
		private readonly Dictionary<int, string> _listaDeCodigoDeMovimentoDeRemessa = new Dictionary<int, string>
		{
			{3, "Inclusão de Pagamento Pendente"}
		};

		#endregion Local Variables

		#region Overridden Methods

		public override void Up()
		{
			// One row is inserted per dictionary entry, so this single entry yields exactly one
			// row with Codigo 3.
			foreach (var codigoDeMovimento in _listaDeCodigoDeMovimentoDeRemessa)
			{
				Insert.IntoTable(_nomeDaTabelaDeCodigoDeMovimentoRemessaGenerico)
					  .Row(new
					       {
						       Codigo = codigoDeMovimento.Key,
						       Descricao = codigoDeMovimento.Value
					       });
			}
		}

		public override void Down()
		{
			foreach (var codigoDeMovimento in _listaDeCodigoDeMovimentoDeRemessa)
			{
				// The delete matches both Codigo and Descricao. If the description is edited in
				// the database after the insert, this row is no longer removed.
				Delete.FromTable(_nomeDaTabelaDeCodigoDeMovimentoRemessaGenerico)
					  .Row(new
					       {
						       Codigo = codigoDeMovimento.Key,
						       Descricao = codigoDeMovimento.Value
					       });
			}
		}

		#endregion Overridden Methods
	}
}
