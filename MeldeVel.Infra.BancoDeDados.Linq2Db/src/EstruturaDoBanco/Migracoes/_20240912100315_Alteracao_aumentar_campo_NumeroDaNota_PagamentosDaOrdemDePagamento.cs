/*
 * Widens NumeroDaNota to a nullable string of 4000 characters in the table built from
 * PagamentosDaOrdemDePagamento, matching the length that migration 20240912100230 sets on the
 * Pagamento table.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes

{
    [Migration(20240912100315, "Alteração para aumentar o tamanho do campo [NumeroDaNota] na [IV_IB_PagamentosDaOrdemDePagamento]")]
    public class _20240912100315_Alteracao_aumentar_campo_NumeroDaNota_PagamentosDaOrdemDePagamento : Migration
    {
        private readonly string _nomeDaTabelaPagamentosDaOrdemDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentosDaOrdemDePagamento");
        public override void Up()
        {
           // Type and nullability are given together because AlterColumn redefines the column as a
           // whole.
           Alter.Table(_nomeDaTabelaPagamentosDaOrdemDePagamento)
                .AlterColumn("NumeroDaNota").AsString(4000).Nullable();
        }

        public override void Down()
        {
            
        }
    }
}
