/*
 * Builds the payment table in one FluentMigrator step: Up creates it with an identity key and
 * makes every other column nullable, and Down drops it. The table name is computed once from the
 * payment mapping's table name through the prefix helper and shared as an internal static field,
 * so code in this assembly that refers to the table uses the very same name. Up does not check
 * whether the table exists, so it relies on the runner's version record to apply it only once per
 * database; on a database that already has the table, the create statement fails.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Mapeamentos;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    /// <summary>
    /// Creates the table of the payments (IV_IB_Pagamento) that the payment administration keeps:
    /// the bill or transfer to pay, its bank, partner, amounts and the SAP documents it settles. The
    /// columns that later migrations add are left to them.
    /// </summary>
    [Migration(201503161402)]
    public class _201503161402_Criacao_da_Tabela_de_Pagamento : Migration
    {
        /// <summary>
        /// Static and initialized once per application domain, before any instance runs Up or Down,
        /// so both steps and any other reader in the assembly see the same prefixed name.
        /// </summary>
        internal static readonly string PagamentoTable = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(PagamentoMs.NomeDaTabela);

        /// <summary>
        /// Up only declares the expressions; the FluentMigrator runner executes them after Up
        /// returns, in the order they were declared.
        /// </summary>
        public override void Up()
        {
            // Codigo is a 64-bit identity, so the database assigns it on insert and callers never
            // supply it; its constraint is named PK_ plus the table name plus _Codigo. Every other
            // column is nullable, so a row can be stored with any subset of fields filled, and the
            // AsBool flags may hold null besides true and false. Decimal(19, 6) keeps 19 digits, 6
            // of them after the point, which leaves 13 before it: 1234567890123.123456 fits, but
            // 12345678901234.5 does not. Text columns take 254 characters by default. The QR code
            // payload gets 4000, the link, note, purpose and cost-centre fields get 500, and the
            // invoice number gets 100.
            Create.Table(PagamentoTable)
                .WithColumn("Codigo").AsInt64().PrimaryKey("PK_" + PagamentoTable + "_Codigo").Identity()
                .WithColumn("BoletoId").AsInt64().Nullable()
                .WithColumn("BoletoSituacao").AsInt32().Nullable()
                .WithColumn("CodigoDoContrato").AsInt32().Nullable()
                .WithColumn("QuantidadeAssinaturas").AsInt32().Nullable()
                .WithColumn("CodigoBarras").AsString(254).Nullable()
                .WithColumn("LinhaDigitavel").AsString(254).Nullable()
                .WithColumn("TipoContaFornecedor").AsInt32().Nullable()
                .WithColumn("TipoChavePix").AsInt32().Nullable()
                .WithColumn("ChavePix").AsString(254).Nullable()
                .WithColumn("QrCodePix").AsString(4000).Nullable()
                .WithColumn("TxIdPix").AsString(254).Nullable()
                .WithColumn("LinkUrlPix").AsString(500).Nullable()
                .WithColumn("Observacao").AsString(500).Nullable()
                .WithColumn("NossoNumeroBanco").AsString(254).Nullable()
                .WithColumn("AutenticacaoPagamento").AsString(254).Nullable()
                .WithColumn("TipoMeioPagamento").AsInt32().Nullable()
                .WithColumn("TipoTransf").AsInt32().Nullable()
                .WithColumn("CodigoBanco").AsString(254).Nullable()
                .WithColumn("TipoBoleto").AsInt32().Nullable()
                .WithColumn("NumeroDoDocumento").AsString(254).Nullable()
                .WithColumn("Vencimento").AsDateTime().Nullable()
                .WithColumn("ValorDoBoleto").AsDecimal(19, 6).Nullable()
                .WithColumn("CodigoContaDoForn").AsInt32().Nullable()
                .WithColumn("NumeroDaConta").AsString(254).Nullable()
                .WithColumn("NumeroDaAgencia").AsString(254).Nullable()
                .WithColumn("FormaPagtoBanco").AsInt32().Nullable()
                .WithColumn("SegmentoDoBoleto").AsInt32().Nullable()
                .WithColumn("TipoDePagamento").AsInt32().Nullable()
                .WithColumn("FilialId").AsInt32().Nullable()
                .WithColumn("ParceiroCodigo").AsString(254).Nullable()
                .WithColumn("ParceiroNome").AsString(254).Nullable()
                .WithColumn("FormaDePagamento").AsString(254).Nullable()
                .WithColumn("FormaDePagamentoNome").AsString(254).Nullable()
                .WithColumn("TotalPagamento").AsDecimal(19, 6).Nullable()
                .WithColumn("DataCriacao").AsDateTime().Nullable()
                .WithColumn("ContaPagarId").AsInt32().Nullable()
                .WithColumn("StatusId").AsInt32().Nullable()
                .WithColumn("Usuario").AsString(254).Nullable()
                .WithColumn("Moeda").AsString(254).Nullable()
                .WithColumn("GrupoParceiro").AsInt32().Nullable()
                .WithColumn("Projeto").AsString(254).Nullable()
                .WithColumn("ProtocoloPagamentoOnline").AsString(254).Nullable()
                .WithColumn("VlDescAntecip1").AsDecimal(19, 6).Nullable()
                .WithColumn("PrcDescAntecip1").AsDecimal(19, 6).Nullable()
                .WithColumn("VlDescAntecip2").AsDecimal(19, 6).Nullable()
                .WithColumn("PrcDescAntecip2").AsDecimal(19, 6).Nullable()
                .WithColumn("Finalidade").AsString(500).Nullable()
                .WithColumn("VlDaTransferencia").AsDecimal(19, 6).Nullable()
                .WithColumn("CodigoDaReceita").AsString(254).Nullable()
                .WithColumn("IdentificadorFgts").AsString(254).Nullable()
                .WithColumn("VlrPrincipDarf").AsDecimal(19, 6).Nullable()
                .WithColumn("VlrMultaDarf").AsDecimal(19, 6).Nullable()
                .WithColumn("VlrJuroDarf").AsDecimal(19, 6).Nullable()
                .WithColumn("DtReferenciaDarf").AsDateTime().Nullable()
                .WithColumn("ItemDeFormulario").AsInt32().Nullable()
                .WithColumn("BeneficPag").AsInt32().Nullable()
                .WithColumn("CnpjContribuinte").AsString(254).Nullable()
                .WithColumn("TipoIdentificacaoContribuite").AsInt32().Nullable()
                .WithColumn("DividaAtivaEtiqueta").AsInt32().Nullable()
                .WithColumn("NumeroParcelaNotificacao").AsString(254).Nullable()
                .WithColumn("BoletoMultaJuros").AsBool().Nullable()
                .WithColumn("DataDaTransf").AsDateTime().Nullable()
                .WithColumn("ValorOutraEntidade").AsDecimal(19, 6).Nullable()
                .WithColumn("CentrosDeCusto").AsString(500).Nullable()
                .WithColumn("IdentificacaoJudicial").AsString(254).Nullable()
                .WithColumn("DonoTitular").AsInt32().Nullable()
                .WithColumn("DonoTitularNome").AsString(254).Nullable()
                .WithColumn("PermitirRiscoSacado").AsBool().Nullable()
                .WithColumn("DataCriacaoPagamento").AsDateTime().Nullable()
                .WithColumn("NumeroDaNota").AsString(100).Nullable()
                .WithColumn("SerieStr").AsString(254).Nullable()
                .WithColumn("DataReferenciaNota").AsDateTime().Nullable()
                .WithColumn("PaisDoBanco").AsString(254).Nullable()
                .WithColumn("Banco").AsString(254).Nullable()
                .WithColumn("Agencia").AsString(254).Nullable()
                .WithColumn("ContaCorrente").AsString(254).Nullable()
                .WithColumn("RestrigirProjeto").AsBool().Nullable()
                .WithColumn("AtribuirProjetoDocumentoPagamento").AsBool().Nullable()
                .WithColumn("TotalMoedaEstrangeira").AsDecimal(19, 6).Nullable()
                .WithColumn("TipoInscricaoTerceiro").AsInt32().Nullable()
                .WithColumn("InscricaoTerceiro").AsString(254).Nullable()
                .WithColumn("NomeDoTerceiro").AsString(254).Nullable()
                .WithColumn("Operacao").AsString(254).Nullable()
                .WithColumn("NumeroDaFatura").AsString(254).Nullable();
        }

        /// <summary>
        /// Drops the table together with every payment row in it. Like Up, Down makes no existence
        /// check, so it expects the table to be there.
        /// </summary>
        public override void Down()
        {
            Delete.Table(PagamentoTable);
        }
    }
}
