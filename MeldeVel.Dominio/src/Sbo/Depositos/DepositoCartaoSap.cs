namespace MeldeVel.Dominio.Sbo.Depositos
{
    /// <summary>
    /// A card voucher (OCRH) credited by a deposit, with its commission.
    /// </summary>
    public class DepositoCartaoSap
    {
        public int ComprovanteId { get; set; }
        public decimal Valor { get; set; }
        public decimal ValorComissao { get; set; }
    }
}
