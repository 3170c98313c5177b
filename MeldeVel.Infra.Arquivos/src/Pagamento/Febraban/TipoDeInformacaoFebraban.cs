/*
 * Whether the bank validates given information; values 1 and 2, no zero.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Febraban
{
    public enum TipoDeInformacaoFebraban
    {
        EmpresaBancoNaoValida = 1,
        BancoValidaInformacao = 2
    }
}
