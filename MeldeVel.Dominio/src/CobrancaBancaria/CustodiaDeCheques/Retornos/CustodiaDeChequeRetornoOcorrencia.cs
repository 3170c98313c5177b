using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos
{
    /// <summary>
    /// One occurrence (line) of a cheque-custody return file (IV_IB_CustodiaDeChequeRetornoOcorrencia).
    /// </summary>
    [Table(Name = "IV_IB_CustodiaDeChequeRetornoOcorrencia")]
    public class CustodiaDeChequeRetornoOcorrencia
    {
        public CustodiaDeChequeRetornoOcorrencia()
        {
            Motivos = new List<CustodiaDeChequeRetornoOcorrenciaMotivo>();
        }

        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }

        [Column]
        public int RetornoId { get; set; }

        /// <summary>
        /// The cheque's status the occurrence leads to: a <see cref="CustodiaDeChequeStatusEnum"/>
        /// value, not a return-file status.
        /// </summary>
        [Column]
        public int Status { get; set; }

        [NotColumn]
        public CustodiaDeChequeStatusEnum StatusEnum
        {
            get => (CustodiaDeChequeStatusEnum)Status;
            set => Status = (int)value;
        }

        [Column]
        public string OcorrenciaCodigo { get; set; }

        [Column]
        public string OcorrenciaNome { get; set; }

        [Column]
        public string OcorrenciaDescricao { get; set; }

        [Column]
        public DateTime DataOcorrencia { get; set; }

        [Column]
        public DateTime? DataCheque { get; set; }

        [Column]
        public DateTime? DataCredito { get; set; }

        [Column]
        public bool EhPreDatado { get; set; }

        [Column]
        public string Banco { get; set; }

        [Column]
        public string Agencia { get; set; }

        [Column]
        public string ContaBancaria { get; set; }

        /// <summary>
        /// Code of the custody (<see cref="CustodiaDeCheque.Codigo"/>) the line was matched to.
        /// </summary>
        [Column]
        public int ChequeId { get; set; }

        [Column]
        public int NumeroDoCheque { get; set; }

        [Column]
        public int CodigoCheque { get; set; }

        [Column]
        public decimal ValorCheque { get; set; }

        [Column]
        public decimal ValorJuros { get; set; }

        [Column]
        public decimal ValorIof { get; set; }

        [Column]
        public decimal ValorOutrasTaxas { get; set; }

        /// <summary>
        /// True when the line was matched to a custody in the system.
        /// </summary>
        [Column]
        public bool Identificado { get; set; }

        [Column]
        public string ParceiroCodigo { get; set; }

        [Column]
        public string ParceiroNome { get; set; }

        [Column]
        public bool Processado { get; set; }

        [Column]
        public string LogDoProcessamento { get; set; }

        /// <summary>
        /// The deposit made for the cheque when the occurrence was processed.
        /// </summary>
        [Column]
        public int DepositoId { get; set; }

        [NotColumn]
        public List<CustodiaDeChequeRetornoOcorrenciaMotivo> Motivos { get; set; }
    }
}
