/*
 * Adds the LancamentoPrevisaoDataPagamento column to the prefixed Parametro table in Up, and Down
 * drops it again.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20190212155640, "Criação do Campo [LancamentoPrevisaoDataPagamento] na Tabela Paramentro")]
	public class _20190212155640_Criacao_Campo_Lancamento_Previsao_Data_Pagamento_Na_Tebela_Paramentro_Modulo_Pagamentos : Migration
	{
		/// <summary>
		/// Up and Down both use this one prefixed name, so they act on the same table.
		/// </summary>
		private readonly string _nomeDaTabela = PrefixoDeTabela("Parametro");

		public override void Down()
		{
			// Dropping the column discards every value stored in it since Up ran.
			Delete.Column("LancamentoPrevisaoDataPagamento").FromTable(_nomeDaTabela);
		}

		public override void Up()
		{
			// AsBool(ehHana: false) gives the provider's boolean type; the chained Nullable() makes
			// the column accept null.
			Create.Column("LancamentoPrevisaoDataPagamento").OnTable(_nomeDaTabela).AsBool(ehHana: false).Nullable();
		}
	}
}
