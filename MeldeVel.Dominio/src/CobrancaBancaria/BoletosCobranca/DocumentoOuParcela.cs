/*
 * Holds one document, or one installment of it, as input to boleto processing: partner data,
 * amounts, dates, bank contract, notes and a status for each of the boleto, DANFE and XML. Two
 * properties are enum views over stored raw values: the document type is read back from an
 * integer, and the service item type from a string through an extension helper in both directions.
 * ParcelaId may hold the sentinel -1, which ObterZeroSeNaoForBuscarPorParcela turns into zero.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;
using MeldeVel.Dominio.Sbo.Documentos;
using System;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public class DocumentoOuParcela
    {
        /// <summary>
        /// Sentinel value for ParcelaId. In this class it is only read by
        /// ObterZeroSeNaoForBuscarPorParcela.
        /// </summary>
        public const int NaoBuscarPorParcela = -1;

        public int TipoDeDocumento { get; set; }

        /// <summary>
        /// Enum view over TipoDeDocumento, not separate state.
        /// </summary>
        public TipoDeDocumentoDeBoletoEnum TipoDeDocumentoEnum
        {
            // The getter drops the sign, so a stored -13 reads as the same enum member as 13. The
            // setter writes the enum's positive value, so a negative stored value does not survive
            // a round trip through this property.
            get => (TipoDeDocumentoDeBoletoEnum)Math.Abs(TipoDeDocumento);
            set => TipoDeDocumento = (int)value;
        }

        public int DocumentoId { get; set; }

        public int ParcelaId { get; set; }

        public int SequenciaId { get; set; }

        public string BancoDeDados { get; set; }

        public int EmpresaId { get; set; }

        public int FilialId { get; set; }

        public string ModeloDaNota { get; set; }

        public int TentativaDeGeracaoDeBoleto { get; set; }

        public string ParceiroCodigo { get; set; }

        public string ParceiroNome { get; set; }

        public string ParceiroFantasia { get; set; }

        public string SerieStr { get; set; }

        public string SerialDaNota { get; set; }
        
        public bool BoletoSalvoPeloServico { get; set; }
        
        public bool DanfeImpressoPeloServico { get; set; }
        
        public DateTime VencimentoDaParcela { get; set; }
        
        public ContratoBancario ContratoBancario { get; set; }
        
        public string FormaDePagamento { get; set; }
        
        public string Projeto { get; set; }
        
        /// <summary>
        /// The three status properties are independent, so the boleto, DANFE and XML steps each
        /// keep their own status.
        /// </summary>
        public StatusDoServicoEnum StatusBoletoEnum { get; set; }
        
        public StatusDoServicoEnum StatusDanfeEnum { get; set; }
        
        public StatusDoServicoEnum StatusXmlEnum { get; set; }
        
        public decimal ValorTotal { get; set; }
        
        public decimal ValorTotalFc { get; set; }
        
        public DateTime DataDocumento { get; set; }
        
        public DateTime DataLancamento { get; set; }

        /// <summary>
        /// The setter is internal, so only code in the same assembly can assign it, while anyone
        /// can read it.
        /// </summary>
        public int CondicaoDePagamentoCodigo { get; internal set; }

        public string Observacao { get; set; }

        public string MoedaCodigo { get; set; }

        public string EstadoUf { get; set; }

        public string NumeroNfse { get; set; }

        public string TipoDeItemServicoId { get; set; }

        public string QueryNfse { get; set; }

        public string LogErros { get; set; }

        public string UfCobranca { get; set; }

        public string CodigoMunicipioCobranca { get; set; }

        /// <summary>
        /// The stored form is the string TipoDeItemServicoId. This property converts on every
        /// access through TipoDeObjetosDoSapExtencao, with an overload for each direction.
        /// </summary>
        public TipoDeItemServicoEnum TipoDeItemServicoEnum
        {
            get => TipoDeObjetosDoSapExtencao.GetTipoDeItemServicoEnum(TipoDeItemServicoId);
            set => TipoDeItemServicoId = TipoDeObjetosDoSapExtencao.GetTipoDeItemServicoEnum(value);
        }

        public string BeneficiarioFinalCodigo { get; set; }

        public string BeneficiarioFinalNome { get; set; }

        /// <summary>
        /// Only the sentinel is mapped: -1 becomes 0, any other value is returned unchanged. For
        /// example, 3 stays 3, and -2 also stays -2.
        /// </summary>
        public int ObterZeroSeNaoForBuscarPorParcela()
        {
            return ParcelaId == NaoBuscarPorParcela ? 0 : ParcelaId;
        }

        public string InscricaoParceiro { get; set; }

        public bool BloqueioDePagamento { get; set; }

        public string ObservacaoAbertura { get; set; }

        public string ObservacaoEncerramento { get; set; }

        public bool PdfModelo2122Gerado { get; set; }

        public decimal TotalImpostoRetidoNoPagamento { get; set; }

        public string InformacaoCobranca { get; set; }

        public decimal TaxaMoeda { get; set; }

        public string NumeroDaFatura { get; set; }

        public string ContaControle { get; set; }

        public string ContaControleNome { get; set; }

        public bool EhDocumentoRenegociacao { get; set; }

        public decimal ValoDesconto { get; set; }

        public int ModeloId { get; set; }

        public string FormaDePagamentoDaParcela{ get; set; }

        public decimal SaldoDaParcelaFc { get; set; }

        public decimal SaldoDocumentoFc { get; set; }
    }
}
