/*
 * Creates and seeds the lookup table of contract types with rows 0 to 2, using the same
 * ID/Description layout and existing-table branch as the other lookup tables here. Down removes
 * the table if it exists.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// Its version, 20260115154505, is lower than those of the discount-mode, due-date-interest and
/// interest-mode migrations (…514 to …516), so FluentMigrator applies it before them even though
/// the class names number it after them.
/// </summary>
[Migration(20260115154505, "Criação da tabela IV_IB_ContractType")]
public class _20260115154505_Criacao_da_Tabela_ContractType : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContractType");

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

        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 0, Description = "Não Informado" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 1, Description = "Cobrança" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 2, Description = "Pagamento" });
    }
    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
