/*
 * Creates and seeds the lookup table of due-date interest modes, IDs 0 to 3. If the table already
 * exists, Up works on the two columns through the helper and returns before any insert, so rows
 * already in the table are left as they are.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// The attribute number 20260115154515 sets the run order, placing this migration after the
/// discount-mode one (…514) and before the interest-mode one (…516).
/// </summary>
[Migration(20260115154515, "Criação da tabela IV_IB_DueDateInterestBoeMode")]
public class _20260115154503_Criacao_da_Tabela_DueDateInterestBoeMode : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("DueDateInterestBoeMode");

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

            // Returning here keeps the seed inserts below from running against an existing table,
            // where IDs 0 to 3 could already be taken.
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

        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 0, Description = "Nao Informado" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 1, Description = "Considerar a data de geração do boleto" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 2, Description = "Considerar um campo de usuário na parcela" });
        Insert.IntoTable(_nomeDaTabela).Row(new { ID = 3, Description = "Decidir na geração do boleto atrasado" });
    }
    public override void Down()
    {
        if (Schema.Table(_nomeDaTabela).Exists())
            Delete.Table(_nomeDaTabela);
    }
}
