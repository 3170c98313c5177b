/*
 * Creates the approval-signatures table in Up and drops the whole table in Down. Both steps take
 * the name from the same prefixed field, so they always address the same table.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190308120859, "Criação tabela [AssinaturasAprovacao]")]
    public class _20190308120859_Criacao_Tebela_Assinaturas_Aprovacao : Migration
    {
        readonly string _nomeTabelaAssinaturasAprovacao = "AssinaturasAprovacao".PrefixoDeTabela();

        public override void Up()
        {
            // Codigo is an auto-incrementing primary key. CodigoDocumento is a plain integer, and
            // no foreign key is declared for it here.
            Create.Table(_nomeTabelaAssinaturasAprovacao)
                .WithColumn("Codigo").AsInt32().PrimaryKey().Identity()
                .WithColumn("NomeUsuario").AsAnsiString()
                .WithColumn("DataAssinatura").AsDateTime()
                .WithColumn("CodigoDocumento").AsInt32();
        }

        public override void Down()
        {
            Delete.Table(_nomeTabelaAssinaturasAprovacao);
        }
    }
}
