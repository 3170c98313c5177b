/*
 * Resizes the nullable PrjCode column of the ContractBank-derived table to a 20-character string;
 * AlterColumn takes the full column definition, so Nullable is stated again alongside the new
 * length.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20220908120001, "Alteração do Campo [PrjCode] da Tabela ContractBank de tamanho 8 para tamanho 20")]
public class _20220908120001_Alteracao_Tamanho_Do_Campo_na_Tabela_IV_IB_ContractBank: Migration
{
    private readonly string _nomeDaTabela = "ContractBank".PrefixoDaCobranca();

    public override void Up()
    {
        Alter.Table(_nomeDaTabela).AlterColumn("PrjCode")
            .AsString(20).Nullable();
    }

    public override void Down()
    {
    }
}
