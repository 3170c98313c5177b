using System;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// A cheque in custody as reported by the bank's return file.
    /// </summary>
    public class OcorrenciaCheque
    {
        public string Banco { get; set; }
        public string Agencia { get; set; }
        public string ContaBancaria { get; set; }
        public string CodigoCheque { get; set; }
        public string NumeroCheque { get; set; }
        public int Status { get; set; }
        public string DescricaoOcorrencia { get; set; }
        public decimal ValorDoCheque { get; set; }
        public DateTime DataOcorrencia { get; set; }
    }
}
