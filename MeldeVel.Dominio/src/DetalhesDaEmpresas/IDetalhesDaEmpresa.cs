/*
 * Returns company details. companyDb is optional and defaults to null.
 */
namespace MeldeVel.Dominio.DetalhesDaEmpresas
{
    public interface IDetalhesDaEmpresa
    {
        DetalheDaEmpresa Obter(string companyDb = null);
    }
}
