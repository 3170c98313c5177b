/*
 * Creates the CredenciamentoExterno table, named through PrefixoDaCobranca, with an identity key
 * Codigo and five nullable columns. On rollback the whole table is dropped, together with any rows
 * it holds.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20230525123308, TransactionBehavior.Default, "Criação da Tabela CredenciamentoExterno")]
    public class _20230525123308_Criacao_da_Tabela_CredenciamentoExterno : Migration
    {
        private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("CredenciamentoExterno");

        public override void Up()
        {
            Create.Table(_nomeDaTabela)
                .WithColumn("Codigo").AsInt32().PrimaryKey("PK_"+ _nomeDaTabela + "_Codigo").Identity()
                .WithColumn("IdExterno").AsString(150).Nullable()
                .WithColumn("CodigoParceiro").AsString(100).Nullable()
                .WithColumn("NomeParceiro").AsString(500).Nullable()
                .WithColumn("ItemExterno").AsString(500).Nullable()
                .WithColumn("EmpresaId").AsInt32().Nullable();
        }

        public override void Down()
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
