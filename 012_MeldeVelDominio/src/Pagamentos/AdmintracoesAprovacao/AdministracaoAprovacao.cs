namespace MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao
{
    public class AdministracaoAprovacao
    {
        public int QuantidadeAssinaturaOrdem { get; set; }
    }
}
