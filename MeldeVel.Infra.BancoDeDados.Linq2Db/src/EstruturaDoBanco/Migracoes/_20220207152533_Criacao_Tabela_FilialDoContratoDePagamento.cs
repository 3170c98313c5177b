/*
 * Creates the FilialDoContratoDePagamento table, which ties a ContratoId to a FilialId and keeps
 * the branch name in FilialNome, with an identity integer Codigo as primary key. Rollback drops
 * the table.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220207152533L, "Criação da Tabela [FilialDoContratoDePagamento]")]
    public class _20220207152533_Criacao_Tabela_FilialDoContratoDePagamento : Migration
    {
        private readonly string _nomeDaTabela =
            ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("FilialDoContratoDePagamento");

        public override void Up()
        {
            // No foreign key is declared, so this migration does not tie ContratoId or FilialId to
            // other tables. FilialNome is a Unicode string of up to 120 characters.
            Create.Table(_nomeDaTabela)
                    .WithColumn("Codigo")
                        .AsInt32().Identity().PrimaryKey()
                    .WithColumn("ContratoId")
                        .AsInt32()
                    .WithColumn("FilialId")
                        .AsInt32()
                    .WithColumn("FilialNome")
                        .AsString(120);
        }

        public override void Down()
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
