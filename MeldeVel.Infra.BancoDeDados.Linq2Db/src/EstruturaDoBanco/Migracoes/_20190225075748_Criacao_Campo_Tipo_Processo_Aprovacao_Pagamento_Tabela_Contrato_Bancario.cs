/*
 * Adds the nullable int column TipoProcessoAprovacaoPagamento to the prefixed ContratoDePagamento
 * table; Down drops it along with any stored values.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20190225075748, "Criação de Campo [TipoProcessoAprovacaoPagamento] tabela de contrato bancario de pagamento")]
	public class _20190225075748_Criacao_Campo_Tipo_Processo_Aprovacao_Pagamento_Tabela_Contrato_Bancario : Migration
	{
		private readonly string _nomeDaTabela = PrefixoDeTabela("ContratoDePagamento");
		private readonly string _nomeDaColuna = "TipoProcessoAprovacaoPagamento";

		public override void Up()
		{
			// Being nullable lets the column be added to a table that already has rows, which then
			// read null.
			Create.Column(_nomeDaColuna).OnTable(_nomeDaTabela).AsInt32().Nullable();
		}

		public override void Down()
		{
			Delete.Column(_nomeDaColuna).FromTable(_nomeDaTabela);
		}
	}
}
