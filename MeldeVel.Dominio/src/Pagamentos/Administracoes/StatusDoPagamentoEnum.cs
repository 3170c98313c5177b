/*
 * Payment statuses; zero, the enum default, is NaoAlterar rather than Previsao.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public enum StatusDoPagamentoEnum
    {
        NaoAlterar = 0,
        Previsao = 1,
        Gerado = 2,
        Cancelado = 3,
        Pago = 4
    }
}
