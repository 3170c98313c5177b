/*
 * Creates and seeds the lookup table of discount modes, IDs 0 to 6, with the same ID/Description
 * layout as the other lookup tables in this folder. An existing table gets only column-level
 * handling through the helper and no seed rows. Down drops the table when it exists.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// FluentMigrator orders and records migrations by the attribute number, 20260115154514, not by the
/// class name, so this one runs after the ContractType migration numbered 20260115154505.
/// </summary>
[Migration(20260115154514, "Criação da tabela IV_IB_DiscountBoeMode")]
public class _20260115154502_Criacao_da_Tabela_DiscountBoeMode : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("DiscountBoeMode");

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

        // ID has no identity setting, so every seed row supplies its own ID, and each value must
        // differ from the others or the primary key rejects the insert.
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 0, Description = "Não Definido" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 1, Description = "Percentual fixo para todos" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 2, Description = "Do percentual do desconto atribuído no parceiro" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 3, Description = "Do percentual do desconto atribuído na condição de pagamento" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 4, Description = "De um campo do tipo percentual no cabeçalho do documento" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 5, Description = "De um campo do tipo percentual na parcela" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 6, Description = "Decidir o percentual do desconto na geração do boleto" });
    }
    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
