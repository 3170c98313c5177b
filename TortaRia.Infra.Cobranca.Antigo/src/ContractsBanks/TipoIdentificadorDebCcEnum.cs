/*
 * The values written with leading zeros are plain 0 and 1; zero is the default.
 */
namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    public enum TipoIdentificadorDebCcEnum
    {
        CodigoDoClienteNoBanco = 00,

        CodigoDoClienteNaEmpresa = 01,
    }
}
