/*
 * Creates the table for imported boleto lines, and drops it again when this migration is rolled
 * back. FluentMigrator runs migrations in the order of the version number given in the attribute
 * and records which versions it has applied. Up and Down both use the same computed table name, so
 * a rollback removes exactly the table that Up created.
 */
using System;
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes
{
    [Migration(20190408160230, "Criação tabela ImportacaoBoletosLinha")]
    public class _20190408160230_Criancao_Tabela_Importacao_Boletos_Linha : Migration
    {
        /// <summary>
        /// The name is computed once per migration instance by the shared prefix helper, so Up,
        /// Down and the primary key name always agree; for a table name T the key becomes PK_T.
        /// </summary>
        private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("BoletosImportacaoLinha");

        public override void Up()
        {
            // Situacao and DocOrigem are the only columns without Nullable(), so FluentMigrator
            // creates them as NOT NULL and every insert must supply both. Codigo is an identity
            // column, so the database generates its values. NossoNumero and CodigoParceiro use
            // AsString, which maps to a Unicode type, while the other text columns use
            // AsAnsiString and are non-Unicode. CodigoImportacaoBoleto and the other Codigo
            // columns are plain integers; no foreign key is declared here, so the database does
            // not check what they point to.
            Create.Table(_nomeDaTabela)
            .WithColumn("Codigo").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_Id").Identity().Nullable()
            .WithColumn("NossoNumero").AsString(200).Nullable()
            .WithColumn("Status").AsInt32().Nullable()
            .WithColumn("Situacao").AsInt32()
            .WithColumn("DocOrigem").AsInt32() 
            .WithColumn("CodigoParceiro").AsString(150).Nullable()
            .WithColumn("ContratoBancario").AsInt32().Nullable()
            .WithColumn("CodigoEmpresa").AsInt32().Nullable()
            .WithColumn("CodigoMeioPagamento").AsAnsiString(100).Nullable()
            .WithColumn("VencimentoBoleto").AsDateTime().Nullable()
            .WithColumn("DataDocumentoOrigem").AsDateTime().Nullable()
            .WithColumn("CodigoParcela").AsInt32().Nullable()
            .WithColumn("ValorParcela").AsDecimal().Nullable()
            .WithColumn("ValorCorrecao").AsDecimal().Nullable()
            .WithColumn("JurosContratual").AsDecimal().Nullable()
            .WithColumn("JurosMoraContrato").AsDecimal().Nullable()
            .WithColumn("MultaContratual").AsDecimal().Nullable()
            .WithColumn("ValorAbatimento").AsDecimal().Nullable()
            .WithColumn("ValorDesconto").AsDecimal().Nullable()
            .WithColumn("MultaAtraso").AsDecimal().Nullable()
            .WithColumn("JurosMoraAtraso").AsDecimal().Nullable()
            .WithColumn("OutrasTaxas").AsDecimal().Nullable()
            .WithColumn("ValorDocumento").AsDecimal().Nullable()
            .WithColumn("LinhaDigitavel").AsAnsiString(200).Nullable()
            .WithColumn("SerialNF").AsAnsiString(100).Nullable()
            .WithColumn("NumControle").AsAnsiString(100).Nullable()
            .WithColumn("TipoDocumento").AsInt32().Nullable()
            .WithColumn("ModalidadeCobranca").AsInt32().Nullable()
            .WithColumn("Observacoes").AsAnsiString(4000).Nullable()
            .WithColumn("CodigoContaReceber").AsInt32().Nullable()
            .WithColumn("SituacaoManual").AsBool().Nullable()
            .WithColumn("ParcelasAgrupadas").AsBool().Nullable()
            .WithColumn("NumImpressao").AsInt32().Nullable()
            .WithColumn("NumEmailsEnviados").AsInt32().Nullable()
            .WithColumn("MoedaBoleto").AsAnsiString(10).Nullable()
            .WithColumn("MoedaEstrangeira").AsBool().Nullable()
            .WithColumn("BoletoGeradoPor").AsInt32().Nullable()
            .WithColumn("NumBoletosEnviados").AsInt32().Nullable()
            .WithColumn("DanfesEnviados").AsInt32().Nullable()
            .WithColumn("NumXmlEnviados").AsInt32().Nullable()
            .WithColumn("BoletoSalvoServicoMeldeVel").AsBool().Nullable()
            .WithColumn("NomeParceiro").AsAnsiString(255).Nullable()
            .WithColumn("ImpostoRetinoPagamento").AsDecimal().Nullable()
            .WithColumn("DataGeracaoBoleto").AsDateTime().Nullable()
            .WithColumn("Projeto").AsAnsiString(255).Nullable()
            .WithColumn("NomeFantasiaParceiro").AsAnsiString(255).Nullable()
            .WithColumn("CodigoAdiantamento").AsInt32().Nullable()
            .WithColumn("Uf").AsAnsiString(10).Nullable()
            .WithColumn("DataDeEnvio").AsDateTime().Nullable()
            .WithColumn("LinhaDigitavelRecalculada").AsAnsiString(200).Nullable()
            .WithColumn("SituacaoImportacao").AsInt32().Nullable()
            .WithColumn("LogValidacao").AsAnsiString(4000).Nullable()
            .WithColumn("CodigoImportacaoBoleto").AsInt32().Nullable();
        }

        public override void Down()
        {
            // Dropping the table also discards every imported line stored in it, so this step
            // cannot be undone by running Up again.
            Delete.Table(_nomeDaTabela);
        }

    }
}
