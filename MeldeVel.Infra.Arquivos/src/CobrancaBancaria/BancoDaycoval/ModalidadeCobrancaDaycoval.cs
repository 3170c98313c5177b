/*
 * Billing modality codes kept as one-character strings: 1 simple, 2 linked, 3 pledged and 4
 * discounted billing.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoDaycoval
{
    public static class ModalidadeCobrancaDaycoval
    { 
        public const string CobrancaSimples    = "1";
        public const string CobrancaVinculada  = "2";
        public const string CobrancaCaucionada = "3";
        public const string CobrancaDescontada = "4";
    }
}
