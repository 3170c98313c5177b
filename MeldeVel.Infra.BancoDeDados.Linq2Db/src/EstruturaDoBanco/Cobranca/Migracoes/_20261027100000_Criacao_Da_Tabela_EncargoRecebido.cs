/*
 * Creates, as a FluentMigrator migration, the table that records fines and interest received on a
 * billing title, and drops it on rollback. Up asks which database provider is in use, builds a
 * provider-specific default for the boolean column, and then defines the whole table in one chain.
 * The table gets an identity primary key, indexes on TituloId and Status, and columns linking the
 * charge to its title, bank return, fiscal document and apportionment. Down removes the same table
 * by the name computed once in the field.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    /// <summary>
    /// FluentMigrator orders migrations by this version number and runs Up only when the number is
    /// not yet recorded as applied.
    /// </summary>
    [Migration(20261027100000, "Criação da tabela [EncargoRecebido]")]
    public class _20261027100000_Criacao_Da_Tabela_EncargoRecebido : Migration
    {
        /// <summary>
        /// The name is built once per instance with the billing prefix and reused by Up, Down and
        /// the primary key and index names, so changing it renames every constraint as well.
        /// </summary>
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("EncargoRecebido");

        /// <summary>
        /// The provider is resolved before the table definition because the default of
        /// TituloAgrupado depends on it.
        /// </summary>
        public override void Up()
        {
            // Tabela que registra a multa/juros recebidos sobre um título de cobrança.
            var ctx = this.ResolveParaDb<ITiposDeConexaoComBancoDeDados>();
            // On HANA the default is emitted as the raw literal false, which RawSql keeps
            // unquoted, while other providers receive the number 0.
            object falsePorProvedor = ctx.EhHana ? RawSql.Insert("false") : 0;

            // Columns marked NotNullable carry no default, so every insert must supply them.
            // PercentualRateio is the only decimal given an explicit precision, (19, 6), which
            // keeps six fractional digits of the percentage.
            Create.Table(_nomeDaTabela)
                .WithColumn("Id").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_Id").Identity().NotNullable()


                .WithColumn("BPLId").AsInt32().NotNullable()
                .WithColumn("CNPJFilial").AsString(32).Nullable()


                // Origem/fonte deste encargo.
                .WithColumn("OrigemEncargo").AsInt32().NotNullable()


                // Vínculo com o título de cobrança.
                .WithColumn("TituloId").AsInt32().NotNullable().Indexed($"IDX_{_nomeDaTabela}_TituloId")
                .WithColumn("TipoTitulo").AsInt32().NotNullable()
                .WithColumn("NossoNumero").AsString(100).Nullable()

                // — E2E/txid (quando amarrável) —
                .WithColumn("TxId").AsString(100).Nullable()
                .WithColumn("EndToEndId").AsString(100).Nullable()                      // E2E do Pix

                .WithColumn("ContratoBancarioId").AsInt32().NotNullable()
                .WithColumn("Banco").AsString(50).Nullable()                            // Ex: ITAU_255, ITAU_341, BB

                .WithColumn("OrigemRetorno").AsInt32().NotNullable()                    // Lançamento RT do detalhe
                .WithColumn("ReferenciaRetorno").AsString(254).Nullable()

                .WithColumn("TituloAgrupado").AsBool(ctx.EhHana).WithDefaultValue(falsePorProvedor)
                .WithColumn("QtdDocumentos").AsInt32().NotNullable()                           // > 1 quando TituloAgrupado
                .WithColumn("DataPagamento").AsDateTime().Nullable()                             // Data do pagamento
                .WithColumn("DataCredito").AsDateTime().Nullable()
                .WithColumn("DataApuracao").AsDateTime().Nullable()
                .WithColumn("ValorOriginalTitulo").AsDecimal().NotNullable()
                .WithColumn("ValorPagoTitulo").AsDecimal().NotNullable()                // Valor TOTAL pago deste registro
                .WithColumn("ValorMultaJurosTitulo").AsDecimal().NotNullable()        // Total de multa+juros apurada

                .WithColumn("ValorMulta").AsDecimal().Nullable()
                .WithColumn("ValorJuros").AsDecimal().Nullable()
                .WithColumn("ValorDesconto").AsDecimal().NotNullable()
                .WithColumn("ValorAbatimento").AsDecimal().NotNullable()

                // — Documento fiscal de origem —
                .WithColumn("ObjType").AsString(20).Nullable()
                .WithColumn("DocEntry").AsInt32().NotNullable()                         // o vinculo exato com o documento
                .WithColumn("DocNum").AsInt32().NotNullable()
                .WithColumn("Serial").AsString(50).Nullable()                           // N serie documento fiscal
                .WithColumn("DocType").AsString(1).Nullable()
                .WithColumn("Modelo").AsInt32().NotNullable()
                .WithColumn("ChaveAcessoNFe").AsString(44).Nullable()
                .WithColumn("InstlmntID").AsInt32().NotNullable()
                .WithColumn("CardCode").AsString(50).Nullable()

                .WithColumn("NomeParceiro").AsString(100).Nullable()
                .WithColumn("CNPJCPFParceiro").AsString(32).Nullable()
                .WithColumn("ValorParcelaNoTitulo").AsDecimal().NotNullable()

                // — Componentes calculados por rateio —
                .WithColumn("PercentualRateio").AsDecimal(19, 6).NotNullable()         // %
                .WithColumn("ValorMultaJurosRateado").AsDecimal().NotNullable()
                .WithColumn("ORCTDocEntry").AsInt32().NotNullable()
                .WithColumn("Status").AsInt32().NotNullable().Indexed($"IDX_{_nomeDaTabela}_Status")
                .WithColumn("MotivoStatus").AsString(254).Nullable()

                .WithColumn("UsuarioAtualizacao").AsString(50).Nullable()
                .WithColumn("ChaveNFDebito").AsString(44).Nullable()
                .WithColumn("DocEntryNFDebito").AsInt32().Nullable()

                .WithColumn("DataCriacao").AsDateTime().NotNullable()
                .WithColumn("DataAtualizacao").AsDateTime().Nullable();
        }

        /// <summary>
        /// Down undoes Up when this version is rolled back.
        /// </summary>
        public override void Down()
        {
            // Dropping the table discards every stored row together with its primary key and both
            // indexes.
            Delete.Table(_nomeDaTabela);
        }
    }
}
