/*
 * Movement kinds with sparse values 0, 3, 5 and 9.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumTiposDeMovimentoGenerico
    {
        Inclusao = 0,
        Estorno = 3,
        Alteracao = 5,
        Exclusao = 9
    }
}
