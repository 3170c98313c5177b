/*
 * Safra CNAB 400 payment movement kinds; the numbering differs from EnumTiposDeMovimentosCnab400
 * (Autorizacao is 4 here, 2 there), so don't cast between them.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400.Enumeradores
{
    public enum EnumTiposMovimentosPagamentosCnab400
    {
        Inclusao = 1,
        Alteracao = 2,
        Exclusao = 3,
        Autorizacao = 4,
        Bloqueio = 5,
        Desbloqueio = 6
    }
}
