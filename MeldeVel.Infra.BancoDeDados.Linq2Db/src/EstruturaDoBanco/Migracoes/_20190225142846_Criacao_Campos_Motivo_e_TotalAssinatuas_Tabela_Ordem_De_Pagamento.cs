/*
 * Adds the nullable columns Motivo, a non-Unicode string, and TotalAssinaturas, a 16-bit integer,
 * to the prefixed OrdemDePagamento table; Down drops both along with their data.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20190225142846, "Criação dos Campos [Motivo] e [TotalAssinaturas] na tabela de OrdemDePagamento")]
	public class _20190225142846_Criacao_Campos_Motivo_e_TotalAssinatuas_Tabela_Ordem_De_Pagamento : Migration
	{
		private readonly string _nomeDaTabela = PrefixoDeTabela("OrdemDePagamento");
		private readonly string _nomeDaColunaMotivo = "Motivo";
		private readonly string _nomeDaColunaTotalAssinaturas = "TotalAssinaturas";

		public override void Up()
		{
			Create.Column(_nomeDaColunaMotivo).OnTable(_nomeDaTabela).AsAnsiString().Nullable();
			// Int16 caps the signature count at 32767, and both columns are nullable so existing
			// order rows need no value.
			Create.Column(_nomeDaColunaTotalAssinaturas).OnTable(_nomeDaTabela).AsInt16().Nullable();
		}

		public override void Down()
		{
			Delete.Column(_nomeDaColunaMotivo).FromTable(_nomeDaTabela);
			Delete.Column(_nomeDaColunaTotalAssinaturas).FromTable(_nomeDaTabela);
		}
	}
}
