/*
 * Carries a cancel flag and a list of partners without phones; the list starts empty, so callers
 * can add to it without a null check.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.WhatsApps
{
    public class EnviarWhatsAppArgs
    {
        public EnviarWhatsAppArgs()
        {
            ParceiroSemTelefones = new List<IParceiroTelefone>();
        }

        public bool Cancelar { get; set; }
        public List<IParceiroTelefone> ParceiroSemTelefones { get; set; }
    }
}
