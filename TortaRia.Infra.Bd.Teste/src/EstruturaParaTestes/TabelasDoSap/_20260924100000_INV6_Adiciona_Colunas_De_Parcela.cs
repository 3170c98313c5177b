/*
 * Adds twelve nullable installment columns (amounts, status and user-defined fields) to the INV6
 * test fixture table, and removes them on rollback. Up and Down do nothing when the table is
 * absent. Each column is checked before it is added or dropped, so the migration can run on a
 * database where some columns already exist or are already gone. Up states each column's type
 * inline, while Down walks the _colunas list, so the two must name the same columns.
 */
using System;
using System.Collections.Generic;
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap {

    [Migration(20260924100000, "Adiciona as colunas de valores e UDFs da parcela na tabela de fixture INV6")]
    public class _20260924100000_INV6_Adiciona_Colunas_De_Parcela : Migration {

        private const string NomeDaTabela = "INV6";

        /// <summary>
        /// Only Down reads this list, so a column added in Up but left out here would remain after
        /// a rollback.
        /// </summary>
        private readonly List<string> _colunas = new List<string> {
            "Status", "InsTotal", "Paid", "InsTotalFC", "PaidFC",
            "PaidToDate", "WTSum", "InstPrcnt",
            "U_IB_GerarBoleto", "U_IB_FormaPgto",
            "U_ParcelamentoCartao", "U_InformacaoCobranca"
        };

        public override void Up() {
            // Leaves the schema untouched when INV6 is not present, instead of failing on
            // Alter.Table.
            if (!Schema.Table(NomeDaTabela).Exists()) return;

            // Every column is nullable, so existing fixture rows need no value. Flag-like fields
            // take one character, the payment form 50 and the collection info 254.
            AdicionarColunaSeNaoExistir("Status",         () => Alter.Table(NomeDaTabela).AddColumn("Status").AsString(1).Nullable());
            AdicionarColunaSeNaoExistir("InsTotal",       () => Alter.Table(NomeDaTabela).AddColumn("InsTotal").AsDouble().Nullable());
            AdicionarColunaSeNaoExistir("Paid",           () => Alter.Table(NomeDaTabela).AddColumn("Paid").AsDouble().Nullable());
            AdicionarColunaSeNaoExistir("InsTotalFC",     () => Alter.Table(NomeDaTabela).AddColumn("InsTotalFC").AsDouble().Nullable());
            AdicionarColunaSeNaoExistir("PaidFC",         () => Alter.Table(NomeDaTabela).AddColumn("PaidFC").AsDouble().Nullable());
            AdicionarColunaSeNaoExistir("PaidToDate",     () => Alter.Table(NomeDaTabela).AddColumn("PaidToDate").AsDouble().Nullable());
            AdicionarColunaSeNaoExistir("WTSum",          () => Alter.Table(NomeDaTabela).AddColumn("WTSum").AsDouble().Nullable());
            AdicionarColunaSeNaoExistir("InstPrcnt",      () => Alter.Table(NomeDaTabela).AddColumn("InstPrcnt").AsDouble().Nullable());
            AdicionarColunaSeNaoExistir("U_IB_GerarBoleto",      () => Alter.Table(NomeDaTabela).AddColumn("U_IB_GerarBoleto").AsString(1).Nullable());
            AdicionarColunaSeNaoExistir("U_IB_FormaPgto",        () => Alter.Table(NomeDaTabela).AddColumn("U_IB_FormaPgto").AsString(50).Nullable());
            AdicionarColunaSeNaoExistir("U_ParcelamentoCartao",  () => Alter.Table(NomeDaTabela).AddColumn("U_ParcelamentoCartao").AsInt32().Nullable());
            AdicionarColunaSeNaoExistir("U_InformacaoCobranca",  () => Alter.Table(NomeDaTabela).AddColumn("U_InformacaoCobranca").AsString(254).Nullable());
        }

        public override void Down() {
            if (!Schema.Table(NomeDaTabela).Exists()) return;
            _colunas.ForEach(RemoverColunaSeExistir);
        }

        /// <summary>
        /// The alter is passed as a delegate so it is only built and queued after the existence
        /// check; a column that already exists keeps its current type.
        /// </summary>
        private void AdicionarColunaSeNaoExistir(string coluna, Action adicionar) {
            if (Schema.Table(NomeDaTabela).Column(coluna).Exists()) return;
            adicionar();
        }

        /// <summary>
        /// Queues a Delete.Column only for columns that are present, so a partly applied Up can
        /// still be rolled back.
        /// </summary>
        private void RemoverColunaSeExistir(string coluna) {
            if (!Schema.Table(NomeDaTabela).Column(coluna).Exists()) return;
            Delete.Column(coluna).FromTable(NomeDaTabela);
        }
    }
}
