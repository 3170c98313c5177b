/*
 * Adds an integer TipoDePagamentoId column to the prefixed OrdemDePagamento table, with its
 * default taken from the payment order type enum, and Down drops the column again.
 */
using MeldeVel.Dominio.Pagamentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.Tipos.Extensoes;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    /// <summary>
    /// Existing payment orders get the standard payment inclusion (InclusaoDePagamento) as their type,
    /// and the column is not nullable.
    /// </summary>
    [Migration(20220324083255, "Criação de campo [TipoDePagamentoId] na Tabela OrdemDePagamento")]
    public class _20220324083255_Criacao_Campo_Na_Tabela_OrdemDePagamento : Migration
    {
        /// <summary>
        /// Up and Down share this prefixed name, so rollback drops the column from the same table
        /// it was added to.
        /// </summary>
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OrdemDePagamento");

        /// <summary>
        /// The default is the enum member converted with To&lt;int&gt;(), so the stored number
        /// follows that member's value.
        /// </summary>
        public override void Up()
            => Create.Column("TipoDePagamentoId")
                .OnTable(_nomeDaTabela)
                .AsInt32()
                    .WithDefaultValue(Dominio.Pagamentos.OrdemDePagamento.TipoDaOrdemDePagamentoEnum.InclusaoDePagamento.To<int>());

        /// <summary>
        /// Dropping the column discards every stored payment type value.
        /// </summary>
        public override void Down() => Delete.Column("TipoDePagamentoId").FromTable(_nomeDaTabela);
    }
}
