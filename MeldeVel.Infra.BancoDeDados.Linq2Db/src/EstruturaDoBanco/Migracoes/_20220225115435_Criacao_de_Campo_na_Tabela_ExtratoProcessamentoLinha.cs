/*
 * Adds a nullable integer column ItemFormularioPadrao to the ExtratoProcessamentoLinha table, as
 * named by PrefixoDeTabela, and drops it on rollback.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220225115435, "Criação do Campo [ItemFormularioPadrao] na Tabela ExtratoProcessamentoLinha")]
    public class _20220225115435_Criacao_de_Campo_na_Tabela_ExtratoProcessamentoLinha : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoProcessamentoLinha");

        /// <summary>
        /// With no default, rows already in the table read null in the new column.
        /// </summary>
        public override void Up()
            => Create.Column("ItemFormularioPadrao")
                .OnTable(_nomeDaTabela)
                .AsInt32()
                    .Nullable();

        /// <summary>
        /// Rollback discards any values written to the column.
        /// </summary>
        public override void Down() => Delete.Column("ItemFormularioPadrao").FromTable(_nomeDaTabela);
    }
}
