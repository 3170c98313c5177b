/*
 * One earlier query against the subject, with a nullable date and the querying party.
 */
using System;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    public class AnaliseCreditoScoreConsulta
    {
        public DateTime? DataOcorrencia { get; set; }
        public string Consultante { get; set; }
        public string NomeDoConsultante { get; set; }
    }
}
