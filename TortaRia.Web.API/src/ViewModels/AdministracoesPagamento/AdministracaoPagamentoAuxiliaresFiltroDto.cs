/*
 * Holds the option lists and single settings that a payment-administration filter is filled from.
 * The constructor creates twelve of the thirteen DadosParaCombo lists empty. The remaining members
 * stay at their defaults until a caller assigns them: the other list, the Parametro, the
 * SboDimensao values, the enum, the string and the flag.
 */
using System.Collections.Generic;

using TortaRia.Web.API.ViewModels.Auxiliares;

using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;

namespace TortaRia.Web.API.ViewModels.AdministracoesPagamento
{
    public class AdministracaoPagamentoAuxiliaresFiltroDto
    {
        /// <summary>
        /// Creating the lists up front lets callers add to them without a null check. An option set
        /// that nobody fills therefore shows up as an empty list, not null.
        /// </summary>
        public AdministracaoPagamentoAuxiliaresFiltroDto()
        {
            Filiais = new List<DadosParaCombo>();
            FormasPagamento = new List<DadosParaCombo>();
            GruposParceiro = new List<DadosParaCombo>();
            Projetos = new List<DadosParaCombo>();
            CentrosDeCusto1 = new List<DadosParaCombo>();
            CentrosDeCusto2 = new List<DadosParaCombo>();
            CentrosDeCusto3 = new List<DadosParaCombo>();
            CentrosDeCusto4 = new List<DadosParaCombo>();
            CentrosDeCusto5 = new List<DadosParaCombo>();
            TiposDePagamento = new List<DadosParaCombo>();
            Situacao = new List<DadosParaCombo>();
            Status = new List<DadosParaCombo>();
        }
        public List<DadosParaCombo> Filiais { get; set; }
        public List<DadosParaCombo> FormasPagamento { get; set; }
        public List<DadosParaCombo> GruposParceiro { get; set; }
        public List<DadosParaCombo> Projetos { get; set; }
        public List<DadosParaCombo> CentrosDeCusto1 { get; set; }
        public List<DadosParaCombo> CentrosDeCusto2 { get; set; }
        public List<DadosParaCombo> CentrosDeCusto3 { get; set; }
        public List<DadosParaCombo> CentrosDeCusto4 { get; set; }
        public List<DadosParaCombo> CentrosDeCusto5 { get; set; }
        /// <summary>
        /// DataVencimentos is a plain string, not a list or a date, so any format it carries is set
        /// by whoever fills it.
        /// </summary>
        public string DataVencimentos { get; set; }
        /// <summary>
        /// TiposJurosParcela is the one list the constructor leaves out, so it is null until
        /// assigned and must be checked before adding to it.
        /// </summary>
        public List<DadosParaCombo> TiposJurosParcela { get; set; }
        public Parametro ParametroPagamento { get; set; }
        public List<DadosParaCombo> TiposDePagamento { get; set; }
        public List<DadosParaCombo> Situacao { get; set; }
        public List<DadosParaCombo> Status { get; set; }
        public bool EhParaExibirPagamentoOnline { get; set; }
        public TiposDeMeioPagamento TipoTransferenciaEntreContas { get; set; }
        /// <summary>
        /// CentroCusto1 to CentroCusto5 hold one SboDimensao each, next to the CentrosDeCusto1 to
        /// CentrosDeCusto5 lists. The class itself does not tie a dimension to the list with the
        /// same number.
        /// </summary>
        public SboDimensao CentroCusto1 { get; set; }
        public SboDimensao CentroCusto2 { get; set; }
        public SboDimensao CentroCusto3 { get; set; }
        public SboDimensao CentroCusto4 { get; set; }
        public SboDimensao CentroCusto5 { get; set; }
    }
}
