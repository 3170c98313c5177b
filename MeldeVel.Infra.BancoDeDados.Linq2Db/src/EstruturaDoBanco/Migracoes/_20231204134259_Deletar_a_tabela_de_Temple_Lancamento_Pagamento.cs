/*
 * Drops the copy of the payment-entry table that 20231204130730 left behind after moving its rows.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20231204134259, "Deletar a Tabela [Temple_LancamentoPagamento]")]
public class _20231204134259_Deletar_a_tabela_de_Temple_Lancamento_Pagamento : Migration
{
    private static readonly string LancamentoPagamento =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("LancamentoPagamento");

    public override void Up()
    {
        // The name is built the same way as the copy in 20231204130730, so both steps refer to the
        // same table.
        Delete.Table($"Temple_{LancamentoPagamento}");
    }

    /// <summary>
    /// Empty: the dropped copy is not recreated.
    /// </summary>
    public override void Down()
    {
    }
}
