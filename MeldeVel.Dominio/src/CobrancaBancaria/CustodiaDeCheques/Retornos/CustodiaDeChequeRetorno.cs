using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos
{
    /// <summary>
    /// One return file of cheque custody received from the bank (IV_IB_CustodiaDeChequeRetorno).
    /// </summary>
    [Table(Name = "IV_IB_CustodiaDeChequeRetorno")]
    public class CustodiaDeChequeRetorno
    {
        public CustodiaDeChequeRetorno()
        {
            Ocorrencias = new List<CustodiaDeChequeRetornoOcorrencia>();
        }

        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }

        /// <summary>
        /// The stored value of <see cref="CustodiaDeChequeRetornoStatusEnum"/>.
        /// </summary>
        [Column]
        public int Status { get; set; }

        [NotColumn]
        public CustodiaDeChequeRetornoStatusEnum StatusEnum
        {
            get => (CustodiaDeChequeRetornoStatusEnum)Status;
            set => Status = (int)value;
        }

        [Column]
        public int ContratoId { get; set; }

        /// <summary>
        /// The file name.
        /// </summary>
        [Column]
        public string Descricao { get; set; }

        /// <summary>
        /// When the file was read into the system.
        /// </summary>
        [Column]
        public DateTime DataArquivo { get; set; }

        /// <summary>
        /// The date the bank wrote in the file.
        /// </summary>
        [Column]
        public DateTime DataArquivoRetorno { get; set; }

        [Column]
        public bool ErroProcessamento { get; set; }

        [Column]
        public string UsuarioProcesso { get; set; }

        [NotColumn]
        public List<CustodiaDeChequeRetornoOcorrencia> Ocorrencias { get; set; }
    }
}
