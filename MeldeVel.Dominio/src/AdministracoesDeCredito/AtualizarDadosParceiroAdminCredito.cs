namespace MeldeVel.Dominio.AdministracoesDeCredito
{
    /// <summary>
    /// A partner whose registration data went to the credit bureau, to be marked as sent.
    /// </summary>
    public class AtualizarDadosParceiroAdminCredito
    {
        public string ParceiroCodigo { get; set; }
        public bool DadosCadastraisEnviados { get; set; }
    }
}
