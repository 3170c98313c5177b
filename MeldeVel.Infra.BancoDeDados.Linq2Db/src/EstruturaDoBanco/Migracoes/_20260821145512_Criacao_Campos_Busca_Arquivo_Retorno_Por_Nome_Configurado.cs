/*
 * Adds three nullable boolean flags with a false default. Two go on the payment-contract table and
 * one on the statement-configuration table. Up first resolves the connection-type service to learn
 * whether the target is HANA. It then uses that flag both for the column type and for the
 * default-value literal. Down drops the same three columns.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Mapeamentos;
using System;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20260821145512, "Criação dos campos de busca de arquivo de retorno por nome configurado no contrato de pagamento e na configuração de extrato")]
    public class _20260821145512_Criacao_Campos_Busca_Arquivo_Retorno_Por_Nome_Configurado : FluentMigrator.Migration
    {
        /// <summary>
        /// Both table names come from mapping constants. Up and Down must use the same pair.
        /// </summary>
        private readonly string _nomeDaTabelaContratoDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(ContratoDePagamentoMs.NomeDaTabela);
        private readonly string _nomeDaTabelaExtratoConfiguracao = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(ExtratoConfiguracaoMs.NomeDaTabela);

        /// <summary>
        /// The connection type is resolved once, and the same default and HANA flag are then
        /// applied to all three columns.
        /// </summary>
        public override void Up()
        {
            // The migration instance itself is passed in, so the service is resolved for this
            // runner's context.
            var tipoDeConexaoComBancoDeDados = PadraoParaInjecaoDependeciaDb
                .ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

            // On HANA, RawSql writes the literal false unquoted into the DDL. Elsewhere the
            // integer 0 is used. The object cast gives the conditional a common type between
            // RawSql and int.
            var valorPadrao = tipoDeConexaoComBancoDeDados.EhHana
                ? RawSql.Insert("false")
                : (object)0;

            // AsBool receives the HANA flag, so the column type can differ by provider.
            Create.Column("BuscarArquivoRetornoPagamentoPorNomeConfigurado")
                .OnTable(_nomeDaTabelaContratoDePagamento)
                .AsBool(tipoDeConexaoComBancoDeDados.EhHana)
                .Nullable()
                .WithDefaultValue(valorPadrao);

            // Same type and default as the previous column, on the same contract table.
            Create.Column("BuscarArquivoRetornoDdaPorNomeConfigurado")
                .OnTable(_nomeDaTabelaContratoDePagamento)
                .AsBool(tipoDeConexaoComBancoDeDados.EhHana)
                .Nullable()
                .WithDefaultValue(valorPadrao);

            // This flag goes on the statement-configuration table, not the contract table.
            Create.Column("BuscarArquivoRetornoPorNomeConfigurado")
                .OnTable(_nomeDaTabelaExtratoConfiguracao)
                .AsBool(tipoDeConexaoComBancoDeDados.EhHana)
                .Nullable()
                .WithDefaultValue(valorPadrao);
        }

        /// <summary>
        /// Removes exactly the three columns that Up created, each from the table it was added to.
        /// </summary>
        public override void Down()
        {
            Delete.Column("BuscarArquivoRetornoPagamentoPorNomeConfigurado")
                .FromTable(_nomeDaTabelaContratoDePagamento);

            Delete.Column("BuscarArquivoRetornoDdaPorNomeConfigurado")
                .FromTable(_nomeDaTabelaContratoDePagamento);

            Delete.Column("BuscarArquivoRetornoPorNomeConfigurado")
                .FromTable(_nomeDaTabelaExtratoConfiguracao);
        }
    }
}
