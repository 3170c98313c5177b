/*
 * Holds the data of one cheque in a receivable. CamposDeUsuario holds extra values of any type,
 * keyed by field name.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.ContasRecebers
{
    public class ContaAReceberCheque
    {
        public ContaAReceberCheque()
        {
            // The dictionary starts empty, so entries can be added right after construction
            // without a null check.
            CamposDeUsuario = new Dictionary<string, object>();
        }

        public string Agencia { get; set; }
        public bool ChequeManual { get; set; }
        public string CodigoDoBanco { get; set; }
        public string ContaContabil { get; set; }
        public string ContaCorrente { get; set; }
        public DateTime DataVencimento { get; set; }
        public int NumeroCheque { get; set; }
        public string PaisDoBanco { get; set; }
        public decimal Valor { get; set; }
        public string Observacao { get; set; }
        /// <summary>
        /// Endorsement of the cheque as SAP writes it (Trnsfrable: tYES / tNO).
        /// </summary>
        public string CodigoEndosso { get; set; }
        public Dictionary<string, object> CamposDeUsuario { get; set; }
    }
}
