/*
 * One predecessor company entry: a name, a nullable date and a legal-nature code kept as a string.
 */
using System;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    public class AnaliseCreditoScoreEmpresasAntecessoras
    {
        public string NomeDaEmpresa { get; set; }
        public DateTime? Data { get; set; }
        public string CodigoNaturezaJuridica { get; set; }
    }
}
