/*
 * Maps one row of IV_IB_ExtratoConfiguracaoCategoria through LinqToDB. Each coded field is stored
 * as an int column and exposed again through a NotColumn enum property whose getter and setter
 * cast both ways. The table holds numbers while callers can work with the enums.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using LinqToDB.Mapping;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{
    /// <summary>
    /// One statement category (the bank's code for a kind of entry) of a configuration: which way
    /// it moves money, what it posts and how it is reconciled. Its accounts and history rules are
    /// not mapped; the service loads them by CategoriaId.
    /// </summary>
    [Table(Name = "IV_IB_ExtratoConfiguracaoCategoria")]
    public class ExtratoConfiguracaoCategoria
    {
        /// <summary>
        /// Database-generated key of the row.
        /// </summary>
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int ConfiguracaoId { get; set; }
        [Column] public string CategoriaCodigo { get; set; }
        [Column] public string CategoriaDescricao { get; set; }
        /// <summary>
        /// Holds the ExtratoTipoOperacaoEnum value as a number; TipoOperacaoEnum is the typed view
        /// of it.
        /// </summary>
        [Column] public int TipoOperacao { get; set; }
        /// <summary>
        /// Not stored. Reading casts the int as it stands, so a number with no enum member comes
        /// back as that raw value instead of failing.
        /// </summary>
        [NotColumn]
        public ExtratoTipoOperacaoEnum TipoOperacaoEnum
        {
            get { return (ExtratoTipoOperacaoEnum)TipoOperacao; }
            set { TipoOperacao = (int)value; }
        }
        [Column] public int OrigemContaContabil { get; set; }
        /// <summary>
        /// Same int-to-enum cast over OrigemContaContabil; setting either property changes both.
        /// </summary>
        [NotColumn]
        public ExtratoOrigemDaContaContabilEnum OrigemDaContaContabilEnum
        {
            get { return (ExtratoOrigemDaContaContabilEnum)OrigemContaContabil; }
            set { OrigemContaContabil = (int)value; }
        }
        [Column] public string ContaContabil { get; set; }
        [Column] public string ContaContabilDescricao { get; set; }
        [Column] public int TipoLancamento { get; set; }
        [NotColumn]
        public ExtratoTipoLancamentoEnum TipoLancamentoEnum
        {
            get { return (ExtratoTipoLancamentoEnum)TipoLancamento; }
            set { TipoLancamento = (int)value; }
        }
        /// <summary>
        /// A [Column] without a name maps to the property's own name, so renaming this property
        /// changes the column it reads.
        /// </summary>
        [Column] public int CriterioDeConcilicao { get; set; }
        [NotColumn]
        public ExtratoCriterioConciliacaoEnum CriterioConciliacaoEnum
        {
            get { return (ExtratoCriterioConciliacaoEnum)CriterioDeConcilicao; }
            set { CriterioDeConcilicao = (int)value; }
        }
        [Column] public string Projeto { get; set; }
        [Column] public string Dimensao1 { get; set; }
        [Column] public string Dimensao2 { get; set; }
        [Column] public string Dimensao3 { get; set; }
        [Column] public string Dimensao4 { get; set; }
        [Column] public string Dimensao5 { get; set; }
        [Column] public int TransacaoIdentificada { get; set; }
        [NotColumn]
        public ExtratoTransacaoIdentificadaEnum TransacaoIdentificadaEnum
        {
            get { return (ExtratoTransacaoIdentificadaEnum)TransacaoIdentificada; }
            set { TransacaoIdentificada = (int)value; }
        }
        [Column] public string ContaTransitoria { get; set; }
        [Column] public string ContaTransitoriaDescricao { get; set; }
        [Column] public int ItemDeFormularioPadrao { get; set; }
        [Column] public string CodigoTransacao { get; set; }
        [Column] public int TipoGerarCreditoRegistroNaoIdentificado { get; set; }
        /// <summary>
        /// Typed view of TipoGerarCreditoRegistroNaoIdentificado, cast the same way.
        /// </summary>
        [NotColumn]
        public ExtratoGerarCreditoRegistroNaoIdentificadoEnum TipoGerarCreditoRegistroNaoIdentificadoEnum
        {
            get { return (ExtratoGerarCreditoRegistroNaoIdentificadoEnum)TipoGerarCreditoRegistroNaoIdentificado; }
            set { TipoGerarCreditoRegistroNaoIdentificado = (int)value; }
        }

        /// <summary>
        /// Starts as an empty list rather than null, and a row read from the table leaves it empty
        /// until it is filled.
        /// </summary>
        [NotColumn] public List<ExtratoConfiguracaoCategoriaConta> Contas { get; set; } = new List<ExtratoConfiguracaoCategoriaConta>();
        [NotColumn] public List<ExtratoConfiguracaoHistoricoContaContabil> HistoricoContaContabil { get; set; } = new List<ExtratoConfiguracaoHistoricoContaContabil>();
    }
}
