/*
 * Widens the nullable TokenApi column of the table that PrefixoDaCobranca names from ContractBank
 * to 8000 characters, changing the column type in place when FluentMigrator runs Up.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20220726093310, "Alteração do Campo [TokenApi] da Tabela [ContractBank] de 4000 para o tamanho 8000")]
public class _20220726093310_Alteracao_Campo_Na_Tabela_ContractBank : Migration
{
    readonly string _nomeDaTabela = "ContractBank".PrefixoDaCobranca();

    public override void Up()
    {
        Alter.Table(_nomeDaTabela).AlterColumn("TokenApi")
            .AsString(8000).Nullable();
    }

    public override void Down()
    {
    }
}
