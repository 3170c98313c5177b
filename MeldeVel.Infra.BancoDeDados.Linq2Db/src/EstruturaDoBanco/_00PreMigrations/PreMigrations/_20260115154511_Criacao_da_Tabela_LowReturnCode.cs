/*
 * Sets up a lookup of an integer Id key and a Description of up to 100 characters. A newly created
 * table is seeded with four rows, Ids 0 to 3. When the table already exists, Up only passes the
 * columns through the helper and inserts nothing. Down drops the table when present.
 */
using FluentMigrator;
using BancoDeDados = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;


[Migration(20260115154511, "Criação da tabela IV_IB_LowReturnCode")]
public class _20260115154511_Criacao_da_Tabela_LowReturnCode : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("LowReturnCode");

    public override void Up()
    {
        var existeTabela = Schema.Table(_nomeDaTabela).Exists();

        if (existeTabela)
        {
            // If the helper returns null, the ?. stops the chain, so Id gets no type, key or
            // nullability.
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Id")?
                .AsInt32()
                .PrimaryKey("PK_" + _nomeDaTabela + "_ID")
                .NotNullable(); // ← ALTER para NOT NULL

            if (ExtencoesParaMigration
                    .CriarCampoSeNaoExiste(this, _nomeDaTabela, "Description") is { } d1)
                d1.AsString(100).Nullable();
        }
        else
        {
            Create.Table(_nomeDaTabela)
                .WithColumn("Id")
                .AsInt32()
                .PrimaryKey("PK_" + _nomeDaTabela + "_ID")
                .NotNullable()

                .WithColumn("Description")
                .AsString(100)
                .Nullable();

            // Keys are explicit because Id has no Identity(), and a duplicate value would violate
            // the primary key.
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 0 , Description = "Não Informado"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 1 , Description = "Baixar / Devolver"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 2 , Description = "Não Baixar / Não Devolver"});
            Insert.IntoTable(_nomeDaTabela).Row(new{Id = 3 , Description = "Cancelar Prazo para Baixa / Devolução"});
        }
    }

    /// <summary>
    /// Dropping the table also removes its seed rows, and the existence check keeps a repeated
    /// rollback from failing.
    /// </summary>
    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            Delete.Table(_nomeDaTabela);
        }
    }
}
