using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.ContasRecebers
{
    public class ContaAReceberCheque
    {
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
        public string CodigoEndosso { get; set; }
        public Dictionary<string, object> CamposDeUsuario { get; set; } = new Dictionary<string, object>();
    }
}
