/*
 * Adds a non-null integer column to the billing-prefixed Remittance table and removes it on
 * rollback. Both directions check the schema first, so running either one when the column is
 * already in the wanted state does nothing.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20261005120000L, "Criação do campo [FormaPagamentoIofVendor] na tabela [Remittance]")]
public class _20261005120000_Criacao_Campo_FormaPagamentoIofVendor_Na_Tabela_Remittance : Migration
{
    private readonly string _nomeDaTabela =
        BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("Remittance");

    private const string NomeDaColuna = "FormaPagamentoIofVendor";

    public override void Up()
    {
        if (Schema.Table(_nomeDaTabela).Column(NomeDaColuna).Exists())
        {
            return;
        }

        // The default of 0 gives existing rows a value, which a NOT NULL column added to a table
        // that already has rows requires.
        Create.Column(NomeDaColuna)
            .OnTable(_nomeDaTabela)
            .AsInt32()
            .NotNullable()
            .WithDefaultValue(0);
    }

    public override void Down()
    {
        if (!Schema.Table(_nomeDaTabela).Column(NomeDaColuna).Exists())
        {
            return;
        }

        Delete.Column(NomeDaColuna).FromTable(_nomeDaTabela);
    }
}
