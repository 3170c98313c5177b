/*
 * LinqToDB maps each imported slip to IV_IB_BoletosImportacaoLinha, and columns without a name
 * take the property name. A line is created from a CSV record, gets a validation situation and
 * log, and is later copied into a collection slip. CodigoImportacaoBoleto ties it to its header.
 */
using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos
{
    /// <summary>
    /// One slip of an imported file, with the values it is to be created with and the result of
    /// its validation.
    /// </summary>
    [Table(Name = "IV_IB_BoletosImportacaoLinha")]
    public class BoletosImportacaoLinha
    {
        /// <summary>
        /// Identity column: new lines are inserted with 0 and the database assigns the value.
        /// </summary>
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        /// <summary>
        /// Also shown in the progress message while the line is validated.
        /// </summary>
        [Column] public string NossoNumero { get; set; }
        [Column] public int Status { get; set; }
        [Column] public int Situacao { get; set; }
        [Column] public int DocOrigem { get; set; }
        [Column] public string CodigoParceiro { get; set; }
        [Column] public int ContratoBancario { get; set; }
        [Column] public int CodigoEmpresa { get; set; }
        [Column] public string CodigoMeioPagamento { get; set; }
        /// <summary>
        /// Nullable dates stay null when the file has none; on conversion to a collection slip,
        /// null becomes DateTime.MinValue.
        /// </summary>
        [Column] public DateTime? VencimentoBoleto { get; set; }
        /// <summary>
        /// Feeds both the posting date and the document date of the collection slip.
        /// </summary>
        [Column] public DateTime? DataDocumentoOrigem { get; set; }
        [Column] public int CodigoParcela { get; set; }
        [Column] public decimal ValorParcela { get; set; }
        [Column] public decimal ValorCorrecao { get; set; }
        [Column] public decimal JurosContratual { get; set; }
        [Column] public decimal JurosMoraContrato { get; set; }
        [Column] public decimal MultaContratual { get; set; }
        [Column] public decimal ValorAbatimento { get; set; }
        [Column] public decimal ValorDesconto { get; set; }
        [Column] public decimal MultaAtraso { get; set; }
        [Column] public decimal JurosMoraAtraso { get; set; }
        [Column] public decimal OutrasTaxas { get; set; }
        [Column] public decimal ValorDocumento { get; set; }
        [Column] public string LinhaDigitavel { get; set; }
        [Column] public string SerialNF { get; set; }
        [Column] public string NumControle { get; set; }
        [Column] public int TipoDocumento { get; set; }
        [Column] public int ModalidadeCobranca { get; set; }
        [Column] public string Observacoes { get; set; }
        [Column] public int CodigoContaReceber { get; set; }
        [Column] public bool SituacaoManual { get; set; }
        [Column] public bool ParcelasAgrupadas { get; set; }
        [Column] public int NumImpressao { get; set; }
        [Column] public int NumEmailsEnviados { get; set; }
        [Column] public string MoedaBoleto { get; set; }
        [Column] public bool MoedaEstrangeira { get; set; }
        [Column] public int BoletoGeradoPor { get; set; }
        [Column] public int NumBoletosEnviados { get; set; }
        [Column] public int DanfesEnviados { get; set; }
        [Column] public int NumXmlEnviados { get; set; }
        [Column] public bool BoletoSalvoServicoMeldeVel { get; set; }
        [Column] public string NomeParceiro { get; set; }
        [Column] public decimal ImpostoRetinoPagamento { get; set; }
        [Column] public DateTime? DataGeracaoBoleto { get; set; }
        [Column] public string Projeto { get; set; }
        [Column] public string NomeFantasiaParceiro { get; set; }
        [Column] public int CodigoAdiantamento { get; set; }
        [Column] public string Uf { get; set; }
        [Column] public DateTime? DataDeEnvio { get; set; }
        /// <summary>
        /// Stored as text: "Y" when the imported flag is true and "N" otherwise, and read back as
        /// true only for exactly "Y".
        /// </summary>
        [Column] public string LinhaDigitavelRecalculada { get; set; }
        /// <summary>
        /// Backing integer for SituacaoImportacaoEnum: it starts EmAberto, and validation sets
        /// Validado or NaoValidado.
        /// </summary>
        [Column] public int SituacaoImportacao { get; set; }
        /// <summary>
        /// Holds the messages of the failed rules joined by newlines, and is null when the line
        /// passed.
        /// </summary>
        [Column] public string LogValidacao { get; set; }
        /// <summary>
        /// Code of the owning BoletosImportacao; lookups and grouping match lines to their import
        /// through it.
        /// </summary>
        [Column] public int CodigoImportacaoBoleto { get; set; }
        [Column] public int TipoCobranca { get; set; }
        [Column] public int EmpresaIdDocumento { get; set; }
        [Column] public string InscricaoParceiro { get; set; }
        [Column] public string BeneficiarioFinalCodigo { get; set; }
        [Column] public string BeneficiarioFinalNome { get; set; }
        [Column] public string NumeroNfse { get; set; }
        [Column] public string UfCobranca { get; set; }
        [Column] public string CodigoMunicipioCobranca { get; set; }
        [Column] public string QrCodePix { get; set; }
        [Column] public string LinkUrlPix { get; set; }
        [Column] public string QueryNfse { get; set; }
        [Column] public string TxIdPix { get; set; }
        [Column] public int CondicaoDePagamentoCodigo { get; set; }
        [Column] public string InformacaoCobranca { get; set; }

        /// <summary>
        /// Cast view over SituacaoImportacao; only the integer is stored, so setting this property
        /// changes the column value.
        /// </summary>
        [NotColumn]
        public SituacaoBoletoImportacaoEnum SituacaoImportacaoEnum
        {
            get => (SituacaoBoletoImportacaoEnum)SituacaoImportacao;
            set => SituacaoImportacao = (int)value;
        }
    }
}
