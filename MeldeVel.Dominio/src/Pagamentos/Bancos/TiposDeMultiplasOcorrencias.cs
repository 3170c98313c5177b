/*
 * Options for handling multiple occurrences, with explicit values; zero means none was selected.
 */
namespace MeldeVel.Dominio.Pagamentos.Bancos
{
    public enum TiposDeMultiplasOcorrencias
    {
        NaoSelecionado = 0,
        UsarAPrimeiraOcorrencia = 1,
        UsarUltimaOcorrencia = 2,
        EscolherNoRetorno = 3,
    }
}
