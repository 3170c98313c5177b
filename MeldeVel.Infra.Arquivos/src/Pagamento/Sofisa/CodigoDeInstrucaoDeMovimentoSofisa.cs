/*
 * Sofisa movement codes as strings: "00" includes a released detail, "99" excludes.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Sofisa
{
    public static class CodigoDeInstrucaoDeMovimentoSofisa
    {
        public const string InclusaoDeRegistroDetalheLiberado = "00";
        public const string ExclusaoDeMovimento = "99";
    }
}
