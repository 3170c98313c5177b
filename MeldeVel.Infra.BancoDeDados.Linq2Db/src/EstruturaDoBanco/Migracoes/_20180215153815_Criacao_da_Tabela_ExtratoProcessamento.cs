/*
 * Defines a FluentMigrator migration whose Up creates the ExtratoProcessamento table with an
 * identity key and nullable bank, date, description, user and status columns, and whose Down drops
 * it. The table name comes from PrefixoDeTabela and is held in one field, so both methods act on
 * the same table.
 */
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    /// <summary>
    /// The runner applies migrations in ascending version order, so this one runs before the
    /// ExtratoProcessamentoLinha migration numbered 20180215154501.
    /// </summary>
    [Migration(20180215153815, "Criacao da Tabela ExtratoProcessamento")]
    public class _20180215153815_Criacao_da_Tabela_ExtratoProcessamento : Migration
    {
        private string _nomeDaTabela = PrefixoDeTabela("ExtratoProcessamento");

        public override void Up()
        {
          Create.Table(_nomeDaTabela)
                .WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela).Identity()
                .WithColumn("BancoCodigo").AsString(10).Nullable()
                .WithColumn("DataExtrato").AsDateTime().Nullable()
                .WithColumn("DataDeCriacao").AsDateTime().Nullable()
                .WithColumn("Descricao").AsString(100).Nullable()
                .WithColumn("UsuarioProcesso").AsString(30).Nullable()
                .WithColumn("Status").AsInt32().Nullable();
        }

        public override void Down()
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
