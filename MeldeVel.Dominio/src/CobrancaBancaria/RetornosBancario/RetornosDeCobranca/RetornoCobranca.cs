/*
 * Maps a bank return header to IV_IB_ReturnOfBank with LinqToDB: the contract it belongs to, its
 * status, bank debit, cost centres and the switches it is processed under, plus processing
 * bookkeeping. Display texts and the occurrence list are NotColumn, so they are filled separately.
 */
using System;
using System.Collections.Generic;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    /// <summary>
    /// A bank return file read for a contract, with the settings it was processed under and its
    /// occurrences (loaded apart).
    /// </summary>
    [Table(Name = "IV_IB_ReturnOfBank")]
    public class RetornoCobranca
    {
        /// <summary>
        /// Ocorrencias starts empty so a header loaded without its occurrences can still be
        /// iterated without a null check.
        /// </summary>
        public RetornoCobranca()
        {
            Ocorrencias = new List<RetornoCobrancaOcorrencia>();
        }

        [Column("ID", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column("Status")] public int Status { get; set; }
        [Column("ContractBank")] public int ContratoId { get; set; }
        [Column("Description")] public string Descricao { get; set; }
        /// <summary>
        /// ValidarRetorno overwrites this with the debit it sums from the occurrences; the manual
        /// flag and manual amount are left as stored.
        /// </summary>
        [Column("TotalDebitBank")] public decimal DebitoDoBanco { get; set; }
        [Column("DebitBankManual")] public bool DefinirManual { get; set; }
        [Column("TotalDebitBankManual")] public decimal DebitoDoBancoManual { get; set; }
        [Column("EnableCenterCost")] public bool HabilitaCentroCusto { get; set; }
        [Column("OcrCode")] public string CentroDeLucro { get; set; }
        [Column("OcrCode2")] public string CentroDeLucro2 { get; set; }
        [Column("OcrCode3")] public string CentroDeLucro3 { get; set; }
        [Column("OcrCode4")] public string CentroDeLucro4 { get; set; }
        [Column("OcrCode5")] public string CentroDeLucro5 { get; set; }
        [Column("NotAccountExpense")] public bool NaoContabilizarTarifaBanco { get; set; }
        [Column("NotAddJournalEntryWithoutValue")] public bool NaoAdicionarLancamentoSemValor { get; set; }
        [Column("ReturnDateFile")] public DateTime DataArquivo { get; set; }
        /// <summary>
        /// ValidarRetorno clears the error flag and resets the attempt count on success; on a
        /// failed service run, the saved copy gets the flag and one more attempt.
        /// </summary>
        [Column] public bool ErroProcessamento { get; set; }
        [Column] public int NrTentativaProcessamento { get; set; }
        /// <summary>
        /// Stamped with the current user and time at the end of a successful validation.
        /// </summary>
        [Column] public string UsuarioProcesso { get; set; }
        [Column] public DateTime DataProcesso { get; set; }

        [NotColumn] public string ContratoDescricao { get; set; }
        [NotColumn] public string StatusDescricao { get; set; }
        [NotColumn] public List<RetornoCobrancaOcorrencia> Ocorrencias { get; set; }

        [NotColumn]
        public RetornoCobrancaStatusEnum StatusEnum
        {
            get => (RetornoCobrancaStatusEnum)Status;
            set => Status = (int)value;
        }
    }
}
