using System;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    /// <summary>
    /// A protest registered against the party at a notary's office.
    /// </summary>
    public class AnaliseCreditoScoreProtesto
    {
        public DateTime? Data { get; set; }
        public decimal Valor { get; set; }
        public string Uf { get; set; }
        public string Cidade { get; set; }
        public string Cartorio { get; set; }
    }
}
