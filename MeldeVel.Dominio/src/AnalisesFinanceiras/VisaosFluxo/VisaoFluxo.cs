/*
 * Maps one row of the IV_IB_VisaoFluxo table through LinqToDB attributes. Each enumerated setting
 * is kept as a stored int, paired with an unmapped typed property that casts to and from it. The
 * child lists carry no mapping, so LinqToDB neither reads nor writes them; they start empty and
 * stay empty until other code fills them. Setting a typed property changes its int column, so
 * either one can be used before a save.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.Enums;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    /// <summary>
    /// A saved cash-flow view: the period, interval and kind of analysis, and the filters whose
    /// rows live in the child lists (not mapped; the service loads them by VisaoFluxoId).
    /// </summary>
    [Table(Name = "IV_IB_VisaoFluxo")]
    public class VisaoFluxo
    {
        /// <summary>
        /// Identity key assigned by the database; an instance built in code holds zero, the int
        /// default, until a value is set.
        /// </summary>
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public string Descricao { get; set; }
        [Column] public bool Inativo { get; set; }
        /// <summary>
        /// Raw value behind TipoAnaliseEnum. The enum getter casts without checking, so an int with
        /// no named member reads back as that same number rather than failing.
        /// </summary>
        [Column] public int TipoAnalise { get; set; }
        [NotColumn]
        public TipoAnaliseFluxoFinanceiroEnum TipoAnaliseEnum
        {
            get { return (TipoAnaliseFluxoFinanceiroEnum)TipoAnalise; }
            set { TipoAnalise = (int)value; }
        }
        [Column] public int TipoIntervalo { get; set; }
        [NotColumn]
        public TipoIntervaloFluxoFinanceiroEnum TipoIntervaloEnum
        {
            get { return (TipoIntervaloFluxoFinanceiroEnum)TipoIntervalo; }
            set { TipoIntervalo = (int)value; }
        }
        [Column] public DateTime PeriodoInicio { get; set; }
        [Column] public DateTime PeriodoFinal { get; set; }
        /// <summary>
        /// Unlike its neighbours, TipoFluxo has no typed view and is used only as a plain int.
        /// </summary>
        [Column] public int TipoFluxo { get; set; }
        [Column] public int TipoMovimentoFluxo { get; set; }
        [NotColumn]
        public TipoMovimentoFluxoFinanceiroEnum TipoMovimentoFluxoEnum
        {
            get { return (TipoMovimentoFluxoFinanceiroEnum)TipoMovimentoFluxo; }
            set { TipoMovimentoFluxo = (int)value; }
        }
        /// <summary>
        /// Each flag here is stored on its own; nothing in this class ties a FiltrarPor flag to
        /// whether its matching list below holds rows.
        /// </summary>
        [Column] public bool FiltraFilial { get; set; }
        [Column] public int ConsideraContaCaixa { get; set; }
        [NotColumn]
        public ConsiderarContaCaixaFluxoFinanceiroEnum ConsideraContaCaixaEnum
        {
            get { return (ConsiderarContaCaixaFluxoFinanceiroEnum)ConsideraContaCaixa; }
            set { ConsideraContaCaixa = (int)value; }
        }
        [Column] public bool AgrupaFluxoPor { get; set; }
        [Column] public bool RestringirUsuario { get; set; }
        [Column] public bool FiltrarPorContaCaixa { get; set; }
        [Column] public bool FiltrarPorCategoriaFinanceira { get; set; }
        [Column] public bool FiltrarPorItensFluxoDeCaixa { get; set; }
        [Column] public bool FiltrarPorStatusDoBoleto { get; set; }
        [Column] public bool FiltrarPorSituacaoBoleto { get; set; }
        [Column] public bool FiltrarPorProjeto { get; set; }
        [Column] public bool FiltrarPorContasParaDesconsiderar { get; set; }
        [Column] public bool FiltrarPorTipoDeDocumento { get; set; }
        [Column] public bool SuprimirNivelConta { get; set; }

        /// <summary>
        /// The lists are created at construction, so callers can add to one without a null check;
        /// the setters can still replace any list, including with null.
        /// </summary>
        [NotColumn] public List<VisaoFluxoFilial> Filiais { get; set; } = new List<VisaoFluxoFilial>();
        [NotColumn] public List<VisaoFluxoCategoriaFinanceira> CategoriasFinanceira { get; set; } = new List<VisaoFluxoCategoriaFinanceira>();
        [NotColumn] public List<VisaoFluxoContaCaixa> ContasCaixa { get; set; } = new List<VisaoFluxoContaCaixa>();
        [NotColumn] public List<VisaoFluxoSituacaoBoleto> SituacoesBoleto { get; set; } = new List<VisaoFluxoSituacaoBoleto>();
        [NotColumn] public List<VisaoFluxoAgrupamento> Agrupamentos { get; set; } = new List<VisaoFluxoAgrupamento>();
        [NotColumn] public List<VisaoFluxoItemFluxo> ItemsFluxo { get; set; } = new List<VisaoFluxoItemFluxo>();
        [NotColumn] public List<VisaoFluxoProjeto> Projetos { get; set; } = new List<VisaoFluxoProjeto>();
        [NotColumn] public List<VisaoFluxoStatusBoleto> StatusBoleto { get; set; } = new List<VisaoFluxoStatusBoleto>();
        [NotColumn] public List<VisaoFluxoUsuario> Usuarios { get; set; } = new List<VisaoFluxoUsuario>();
        [NotColumn] public List<VisaoFluxoContasParaDesconsiderar> ContasParaDesconsiderar { get; set; } = new List<VisaoFluxoContasParaDesconsiderar>();
        [NotColumn] public List<VisaoFluxoTipoDeDocumento> TipoDeDocumentos { get; set; } = new List<VisaoFluxoTipoDeDocumento>();
    }
}
