using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletos
{
    /// <summary>
    /// One line of the slip import CSV: a header line, then one slip a line with its columns in
    /// the order of BoletoCobracaImportacao, separated by ';'. Every column is read as text, since
    /// an empty cell may come as "NULL"; the reader converts them.
    /// </summary>
    [DelimitedRecord(";")]
    [IgnoreFirst(1)]
    [IgnoreEmptyLines]
    public class BoletoImportacaoCsvRegistro
    {
        [FieldQuoted('"', QuoteMode.OptionalForRead)]
        public string NossoNumero;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string Status;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string Situacao;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string DocOrigem;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string CodigoParceiro;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string ContratoBancario;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string CodigoEmpresa;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string CodigoMeioPagamento;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string VencimentoBoleto;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string DataDocumentoOrigem;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string CodigoParcela;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string ValorParcela;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string ValorCorrecao;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string JurosContratual;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string JurosMoraContrato;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string MultaContratual;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string ValorAbatimento;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string ValorDesconto;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string MultaAtraso;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string JurosMoraAtraso;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string OutrasTaxas;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string ValorDocumento;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string LinhaDigitavel;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string SerialNF;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string NumControle;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string TipoDocumento;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string ModalidadeCobranca;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string Observacoes;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string CodigoContaReceber;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string SituacaoManual;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string ParcelasAgrupadas;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string NumImpressao;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string NumEmailsEnviados;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string MoedaBoleto;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string MoedaEstrangeira;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string BoletoGeradoPor;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string NumBoletosEnviados;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string DanfesEnviados;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string NumXmlEnviados;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string BoletoSalvoServicoMeldeVel;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string NomeParceiro;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string ImpostoRetinoPagamento;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string DataGeracaoBoleto;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string Projeto;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string NomeFantasiaParceiro;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string CodigoAdiantamento;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string Uf;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string DataDeEnvio;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string LinhaDigitavelRecalculada;
        [FieldQuoted('"', QuoteMode.OptionalForRead)] [FieldOptional]
        public string TipoCobranca;
    }
}
