/*
 * Plain property bag for one imported collection slip, with no behaviour; importing code sets and
 * reads its values. Amounts are decimal, counters and codes are int, and several identifiers are
 * strings, which keeps any leading zeros intact. Unset int and decimal properties read as zero and
 * unset bools read as false, so a missing value looks the same as a real zero. The DateTime?
 * properties are the exception: they stay null when nothing sets them.
 */
using System;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletos
{
    public class BoletoCobracaImportacao
    {
        public string NossoNumero { get; set; }
        public int Status { get; set; }
        public int Situacao { get; set; }
        public int DocOrigem { get; set; }
        public string CodigoParceiro { get; set; }
        public int ContratoBancario { get; set; }
        public int CodigoEmpresa { get; set; }
        public string CodigoMeioPagamento { get; set; }
        /// <summary>
        /// Nullable, so a slip with no due date keeps null rather than DateTime.MinValue; the other
        /// DateTime? properties behave the same way.
        /// </summary>
        public DateTime? VencimentoBoleto { get; set; }
        public DateTime? DataDocumentoOrigem { get; set; }
        public int CodigoParcela { get; set; }
        /// <summary>
        /// Money values such as this one are decimal, so cents are stored exactly instead of being
        /// rounded as with binary floating point.
        /// </summary>
        public decimal ValorParcela { get; set; }
        public decimal ValorCorrecao { get; set; }
        public decimal JurosContratual { get; set; }
        public decimal JurosMoraContrato { get; set; }
        public decimal MultaContratual { get; set; }
        public decimal ValorAbatimento { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal MultaAtraso { get; set; }
        public decimal JurosMoraAtraso { get; set; }
        public decimal OutrasTaxas { get; set; }
        public decimal ValorDocumento { get; set; }
        public string LinhaDigitavel { get; set; }
        public string SerialNF { get; set; }
        public string NumControle { get; set; }
        public int TipoDocumento { get; set; }
        public int ModalidadeCobranca { get; set; }
        public string Observacoes { get; set; }
        public int CodigoContaReceber { get; set; }
        public bool SituacaoManual { get; set; }
        public bool ParcelasAgrupadas { get; set; }
        public int NumImpressao { get; set; }
        public int NumEmailsEnviados { get; set; }
        public string MoedaBoleto { get; set; }
        public bool MoedaEstrangeira { get; set; }
        public int BoletoGeradoPor { get; set; }
        public int NumBoletosEnviados { get; set; }
        public int DanfesEnviados { get; set; }
        public int NumXmlEnviados { get; set; }
        public bool BoletoSalvoServiçoMeldeVel { get; set; }
        public string NomeParceiro { get; set; }
        public decimal ImpostoRetinoPagamento { get; set; }
        public DateTime? DataGeracaoBoleto { get; set; }
        public string Projeto { get; set; }
        public string NomeFantasiaParceiro { get; set; }
        public int CodigoAdiantamento { get; set; }
        public string Uf { get; set; }
        public DateTime? DataDeEnvio { get; set; }
        public bool LinhaDigitavelRecalculada { get; set; }
        public int TipoCobranca { get; set; }
        public int EmpresaIdDocumento { get; set; }
        public string InscricaoParceiro { get; set; }
        public string BeneficiarioFinalCodigo { get; set; }
        public string BeneficiarioFinalNome { get; set; }
        public string NumeroNfse { get; set; }
        /// <summary>
        /// Only code inside this assembly can assign this property; outside callers can read it but
        /// not set it, unlike the other properties here.
        /// </summary>
        public string UfCobranca { get; internal set; }
        public string CodigoMunicipioCobranca { get; set; }
        public string QrCodePix { get; set; }
        public string LinkUrlPix { get; set; }
        public string QueryNfse { get; set; }
        public string TxIdPix { get; set; }
        public int CondicaoDePagamentoCodigo { get; set; }
        public string InformacaoCobranca { get; set; }
    }
}
