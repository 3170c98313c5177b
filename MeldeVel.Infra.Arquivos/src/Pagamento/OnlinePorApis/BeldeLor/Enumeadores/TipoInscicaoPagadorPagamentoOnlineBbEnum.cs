/*
 * Payer registration kind; zero means undefined, then CPF 1 and CNPJ 2.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.Enumeadores
{
    public enum TipoInscicaoPagadorPagamentoOnlineBbEnum
    {
        NaoDefinido = 0,
        CPF = 1,
        CNPJ = 2
    }
}
