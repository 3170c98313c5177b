using System.Collections.Generic;

namespace MeldeVel.Dominio.WhatsApp
{
    /// <summary>
    /// Sender of WhatsApp messages through the messaging API.
    /// </summary>
    public interface ITodasAsMensagemWhatsApp
    {
        bool EhAmbienteProducao { get; set; }

        /// <summary>
        /// Sends each message, taking a new token first when the one given has expired.
        /// </summary>
        void Enviar(ParametroMensagem parametroMensagem);

        /// <summary>
        /// One PDF in the temp folder that joins the given PDF files.
        /// </summary>
        string ObterAnexosAgrupado(List<string> anexos);
    }
}
