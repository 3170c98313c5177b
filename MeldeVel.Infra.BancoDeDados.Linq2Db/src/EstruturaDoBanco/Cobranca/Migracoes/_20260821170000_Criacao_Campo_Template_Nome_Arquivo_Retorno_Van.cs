/*
 * Adds a nullable string column of up to 500 characters to the billing-prefixed ContractBank
 * table, with an empty string as its default, and drops it in Down.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20260821170000L,
    "Criação do campo [TemplateNomeArquivoRetornoVan] na tabela [ContractBank]")]
public class _20260821170000_Criacao_Campo_Template_Nome_Arquivo_Retorno_Van : Migration
{
    private readonly string _nomeDaTabela =
        BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ContractBank");

    public override void Up()
    {
        Create.Column("TemplateNomeArquivoRetornoVan")
            .OnTable(name: _nomeDaTabela)
            .AsString(500)
            .Nullable()
            .WithDefaultValue(value: string.Empty);
    }

    public override void Down()
    {
        // Dropping the column discards every template stored in it, so a rollback cannot be undone
        // without losing data.
        Delete.Column("TemplateNomeArquivoRetornoVan").FromTable(_nomeDaTabela);
    }
}
