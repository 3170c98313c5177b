/*
 * NF-e or NFS-e model. No member is 0, so an unset field holds a value with no name.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls
{
    public enum ModeloFiscalDeArquivoEnum
    {
        Nfe = 1,
        Nfse = 2
    }
}
