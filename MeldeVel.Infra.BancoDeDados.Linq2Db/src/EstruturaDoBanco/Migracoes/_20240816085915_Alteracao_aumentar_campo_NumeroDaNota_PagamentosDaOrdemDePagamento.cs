/*
 * Widens the NumeroDaNota column of the PagamentosDaOrdemDePagamento table to a nullable string of
 * up to 511 characters, the same size given to that column in the Pagamento table.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20240816085915, 
    "Alteração para aumentar o tamanho do campo [NumeroDaNota] na [IV_IB_PagamentosDaOrdemDePagamento]")]
public class _20240816085915_Alteracao_aumentar_campo_NumeroDaNota_PagamentosDaOrdemDePagamento : Migration
{
    private readonly string _nomeDaTabelaPagamentosDaOrdemDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentosDaOrdemDePagamento");

    public override void Up()
    {
        Alter.Table(_nomeDaTabelaPagamentosDaOrdemDePagamento)
            .AlterColumn("NumeroDaNota")
            .AsString(511)
            .Nullable();
    }

    /// <summary>
    /// Down makes no change, so rolling back keeps the 511-character column.
    /// </summary>
    public override void Down()
    {
        
    }
}
