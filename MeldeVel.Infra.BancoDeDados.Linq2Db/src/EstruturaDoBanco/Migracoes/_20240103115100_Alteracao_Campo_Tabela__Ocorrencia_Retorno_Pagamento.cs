/*
 * Changes ValorPago and ValorLancamento in the payment order return occurrence table to
 * decimal(18,2), and Down leaves them unchanged.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20240103115100,
    "Alteração do campo [ValorPago] e [ValorLancamento] na Tabela [OcorrenciaDoRetornoDeOrdemDePagamento] ")]
public class _20240103115100_Alteracao_Campo_Tabela__Ocorrencia_Retorno_Pagamento : Migration
{
    private readonly string _nomeDaTabela =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OcorrenciaDoRetornoDeOrdemDePagamento");

    public override void Up()
    {
        // Precision 18 with scale 2 allows 16 digits before the decimal point and 2 after, e.g.
        // 9999999999999999.99, and values with more decimal places are rounded or rejected by the
        // database.
        Alter.Table(_nomeDaTabela)
            .AlterColumn("ValorPago").AsDecimal(18, 2);

        Alter.Table(_nomeDaTabela)
            .AlterColumn("ValorLancamento").AsDecimal(18, 2);
    }

    public override void Down()
    {
    }
}
