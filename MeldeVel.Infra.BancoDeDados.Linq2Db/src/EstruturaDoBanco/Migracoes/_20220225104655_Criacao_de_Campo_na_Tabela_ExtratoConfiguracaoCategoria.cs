/*
 * Adds a nullable integer column ItemDeFormularioPadrao to the ExtratoConfiguracaoCategoria table,
 * as named by PrefixoDeTabela, and drops it on rollback.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220225104655, "Criação do Campo [ItemDeFormularioPadrao] na Tabela ExtratoConfiguracaoCategoria")]
    public class _20220225104655_Criacao_de_Campo_na_Tabela_ExtratoConfiguracaoCategoria : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracaoCategoria");

        /// <summary>
        /// No default is set, so rows that exist before the migration hold null in the new column.
        /// </summary>
        public override void Up()
            => Create.Column("ItemDeFormularioPadrao")
                .OnTable(_nomeDaTabela)
                .AsInt32()
                    .Nullable();

        /// <summary>
        /// Down removes the column together with any values stored in it.
        /// </summary>
        public override void Down() => Delete.Column("ItemDeFormularioPadrao").FromTable(_nomeDaTabela);
    }
}
