namespace MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao
{
    public class AdministracaoAprovacaoLinha
    {
        public List<AdministracaoAprovacaoLinhaFilial> Filiais { get; set; }
        public string Usuario { get; set; }
        public Contratos.TiposDeAprovacoesEnum TiposDeAprovacoesEnum { get; set; }
        public decimal ValorLimiteOrdem { get; set; }
        public decimal ValorMinimoOrdem { get; set; }
    }
}
