/*
 * Two-digit movement instruction codes for Daycoval payment files, kept as strings.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Daycoval
{
    public static class CodigoDeInstrucaoDeMovimentoDaycoval
    {
        public const string InclusaoDeRegistroDetalheLiberado = "00";
        public const string ExclusaoDeMovimento = "99";
    }
}
