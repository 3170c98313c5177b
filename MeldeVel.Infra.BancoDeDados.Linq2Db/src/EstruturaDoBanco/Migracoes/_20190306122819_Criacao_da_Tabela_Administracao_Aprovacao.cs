/*
 * Creates the prefixed AdministracaoAprovacao table, with an identity integer Codigo as primary
 * key and nullable columns for signature counts, a validity date, and a branch code and name. Down
 * drops the whole table and its rows.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20190306122819, "Criação tabela [AdministracaoAprovacao]")]
	public class _20190306122819_Criacao_da_Tabela_Administracao_Aprovacao : Migration
	{
        private readonly string _nomeTabelaAdministracoes = PrefixoDeTabela("AdministracaoAprovacao");

        public override void Up()
		{
            // Only Codigo is required, and the database assigns it, so inserts leave it out.
            Create.Table(_nomeTabelaAdministracoes)
                .WithColumn("Codigo").AsInt32().PrimaryKey().Identity()
                .WithColumn("QuantidadeAssinaturaPrevisao").AsInt32().Nullable()
                .WithColumn("QuantidadeAssinaturaOrdem").AsInt32().Nullable()
                .WithColumn("DataVigencia").AsDateTime().Nullable()
                .WithColumn("CodigoFilial").AsInt32().Nullable()
                .WithColumn("NomeFilial").AsAnsiString().Nullable();
        }

		public override void Down()
		{
            Delete.Table(_nomeTabelaAdministracoes);
		}
	}
}
