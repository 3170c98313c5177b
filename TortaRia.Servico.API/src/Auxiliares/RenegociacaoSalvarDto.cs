/*
 * Carries a renegotiation together with an approve flag and a reason text.
 */
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;

namespace TortaRia.Servico.API.Auxiliares
{
    public class RenegociacaoSalvarDto
    {
        public bool Aprovar { get; set; }
        public string Motivo { get; set; }
        public Renegociacao Renegociacao { get; set; }
    }
}
