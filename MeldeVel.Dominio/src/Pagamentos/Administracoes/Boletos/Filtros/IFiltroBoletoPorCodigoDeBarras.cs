
/*
 * Boleto filter parameterized by a bar code string.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros
{
    public interface IFiltroBoletoPorCodigoDeBarras : IFiltroBoleto
    {
        string CodigoDeBarras { get; set; }
    }
}
