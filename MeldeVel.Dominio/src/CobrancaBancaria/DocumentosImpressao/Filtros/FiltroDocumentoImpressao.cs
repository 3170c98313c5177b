/*
 * Carries the search criteria for print documents: date ranges, partner, branch, serial,
 * payment-form and status lists, and flags for paging and for calls from the service. The
 * constructor replaces every list with an empty one, sets Processo to NaoInformado and sets
 * NumeroDeLinhas to zero. Single-value fields keep their type defaults, so a new filter starts
 * with empty lists rather than null ones.
 */
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros
{
    public class FiltroDocumentoImpressao
    {
        public FiltroDocumentoImpressao()
        {
            // The lists start empty, so callers can Add to them without a null check. A property
            // setter can still replace one with null.
            this.Tipos = new List<int>();
            this.Processo = ProcessoDoServicoEnum.NaoInformado;
            this.NumeroDeLinhas = 0;
            this.DocumentoIds = new List<int>();
            this.CodigosFilial = new List<int>();
            this.TiposDaFormaDePagamento = new List<MeiosDaFormaDePagamento>();
            this.NumerosSerial = new List<int>();
            this.ModeloNotas = new List<string>();
            this.ParceirosCodigos = new List<string>();
            this.DocStatus = new List<string>();
        }

        public List<int> Tipos { get; set; }
        public EmpresaLocal EmpresaLocal { get; set; }
        public String ParceiroCodigo { get; set; }
        /// <summary>
        /// Each date range is a pair of nullable bounds, and null leaves that bound unset.
        /// </summary>
        public DateTime? DataDocumentoInicial { get; set; }
        public DateTime? DataDocumentoFinal { get; set; }
        public DateTime? DataLancamentoInicial { get; set; }
        public DateTime? DataLancamentoFinal { get; set; }
        public DateTime? DataVencimentoInicial { get; set; }
        public DateTime? DataVencimentoFinal { get; set; }
        public List<int> DocumentoIds { get; set; }
        public int? NumeroSerial { get; set; }
        public int CodBoletoCriado { get; set; }
        /// <summary>
        /// This is backed by CodBoletoCriado, and the getter only casts the stored int. For
        /// example, CodBoletoCriado = 1 reads as whichever SimNaoEnum member has the value 1. An
        /// int with no matching member still casts without error.
        /// </summary>
        public SimNaoEnum BoletoCriado { get { return (SimNaoEnum)this.CodBoletoCriado; } set { this.CodBoletoCriado = (int)value; } }
        public ParametroModeloEnum ModeloEnum { get; set; }
        public string FormaDePagamento { get; set; }
        public String Projeto { get; set; }
        public bool ExibirParcelas { get; set; }
        public List<int> CodigosFilial { get; set; }
        public ParametroCobranca Parametros { get; set; }
        public bool ChamadoPeloServico { get; set; }
        public ProcessoDoServicoEnum Processo { get; set; }
        public int NumeroDeLinhas { get; set; }
        public bool EhLancamentoLcm { get; set; }
        public bool NaoExibirParcelaNaoGeradaBoleto { get; set; }
        public string NumeroDaRota { get; set; }
        public bool NaoBuscarSerialNfeNfse { get; set; }
        public string CodMunicipioEnderecoCobranca { get; set; }
        public string CodEstadoEnderecoCobranca { get; set; }
        public List<MeiosDaFormaDePagamento> TiposDaFormaDePagamento { get; set; }
        /// <summary>
        /// This list form sits beside the single nullable NumeroSerial, and nothing in this class
        /// links the two.
        /// </summary>
        public List<int> NumerosSerial { get; set; }
        public int CodigoVendendor { get; set; }
        public List<string> ModeloNotas { get; set; }
        public string GrupoDoParceiro { get; set; }
        public bool OrigemRenegociacao { get; set; }
        /// <summary>
        /// This list sits beside the single ParceiroCodigo string, and setting one does not change
        /// the other.
        /// </summary>
        public List<String> ParceirosCodigos { get; set; }
        public string NumeroNfeNfse { get; set; }
        public int StatusId { get; set; }
        public bool PreencherCombos { get; set; }
        public ComSaldoDaParcelaEnum ComSaldoDaParcela { get; set; }
        /// <summary>
        /// Holds status codes as strings and starts empty like the other lists.
        /// </summary>
        public List<String> DocStatus { get; set; }
    }
}
