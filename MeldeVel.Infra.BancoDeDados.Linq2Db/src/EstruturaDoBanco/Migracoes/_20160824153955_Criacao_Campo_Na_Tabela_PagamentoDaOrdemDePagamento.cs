/*
 * Adds an identity primary key Codigo and two nullable integer columns, FormaDePagamentoBanco and
 * SegmentoDoBoleto, to the payments-of-the-order table, and Down drops all three.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    using BancoDeDados;

    using FluentMigrator;

    [Migration(20160824153955, "Criação dos Campos[SegmentoDoBoleto,FormaPagamentoBanco] na Tabela [IV_IB_PagamentosDaOrdemDePagamento]")]
    public class _20160824153955_Criacao_Campo_Na_Tabela_PagamentoDaOrdemDePagamento : Migration
    {         
         #region [Variaveis]
       private readonly string _nomaDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentosDaOrdemDePagamento");       

         #endregion

         #region Overrides of Migration

        public override void Up()
        {
            // The key constraint gets an explicit name. Because the table already exists, Codigo
            // is added to rows already present rather than defined when the table is created.
            Create.Column("Codigo").OnTable(_nomaDaTabela).AsInt32().PrimaryKey("PK_IV_IB_PagamentosDaOrdemDePagamento_Codigo").Identity();

            Create.Column("FormaDePagamentoBanco").OnTable(_nomaDaTabela).AsInt32().Nullable();

            Create.Column("SegmentoDoBoleto").OnTable(_nomaDaTabela).AsInt32().Nullable();
        }

        public override void Down()
        {
            Delete.Column("Codigo").FromTable(_nomaDaTabela);

            Delete.Column("SegmentoDoBoleto").FromTable(_nomaDaTabela);

            Delete.Column("FormaDePagamentoBanco").FromTable(_nomaDaTabela);
        }

        #endregion
    }
}
