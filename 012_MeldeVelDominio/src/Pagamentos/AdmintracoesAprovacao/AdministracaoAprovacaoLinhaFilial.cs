namespace MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao
{
    /// <summary>
    /// A branch that an approval line covers, with the order value range it may approve there.
    /// </summary>
    public class AdministracaoAprovacaoLinhaFilial
    {
        public int Codigo { get; set; }
        public int AdministracaoAprovacaoLinhaId { get; set; }
        public int FilialCodigo { get; set; }
        public decimal ValorLimiteOrdem { get; set; }
        public decimal ValorMinimoOrdem { get; set; }
        public decimal ValorMinimoAprovacao { get; set; }
    }
}
