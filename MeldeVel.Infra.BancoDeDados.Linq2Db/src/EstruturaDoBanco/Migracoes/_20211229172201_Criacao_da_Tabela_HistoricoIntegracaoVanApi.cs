/*
 * Versioned FluentMigrator migration that creates a table for processing history: status, bank,
 * agency and account, process and file timestamps, user, related file and contract ids, file name
 * and directory, an error flag and a log. Up builds the table and Down drops it, both using the
 * prefixed name held in the field.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20211229172201, "Criação da Tabela HistoricoIntegracaoVanApi")]
    public class _20211229172201_Criacao_da_Tabela_HistoricoIntegracaoVanApi : Migration
    {
        /// <summary>
        /// Computed once per instance through PrefixoDeTabela, so Up, Down and the primary-key
        /// constraint name all use the same prefixed name. If it changed after the migration ran,
        /// Down would target a table that does not exist.
        /// </summary>
        private readonly string _nomeDaTabela = "HistoricoIntegracaoVanApi".PrefixoDeTabela();

        public override void Up()
        {
            // Id is an identity primary key whose constraint is named PK_ plus the prefixed table
            // name. Every other column is nullable, so a row can be inserted with any subset of
            // fields filled.
            Create.Table(_nomeDaTabela)
                .WithColumn("Id")
                .AsInt32()
                .PrimaryKey($"PK_{_nomeDaTabela}_Id")
                .Identity()
                .WithColumn("Status")
                .AsInt32()
                .Nullable()
                .WithColumn("CodigoApi")
                .AsString(100)
                .Nullable()
                .WithColumn("Banco")
                .AsString(10)
                .Nullable()
                .WithColumn("Agencia")
                .AsString(20)
                .Nullable()
                .WithColumn("Contabancaria")
                .AsString(30)
                .Nullable()
                .WithColumn("DataProcesso")
                .AsDateTime()
                .Nullable()
                .WithColumn("DataArquivo")
                .AsDateTime()
                .Nullable()
                .WithColumn("Usuario")
                .AsString(50)
                .Nullable()
                .WithColumn("ProcessoVan")
                .AsInt32()
                .Nullable()
                .WithColumn("ArquivoId")
                .AsInt32()
                .Nullable()
                .WithColumn("ContratoId")
                .AsInt32()
                .Nullable()
                .WithColumn("NomeDoArquivo")
                .AsString(200)
                .Nullable()
                .WithColumn("DiretorioDoArquivo")
                .AsString(1000)
                .Nullable()
                .WithColumn("ErroProcessamento")
                .AsBool(false)
                .Nullable()
                .WithColumn("LogProcessamento")
                .AsString(1000)
                .Nullable()
                ;
        }

        public override void Down()
        {
            // Dropping the table removes every stored history row, so a rollback cannot be undone
            // by running Up again.
            Delete.Table(_nomeDaTabela);
        }
    }
}
