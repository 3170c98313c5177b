using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas
{
    /// <summary>
    /// One remittance of custodied cheques to the bank, a row of IV_IB_CustodiaDeChequeRemessa.
    /// Its cheques and generated files are loaded apart (ServicoCustodiaDeChequeRemessa.ObterPor
    /// with comLinhas).
    /// </summary>
    [Table(Name = "IV_IB_CustodiaDeChequeRemessa")]
    public class CustodiaDeChequeRemessa
    {
        public CustodiaDeChequeRemessa()
        {
            Cheques = new List<CustodiaDeChequeRemessaCheque>();
            Arquivos = new List<CustodiaDeChequeRemessaArquivo>();
        }

        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }

        /// <summary>
        /// The name of the generated file once the remittance is processed.
        /// </summary>
        [Column]
        public string Descricao { get; set; }

        [Column]
        public DateTime Data { get; set; }

        [Column]
        public int ContratoId { get; set; }

        /// <summary>
        /// The stored value of <see cref="CustodiaDeChequeRemessaStatusEnum"/>.
        /// </summary>
        [Column]
        public int Status { get; set; }

        [NotColumn]
        public CustodiaDeChequeRemessaStatusEnum StatusEnum
        {
            get => (CustodiaDeChequeRemessaStatusEnum)Status;
            set => Status = (int)value;
        }

        [Column]
        public string Usuario { get; set; }

        /// <summary>
        /// The contract's remittance sequence given to this remittance when it was processed.
        /// </summary>
        [Column]
        public int SequenciaRemessa { get; set; }

        [Column]
        public string AgenciaEntrega { get; set; }

        [NotColumn]
        public List<CustodiaDeChequeRemessaCheque> Cheques { get; set; }

        [NotColumn]
        public List<CustodiaDeChequeRemessaArquivo> Arquivos { get; set; }
    }
}
