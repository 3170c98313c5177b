/*
 * Creates the prefixed AdministracaoAprovacaoLinha table with an identity Codigo key, a user, an
 * approval type, the decimal limits ValorLimitePrevisao and ValorLimiteOrdem, and a parent code.
 * Down drops the table and its rows.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20190306124832, "Criação tabela [AdministracaoAprovacaoLinha]")]
	public class _20190306124832_Criacao_da_Tabela_Administracao_Aprovacao_Linha : Migration
	{
        private readonly string _nomeTabelaAdministracaoAprovacaoLinha = PrefixoDeTabela("AdministracaoAprovacaoLinha");

        public override void Up()
		{
            // AdministracaoAprovacaoCodigo is a plain nullable int with no declared foreign key,
            // so the database does not check it against AdministracaoAprovacao.Codigo.
            Create.Table(_nomeTabelaAdministracaoAprovacaoLinha)
                .WithColumn("Codigo").AsInt32().PrimaryKey().Identity()
                .WithColumn("Usuario").AsAnsiString().Nullable()
                .WithColumn("TipoAprovacao").AsInt32().Nullable()
                .WithColumn("ValorLimitePrevisao").AsDecimal().Nullable()
                .WithColumn("ValorLimiteOrdem").AsDecimal().Nullable()
                .WithColumn("AdministracaoAprovacaoCodigo").AsInt32().Nullable();
        }

		public override void Down()
		{
            Delete.Table(_nomeTabelaAdministracaoAprovacaoLinha);
        }
	}
}
