namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// Part of a slip's credit that the bank sends to another branch's account.
    /// </summary>
    public class DocumentoRateio
    {
        public string Agencia { get; set; }
        public string ContaBancaria { get; set; }
        public decimal ValoRateio { get; set; }
    }
}
