namespace MeldeVel.Dominio.CobrancaBancaria.Emails
{
    /// <summary>
    /// Objeto que representa remetentes de e-mail.
    /// </summary>
    public class EnderecoEmail
    {
        /// <summary>
        /// Email
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Nome
        /// </summary>
        public string Nome { get; set; }
    }
}
