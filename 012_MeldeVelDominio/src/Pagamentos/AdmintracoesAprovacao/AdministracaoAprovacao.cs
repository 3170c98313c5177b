namespace MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao
{
    public class AdministracaoAprovacao
    {
        public int Codigo { get; set; }
        public int QuantidadeAssinaturaOrdem { get; set; }
        public DateTime DataVigencia { get; set; }
        public List<AdministracaoAprovacaoLinha> Linhas { get; set; } = new List<AdministracaoAprovacaoLinha>();
    }
}
