namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// Part of a paid slip's credit that the bank split to another agency and account.
    /// </summary>
    public class OcorrenciaRateioCredito
    {
        public string NossoNumero { get; set; }
        public string NumeroControle { get; set; }
        public string Banco { get; set; }
        public string Agencia { get; set; }
        public string Conta { get; set; }
        public decimal ValorCredito { get; set; }
        public decimal ValorEncargo { get; set; }
    }
}
