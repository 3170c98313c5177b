using System;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    /// <summary>
    /// A partner of the company queried, with its share of the capital in percent.
    /// </summary>
    public class AnaliseCreditoScoreSocio
    {
        public string Documento { get; set; }
        public string NomeOuRazaoSocial { get; set; }
        public DateTime? DataEntrada { get; set; }
        public string Nacionalidade { get; set; }
        public decimal CapitalTotal { get; set; }
        public decimal CapitalVotante { get; set; }
        public string Telefone { get; set; }
    }
}
