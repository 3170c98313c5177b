/*
 * Widens the nullable UserName column of the table that PrefixoDaCobranca names from
 * BillOfExchangeHist to 50 characters, restating type, length and nullability together when
 * FluentMigrator runs Up.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(2022091417310, "Alteração do Campo [UserName] da Tabela BillOfExchangeHist de tamanho 20 para tamanho 50")]
public class _20220914173101_Alteracao_Tamanho_Do_Campo_na_Tabela_IV_IB_BillOfExchangeHist: Migration
{
    private readonly string _nomeDaTabela = "BillOfExchangeHist".PrefixoDaCobranca();

    public override void Up()
    {
       Alter.Table(_nomeDaTabela).AlterColumn("UserName")
           .AsString(50).Nullable();
    }

    public override void Down()
    {
    }
}
