/*
 * Creates a lookup table of advancement-discount options with an integer ID primary key and a
 * Description of up to 100 characters, then seeds rows 0 to 2. When the table already exists, Up
 * only passes the ID and Description columns through the shared helper and inserts nothing. Down
 * drops the table if it is present.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115154501, "Criação da tabela IV_IB_AdvancementDiscountBoe")]
public class _20260115154501_Criacao_da_Tabela_AdvancementDiscountBoe : Migration
{
    /// <summary>
    /// The table name is built once per instance by the shared prefix helper and reused by Up and
    /// Down, so both methods address the same table.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("AdvancementDiscountBoe");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ID")
            ?.AsInt32()
             .PrimaryKey("PK_" + _nomeDaTabela + "_ID")
            .NotNullable();

            ExtencoesParaMigration.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Description")
           ?.AsString(100)
            .Nullable();

            return;
        }

        Create.Table(_nomeDaTabela)
            .WithColumn("ID")
                .AsInt32()
                .PrimaryKey("PK_" + _nomeDaTabela + "_ID")
                .NotNullable()
            .WithColumn("Description")
                .AsString(100)
                .Nullable();

        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 0, Description = "Não definido" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 1, Description = "Percentual fixo" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 2, Description = "Campo de usuário da parcela" });
    }
    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
