/*
 * Wraps a BoletoAvulso with a flag saying whether a PDF should be generated.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos;

namespace TortaRia.Servico.API.Auxiliares
{
    public class BoletoAvulsoDto
    {
        public bool GerarPdf { get; set; }
        public BoletoAvulso BoletoAvulso { get; set; }
    }
}
