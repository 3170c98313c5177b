/*
 * Adds three nullable string columns for return-file name templates, each up to 500 characters
 * with an empty-string default. Two go on the payment-contract table and one on the
 * statement-configuration table. Down drops all three.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Mapeamentos;
using System;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20260821170001, "Criação dos templates de nome do arquivo de retorno no contrato de pagamento e na configuração de extrato")]
    public class _20260821170001_Criacao_Campos_Template_Nome_Arquivo_Retorno_Van : FluentMigrator.Migration
    {
        /// <summary>
        /// Together with the next field, this gives the two target tables. Up and Down depend on
        /// both names matching.
        /// </summary>
        private readonly string _nomeDaTabelaContratoDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(ContratoDePagamentoMs.NomeDaTabela);
        private readonly string _nomeDaTabelaExtratoConfiguracao = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(ExtratoConfiguracaoMs.NomeDaTabela);

        /// <summary>
        /// Unlike the boolean flags in the previous migration, this one needs no HANA check,
        /// because the string type and the empty-string default are the same on every provider.
        /// </summary>
        public override void Up()
        {
            // Inserts that omit this column receive an empty string, not null.
            Create.Column("TemplateNomeArquivoRetornoPagamentoVan")
                .OnTable(_nomeDaTabelaContratoDePagamento)
                .AsString(500)
                .Nullable()
                .WithDefaultValue(string.Empty);

            // Same definition as the payment template, on the same contract table.
            Create.Column("TemplateNomeArquivoRetornoDdaVan")
                .OnTable(_nomeDaTabelaContratoDePagamento)
                .AsString(500)
                .Nullable()
                .WithDefaultValue(string.Empty);

            // This template lives on the statement-configuration table.
            Create.Column("TemplateNomeArquivoRetornoVan")
                .OnTable(_nomeDaTabelaExtratoConfiguracao)
                .AsString(500)
                .Nullable()
                .WithDefaultValue(string.Empty);
        }

        /// <summary>
        /// Each column is dropped from the table it was added to, and any template text it held is
        /// lost.
        /// </summary>
        public override void Down()
        {
            Delete.Column("TemplateNomeArquivoRetornoPagamentoVan")
                .FromTable(_nomeDaTabelaContratoDePagamento);

            Delete.Column("TemplateNomeArquivoRetornoDdaVan")
                .FromTable(_nomeDaTabelaContratoDePagamento);

            Delete.Column("TemplateNomeArquivoRetornoVan")
                .FromTable(_nomeDaTabelaExtratoConfiguracao);
        }
    }
}
