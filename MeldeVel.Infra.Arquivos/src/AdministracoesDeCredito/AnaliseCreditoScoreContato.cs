/*
 * One contact record with an enum Tipo and separate Numero and Email strings. UltimoContato is
 * kept as text, not as a date.
 */
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    public class AnaliseCreditoScoreContato
    {
        public TipoContatoEnum Tipo { get; set; }

        public string Numero { get; set; }

        public string Relacao { get; set; }

        public bool NaoPerturbe { get; set; }

        public string UltimoContato { get; set; }

        public bool WhatsApp { get; set; }
        public string Email { get; set; }
    }
}
