/*
 * Maps one row of IV_IB_ExtratoProcessamentoLinha for LinqToDB. The row holds the statement data
 * the bank sent, the codes used to identify and post it, and the SAP references and error state of
 * its reconciliation. Several classifications are stored as int columns and exposed through
 * [NotColumn] enum properties that cast to and from that same int. The two views therefore always
 * agree, and only the int reaches the database. Display texts and the matched SAP transaction live
 * only on the object in memory and are never persisted.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    /// <summary>
    /// One entry of an imported statement: the bank's data, how it was identified and posted, and
    /// where it stands in the SAP reconciliation.
    /// </summary>
    [Table(Name = "IV_IB_ExtratoProcessamentoLinha")]
    public class ExtratoProcessamentoLinha
    {
        /// <summary>
        /// The database assigns this identity value on insert; a new object holds 0 until then.
        /// </summary>
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int ProcessamentoId { get; set; }
        [Column] public int CodigoDaFilial { get; set; }
        [Column] public string Convenio { get; set; }
        /// <summary>
        /// DataContabil and DataLancamento are non-nullable, so a date that is never set is
        /// DateTime.MinValue rather than NULL.
        /// </summary>
        [Column] public DateTime DataContabil { get; set; }
        [Column] public DateTime DataLancamento { get; set; }
        [Column] public string Banco { get; set; }
        [Column] public string Agencia { get; set; }
        [Column] public string Conta { get; set; }
        [Column] public int TipoDeInscricao { get; set; }
        /// <summary>
        /// LinqToDB ignores this property: the getter casts TipoDeInscricao and the setter writes
        /// it back, so the int column is the single stored value. An int with no matching member
        /// still casts without error; for example, 9 reads back as (ExtratoTipoDeInscricaoEnum)9
        /// and equals no named member. The other *Enum properties below follow the same pattern.
        /// </summary>
        [NotColumn]
        public ExtratoTipoDeInscricaoEnum TipoDeInscricaoEnum
        {
            get { return (ExtratoTipoDeInscricaoEnum)TipoDeInscricao; }
            set { TipoDeInscricao = (int)value; }
        }
        [Column] public string NumeroDaInscricao { get; set; }
        [Column] public string Documento { get; set; }
        [Column] public string NumeroLancamento { get; set; }
        [Column] public string Categoria { get; set; }
        [Column] public string Historico { get; set; }
        [Column] public string Ocorrencia { get; set; }
        [Column] public decimal ValorLancamento { get; set; }
        [Column] public string BancoOrigem { get; set; }
        [Column] public string AgenciaOrigem { get; set; }
        [Column] public string ContaOrigem { get; set; }
        [Column] public int TipoDeOperacao { get; set; }
        [NotColumn]
        public ExtratoTipoOperacaoEnum TipoDeOperacaoEnum
        {
            get { return (ExtratoTipoOperacaoEnum)TipoDeOperacao; }
            set { TipoDeOperacao = (int)value; }
        }
        [Column] public int TipoDeLancamento { get; set; }
        [NotColumn]
        public ExtratoTipoLancamentoEnum TipoDeLancamentoEnum
        {
            get { return (ExtratoTipoLancamentoEnum)TipoDeLancamento; }
            set { TipoDeLancamento = (int)value; }
        }
        [Column] public string ContaContabil { get; set; }
        /// <summary>
        /// Stored as an int and read through OrigemDaContraPartidaEnum; it sits beside
        /// ContaContabilContraPartida and DescricaoContraPartida, which are plain string columns.
        /// </summary>
        [Column] public int OrigemDaContraPartida { get; set; }
        [NotColumn]
        public ExtratoOrigemDaContaContabilEnum OrigemDaContraPartidaEnum
        {
            get { return (ExtratoOrigemDaContaContabilEnum)OrigemDaContraPartida; }
            set { OrigemDaContraPartida = (int)value; }
        }
        [Column] public string ContaContabilContraPartida { get; set; }
        [Column] public string DescricaoContraPartida { get; set; }
        [Column] public int CriterioDaConciliacao { get; set; }
        [NotColumn]
        public ExtratoCriterioConciliacaoEnum CriterioDaConciliacaoEnum
        {
            get { return (ExtratoCriterioConciliacaoEnum)CriterioDaConciliacao; }
            set { CriterioDaConciliacao = (int)value; }
        }
        /// <summary>
        /// The SAP-side references of the reconciliation are non-nullable ints, so an entry that
        /// was never linked holds 0 in each after construction.
        /// </summary>
        [Column] public int CodigoDoExtratoNoSap { get; set; }
        [Column] public bool Conciliado { get; set; }
        [Column] public int TransacaoId { get; set; }
        [Column] public int LinhaId { get; set; }
        [Column] public int PreLancamento { get; set; }
        [Column] public int ConciliacaoId { get; set; }
        [Column] public int TransacaoIdentificada { get; set; }
        [NotColumn]
        public ExtratoTransacaoIdentificadaEnum TransacaoIdentificadaEnum
        {
            get { return (ExtratoTransacaoIdentificadaEnum)TransacaoIdentificada; }
            set { TransacaoIdentificada = (int)value; }
        }
        [Column] public string CnpjFilial { get; set; }
        [Column] public string Projeto { get; set; }
        [Column] public string Dimensao1 { get; set; }
        [Column] public string Dimensao2 { get; set; }
        [Column] public string Dimensao3 { get; set; }
        [Column] public string Dimensao4 { get; set; }
        [Column] public string Dimensao5 { get; set; }
        /// <summary>
        /// The error flag and LogDoErro are separate columns; setting one does not change the
        /// other, so both have to be written together.
        /// </summary>
        [Column] public bool ErroNaConciliacao { get; set; }
        [Column] public string LogDoErro { get; set; }
        [Column] public string ComplementoDocumento { get; set; }
        [Column] public int CodigoContaAReceber { get; set; }
        [Column] public int ItemFormularioPadrao { get; set; }
        [Column] public int CodigoContaAPagar { get; set; }
        [Column] public decimal SaldoInicial { get; set; }
        [Column] public int TipoGerarCreditoRegistroNaoIdentificado { get; set; }
        [NotColumn]
        public ExtratoGerarCreditoRegistroNaoIdentificadoEnum TipoGerarCreditoRegistroNaoIdentificadoEnum
        {
            get { return (ExtratoGerarCreditoRegistroNaoIdentificadoEnum)TipoGerarCreditoRegistroNaoIdentificado; }
            set { TipoGerarCreditoRegistroNaoIdentificado = (int)value; }
        }
        [Column] public string CodigoIdentificadorExtrato { get; set; }
        [Column] public bool NaoIdentificadoParceiro { get; set; }
        [Column] public string TextoInformacaoComplementar { get; set; }

        /// <summary>
        /// The SAP journal entry and line matched to this entry while reconciling; kept in memory
        /// only, since TransacaoId and LinhaId are cleared once the entry is reconciled.
        /// </summary>
        // Display texts the service fills for the screens: "code - name" of the branch, the
        // operation and entry kinds, and the form item.
        [NotColumn] public string NomeEmpresa { get; set; }
        [NotColumn] public string TipoOperacaoDescricao { get; set; }
        [NotColumn] public string TipoLancamentoDescricao { get; set; }
        [NotColumn] public string ItemDeFormularioDescricao { get; set; }
        /// <summary>
        /// Both default to 0 and are never loaded from the table, so an entry read back from the
        /// database has 0 here even if it was matched earlier.
        /// </summary>
        [NotColumn] public int SboTransacaoId { get; set; }
        [NotColumn] public int SboTransacaoLinhaId { get; set; }
    }
}
