/*
 * A row of IV_IB_RetornoDeDebitoCcLinha mapped through LinqToDB, holding one debit read from a
 * return file and tied to its header by RetornoId.
 */
using System;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc
{
    /// <summary>
    /// One debit of an account-debit return file: the customer, the debit and the bank's answer.
    /// </summary>
    [Table(Name = "IV_IB_RetornoDeDebitoCcLinha")]
    public class RetornoDeDebitoCcLinha
    {
        /// <summary>
        /// The database assigns this identity value on insert, so ObterLinha leaves it at 0.
        /// </summary>
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        /// <summary>
        /// Id of the RetornoDeDebitoCc header; ObterLinha takes it from the header after the
        /// header's insert, inside the same transaction.
        /// </summary>
        [Column] public int RetornoId { get; set; }
        /// <summary>
        /// AdicionarRetorno leaves this and every other field ObterLinha does not set at the type
        /// default (0, false or null).
        /// </summary>
        [Column] public int Situacao { get; set; }
        [Column] public bool Identificado { get; set; }
        [Column] public string TipoOcorrencia { get; set; }
        /// <summary>
        /// The bank's reasons, each written as "code - description" and joined with ", "; empty
        /// when the occurrence has no reasons.
        /// </summary>
        [Column] public string Ocorrencia { get; set; }
        [Column] public string ClienteNaEmpresa { get; set; }
        [Column] public string AgenciaDebito { get; set; }
        [Column] public string ClienteNoBanco { get; set; }
        [Column] public string ClienteNaEmpresaNovo { get; set; }
        /// <summary>
        /// Null when the occurrence date is not exactly in dd/MM/yyyy form.
        /// </summary>
        [Column] public DateTime? DataVencimento { get; set; }
        /// <summary>
        /// Filled from the occurrence's ValorCredito.
        /// </summary>
        [Column] public decimal ValorDebito { get; set; }
        [Column] public DateTime? DataMovimento { get; set; }
        [Column] public string CodigoMoeda { get; set; }
        [Column] public string NumeroDeControle { get; set; }
        /// <summary>
        /// Zero when the occurrence code is not a whole number.
        /// </summary>
        [Column] public int CodigoDeRetorno { get; set; }
        [Column] public int CodigoMovimento { get; set; }
        [Column] public string NomeDoCliente { get; set; }
        [Column] public int TipoCnpjCpf { get; set; }
        [Column] public string CnpjCpf { get; set; }
        [Column] public string CidadeDoCliente { get; set; }
        [Column] public string UfDoCliente { get; set; }
        [Column] public bool Processado { get; set; }
        [Column] public string ErroDeProcessamento { get; set; }
    }
}
