/*
 * Widens the ChaveAcesso column of the billing-prefixed BillOfExchange table to a nullable string
 * of 101 characters. Down is empty, so a rollback leaves the column at the wider size.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20261014110000L,
    "Alteração do Campo [ChaveAcesso] da Tabela BillOfExchange de tamanho 44 para tamanho 101")]
public class _20261014110000_Alteracao_Tamanho_Do_Campo_ChaveAcesso_Na_Tabela_BillOfExchange : Migration
{
    private readonly string _nomeDaTabela =
        BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("BillOfExchange");

    public override void Up()
    {
        Alter.Table(_nomeDaTabela)
            .AlterColumn(name: "ChaveAcesso")
            .AsString(101)
            .Nullable();
    }

    public override void Down()
    {
    }
}
