/*
 * One company the subject is tied to, with role and mandate details. All dates are nullable, so
 * missing entry or mandate dates stay null.
 */
using System;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    public class AnaliseCreditoScoreEmpresa
    {
        public string Cnpj { get; set; }
        public string RazaoSocial { get; set; }
        public string Cargo { get; set; }
        public DateTime? DataEntrada { get; set; }
        public string Nacionalidade { get; set; }
        public string EstadoCivil { get; set; }
        public DateTime? DataInicioMandato { get; set; }
        public DateTime? DataFimMandato { get; set; }
    }
}
