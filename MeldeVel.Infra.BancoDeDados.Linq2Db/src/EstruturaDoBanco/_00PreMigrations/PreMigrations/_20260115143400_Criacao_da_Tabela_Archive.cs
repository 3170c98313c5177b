/*
 * Creates the archive table for stored files, or completes it when it already exists. When the
 * table exists, each column goes through CriarCampoSeNaoExiste, and the null-conditional calls
 * skip a column's definition whenever the helper returns null. The binary File column gets a
 * different type per database engine: BLOB for HANA and varbinary(MAX) for SQL Server. Down drops
 * the whole table.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115143400, "Criação da tabela IV_IB_Archive")]
public class _20260115143400_Criacao_da_Tabela_Archive : Migration
{
    /// <summary>
    /// The prefixed name is reused for the primary-key constraint name, so both follow the same
    /// prefix.
    /// </summary>
    private readonly string _nomeDaTabela = PrefixoDeTabela("Archive");

    public override void Up()
    {
        // Taking this branch lets Up run over a table created earlier without failing on existing
        // columns.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "ID")
                ?.AsInt32()
                .PrimaryKey($"PK_{_nomeDaTabela}_ID")
                .Identity()
                .NotNullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, "FileName")
                ?.AsString(300)
                .Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, "FileDate")
                ?.AsDateTime()
                .Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, "FileType")
                ?.AsString(10)
                .Nullable();

            // File is requested twice, and each call passes its own provider constant alongside
            // that engine's binary type.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "File", ConstantesDoBancoDados.HanaForMigration)
                ?.AsCustom("BLOB")
                .Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, "File", ConstantesDoBancoDados.SqlServerForMigration)
                ?.AsCustom("varbinary(MAX)")
                .Nullable();
        }
        else
        {
            Create.Table(_nomeDaTabela)
                .WithColumn("ID")
                .AsInt32()
                .PrimaryKey($"PK_{_nomeDaTabela}_ID")
                .Identity()
                .NotNullable()
                .WithColumn("FileName")
                .AsString(300)
                .Nullable()
                .WithColumn("FileDate")
                .AsDateTime()
                .Nullable()
                .WithColumn("FileType")
                .AsString(10)
                .Nullable();

            // File is left out of Create.Table because its type differs per engine. IfDatabase
            // applies this alter only on the matching database.
            IfDatabase(ConstantesDoBancoDados.HanaForMigration)
                .Alter.Table(_nomeDaTabela)
                .AddColumn("File")
                .AsCustom("BLOB")
                .Nullable();

            IfDatabase(ConstantesDoBancoDados.SqlServerForMigration)
                .Alter.Table(_nomeDaTabela)
                .AddColumn("File")
                .AsCustom("varbinary(MAX)")
                .Nullable();
        }
    }

    public override void Down()
    {
        // The existence check keeps Down from failing when the table is already gone.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
