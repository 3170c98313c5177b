/*
 * Creates the table of TED or DOC purpose codes per bank, with a description for each; Down drops
 * it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20151102154307)]
    public class _20151102154307_Criacao_da_tabela_de_finalidades_bancarias : Migration
    {
        public static readonly string TABELA_DE_FINALIDADE_TED_OU_DOC = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("FinalidadeTedOuDoc");

        public override void Up()
        {
            Create.Table(TABELA_DE_FINALIDADE_TED_OU_DOC)
                .WithColumn("CodigoDoBanco").AsString(3).PrimaryKey("PK_" + TABELA_DE_FINALIDADE_TED_OU_DOC + "_CodigoDoBanco")
                .WithColumn("Codigo").AsString(10).PrimaryKey("PK_" + TABELA_DE_FINALIDADE_TED_OU_DOC + "_CodigoDoBanco")
                .WithColumn("Descricao").AsString(200);
        }

        public override void Down()
        {
            Delete.Table(TABELA_DE_FINALIDADE_TED_OU_DOC);
        }
    }
}
