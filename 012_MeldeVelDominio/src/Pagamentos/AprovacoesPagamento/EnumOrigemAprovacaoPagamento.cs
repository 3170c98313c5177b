namespace MeldeVel.Dominio.Pagamentos.AprovacoesPagamento
{
    public enum EnumOrigemAprovacaoPagamento
    {
    }
}
