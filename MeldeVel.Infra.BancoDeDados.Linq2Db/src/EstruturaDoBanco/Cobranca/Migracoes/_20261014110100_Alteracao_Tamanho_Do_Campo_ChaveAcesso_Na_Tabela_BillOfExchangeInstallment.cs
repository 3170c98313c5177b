/*
 * Widens U_ChaveAcesso on the billing-prefixed BillOfExchangeInstallment table to a nullable
 * 101-character string. Its version number follows the BillOfExchange change, so it runs right
 * after it. Its empty Down likewise leaves the width unchanged.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20261014110100L,
    "Alteração do Campo [U_ChaveAcesso] da Tabela BillOfExchangeInstallment de tamanho 44 para tamanho 101")]
public class _20261014110100_Alteracao_Tamanho_Do_Campo_ChaveAcesso_Na_Tabela_BillOfExchangeInstallment : Migration
{
    private readonly string _nomeDaTabela =
        BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("BillOfExchangeInstallment");

    public override void Up()
    {
        Alter.Table(_nomeDaTabela)
            .AlterColumn(name: "U_ChaveAcesso")
            .AsString(101)
            .Nullable();
    }

    public override void Down()
    {
    }
}
