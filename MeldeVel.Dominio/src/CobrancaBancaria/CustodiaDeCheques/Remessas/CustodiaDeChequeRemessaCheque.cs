using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas
{
    /// <summary>
    /// A cheque in a remittance (IV_IB_CustodiaDeChequeRemessaCheque). Only Codigo, RemessaId and
    /// CodigoCustodiaCheque are stored; the cheque's data come from its custody
    /// (<see cref="CustodiaDeCheque"/>) and RemessaStatus from the remittance, which the repository
    /// joins in when reading. Before the custody exists, the service fills the same fields to
    /// create it.
    /// </summary>
    [Table(Name = "IV_IB_CustodiaDeChequeRemessaCheque")]
    public class CustodiaDeChequeRemessaCheque
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }

        [Column]
        public int RemessaId { get; set; }

        /// <summary>
        /// Code of the custody (<see cref="CustodiaDeCheque.Codigo"/>).
        /// </summary>
        [Column]
        public int CodigoCustodiaCheque { get; set; }

        [NotColumn]
        public int CodigoCheque { get; set; }

        [NotColumn]
        public int NumeroCheque { get; set; }

        [NotColumn]
        public string PaisBanco { get; set; }

        [NotColumn]
        public string NumeroBanco { get; set; }

        [NotColumn]
        public string Agencia { get; set; }

        [NotColumn]
        public string Conta { get; set; }

        [NotColumn]
        public string ContaContabil { get; set; }

        [NotColumn]
        public string CodigoParceiro { get; set; }

        [NotColumn]
        public string NomeParceiro { get; set; }

        [NotColumn]
        public DateTime DataCheque { get; set; }

        [NotColumn]
        public DateTime? DataRecibo { get; set; }

        [NotColumn]
        public int CotasAReceberId { get; set; }

        [NotColumn]
        public decimal ValorCheque { get; set; }

        [NotColumn]
        public bool EhPreDatado { get; set; }

        [NotColumn]
        public int FilialId { get; set; }

        /// <summary>
        /// The custody's status (<see cref="CustodiaDeChequeStatusEnum"/> as int).
        /// </summary>
        [NotColumn]
        public int StatusChequeId { get; set; }

        /// <summary>
        /// The remittance's status (<see cref="CustodiaDeChequeRemessaStatusEnum"/> as int).
        /// </summary>
        [NotColumn]
        public int RemessaStatus { get; set; }

        [NotColumn]
        public string CodigoDeBarraCheque { get; set; }

        [NotColumn]
        public string AgenciaContrato { get; set; }

        [NotColumn]
        public string ContaContrato { get; set; }

        /// <summary>
        /// What is wrong with the cheque for a remittance, empty when nothing is.
        /// </summary>
        [NotColumn]
        public string LogCheque { get; set; }

        /// <summary>
        /// True when the cheque lacks its agency or its account, which the bank file needs.
        /// </summary>
        [NotColumn]
        public bool ChequeSemAgenciaOuConta => string.IsNullOrEmpty(Agencia) || string.IsNullOrEmpty(Conta);
    }
}
