/*
 * Creates and seeds the lookup table of interest and penalty modes, IDs 0 to 6, following the same
 * pattern as the discount-mode table. ID is an integer primary key whose constraint is named "PK_"
 * plus the table name plus "_ID", and Description is optional with at most 100 characters. An
 * existing table gets only the helper-driven column handling. Down drops the table if it exists.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115154516, "Criação da tabela IV_IB_InterestBoeMode")]
public class _20260115154504_Criacao_da_Tabela_InterestBoeMode : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("InterestBoeMode");

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // Because of the ?., when the helper returns null the AsInt32, PrimaryKey and
            // NotNullable settings are skipped entirely for this column.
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

        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 0, Description = "Não Definido" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 1, Description = "Do percentual da multa/mora definidos no contrato" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 2, Description = "Do percentual do juros do parceiro e do percentual da multa do contrato" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 3, Description = "Do percentual da multa/mora atribuídos na condição de pagamento" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 4, Description = "De um campo de multa/mora do tipo percentual no cabeçalho do documento" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 5, Description = "De um campo de multa/mora do tipo percentual na parcela" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 6, Description = "Decidir o percentual do juros/multa na geração do boleto" });
    }
    public override void Down()
    {
        // Checking for the table first means Down does nothing when it is absent, rather than
        // issuing a drop.
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
