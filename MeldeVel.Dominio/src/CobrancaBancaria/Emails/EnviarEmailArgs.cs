using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Emails
{
    /// <summary>
    /// Objeto utilizado para enviar os argumentos do evento para busca de e-mails do parceiro.
    /// </summary>
    public class EnviarEmailArgs
    {
        /// <summary>
        /// Starts with an empty list so handlers can add partner e-mails directly.
        /// </summary>
        public EnviarEmailArgs()
        {
            ParceirosEmail = new List<IParceiroEmail>();
        }

        /// <summary>
        /// Set by a handler to stop the send.
        /// </summary>
        public bool Cancelar { get; set; }

        public List<IParceiroEmail> ParceirosEmail { get; set; }

    }
}
