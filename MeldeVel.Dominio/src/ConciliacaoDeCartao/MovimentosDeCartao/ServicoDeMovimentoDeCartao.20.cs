namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public partial class ServicoDeMovimentoDeCartao : IServicoDeMovimentoDeCartao
    {
    }
}
