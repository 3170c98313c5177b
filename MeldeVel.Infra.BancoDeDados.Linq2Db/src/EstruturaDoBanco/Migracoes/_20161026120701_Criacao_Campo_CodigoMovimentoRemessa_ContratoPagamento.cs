/*
 * Adds the integer column CodigoMovimentoRemessa, with default 0, to the payment contract table,
 * and Down drops it.
 */
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    using BancoDeDados;

    using FluentMigrator;

    [Migration(20161026120701, "Criação do Campo [CodigoMovimentoRemessa] no Contrato Bancario de Pagamento")]
    public class _20161026120701_Criacao_Campo_CodigoMovimentoRemessa_ContratoPagamento : Migration
    {
        readonly string _nomeDaTabelaDeContratoDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");

        #region Overrides of Migration

        public override void Up()
        {
            // Contracts already in the table take the default 0, the Autoriza Agendamento code
            // seeded by 20161026120630. This migration creates no foreign key between the two.
            Alter.Table(_nomeDaTabelaDeContratoDePagamento).AddColumn("CodigoMovimentoRemessa").AsInt32().WithDefaultValue(0);            
        }

        public override void Down()
        {
            Delete.Column("CodigoMovimentoRemessa").FromTable(_nomeDaTabelaDeContratoDePagamento);
        }

        #endregion
    }
}
