/*
 * Carries DDA data between the API and its callers. DdaDto bundles lists of Dda and Parcela
 * records with a partner, a contact, contract codes, flags, and a file name with its content.
 * DdaFiltroDto holds the combo option lists and a due-date range used for filtering. Both are
 * plain property bags with no logic, and their constructors only create lists so a new instance
 * can be added to without a null check.
 */
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.Parcelas;

namespace TortaRia.Web.API.ViewModels.DDAs
{
    public class DdaDto
    {
        /// <summary>
        /// Both lists start empty, so callers can add to them at once; Parceiro and ParceiroContato
        /// stay null until set.
        /// </summary>
        public DdaDto()
        {
            Ddas = new List<Dda>();
            Parcelas = new List<Parcela>();
        }
        public List<Dda> Ddas { get; set; }
        public List<Parcela> Parcelas { get; set; }
        public Parceiro Parceiro { get; set; }
        public ParceiroContato ParceiroContato { get; set; }
        public bool BuscarSoBeneficiario { get; set; }
        public int ChaveBoleto { get; set; }
        public int NumeroBoleto { get; set; }

        public string MotivoDeCancelamento { get; set; }
        public int CodigoDoContrato { get; set; }
        public int CodigoDoContratoVinculo { get; set; }
        public int BeneficiarioDePagamento { get; set; }
        public bool DescontoPorInstrucao { get; set; }
        public bool PermitirPagaBoletoMultaJuros { get; set; }
        public string Campo { get; set; }
        public TipoVinculoDdaEnum TipoDeVinculo { get; set; }
        public string NomeArquivo { get; set; }
        public string ConteudoArquivo { get; set; }
    }

    public class DdaFiltroDto
    {
        /// <summary>
        /// Four of the five lists are created here; TipoDeJuros is not, so it stays null unless a
        /// caller assigns it.
        /// </summary>
        public DdaFiltroDto()
        {
            Filiais = new List<DadosParaCombo>();
            Status = new List<DadosParaCombo>();
            Beneficiarios = new List<DadosParaCombo>();
            ItensDeFormulario = new List<DadosParaCombo>();
        }
        public List<DadosParaCombo> Filiais { get; set; }
        public List<DadosParaCombo> Status { get; set; }
        public List<DadosParaCombo> Beneficiarios { get; set; }
        public List<DadosParaCombo> TipoDeJuros { get; set; }
        public Parceiro Parceiro { get; set; }
        public int CodigoBeneficiarioPadrao { get; set; }
        public int CodigoContratoVinculo { get; set; }
        public string DescricaContratoVinculo { get; set; }
        public bool NaoUtilizarFuncionalidadeBoletosSap { get; set; }
        /// <summary>
        /// Nullable, so an unset bound stays null instead of becoming DateTime.MinValue.
        /// </summary>
        public DateTime? DataVencimentoInicio { get; set; }
        public DateTime? DataVencimentoFim { get; set; }
        public List<DadosParaCombo> ItensDeFormulario { get; set; }
    }
}
