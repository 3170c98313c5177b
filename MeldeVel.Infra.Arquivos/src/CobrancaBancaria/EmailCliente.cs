namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// Payer's e-mail sent to the bank so that it mails the slip; TipoInscricao is 1 for CPF and 2
    /// for CNPJ.
    /// </summary>
    public class EmailCliente
    {
        public string Email { get; set; }
        public string Nome { get; set; }
        public int TipoInscricao { get; set; }
        public string Inscricao { get; set; }
    }
}
