/*
 * Adds a nullable integer column TipoValidacaoInscricaoTitularNoBanco to the ContratoDePagamento
 * table, as named by PrefixoDeTabela, and drops it on rollback.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220311175901, "Criação do Campo [TipoValidacaoInscricaoTitularNoBanco] na Tabela ContratoDePagamento")]
    public class _20220311175901_Criacao_Campo_Na_Tabela_ContratoDePagamento : Migration
    {
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");

        /// <summary>
        /// This column must exist before migration 20220311181701 runs its UPDATE. FluentMigrator
        /// applies versions in ascending order, so this one runs first.
        /// </summary>
        public override void Up()
            => Create.Column("TipoValidacaoInscricaoTitularNoBanco")
                .OnTable(_nomeDaTabela)
                .AsInt32()
                    .Nullable();

        public override void Down() => Delete.Column("TipoValidacaoInscricaoTitularNoBanco").FromTable(_nomeDaTabela);
    }
}
