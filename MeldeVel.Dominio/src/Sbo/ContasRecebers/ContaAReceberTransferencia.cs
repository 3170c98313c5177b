/*
 * Holds the bank-transfer part of a receivable: account, date, reference and total.
 */
namespace MeldeVel.Dominio.Sbo.ContasRecebers
{
    public class ContaAReceberTransferencia
    {
        public string ContaContabil { get; set; }
        public DateTime DataTransferencia { get; set; }
        public string Referencia { get; set; }
        public decimal ValorTotal { get; set; }
    }
}
