/*
 * Widens the CardName column of the collection BillOfExchange table to a nullable 256-character
 * string. Down does nothing, so a rollback keeps the wider column.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.Schema;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20251215163001, "Alteração do Campo [CardName] da Tabela BillOfExchange de tamanho 100 para tamanho 256")]
public class _20251215163001_Alteracao_Tamanho_Do_Campo_na_Tabela_IV_IB_BillOfExchange : Migration
{
    public override void Up()
    {
        this.Alter
            .Table(_nomeDaTabela)
            .AlterColumn("CardName")
            .AsString(256)
            .Nullable();
    }

    public override void Down() { }

    /// <summary>
    /// The shared collection prefix helper builds the table name when the migration object is
    /// constructed, before the runner calls Up.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("BillOfExchange");
}
