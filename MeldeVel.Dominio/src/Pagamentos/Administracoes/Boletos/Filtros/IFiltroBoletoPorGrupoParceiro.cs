
/*
 * Boleto filter parameterized by a single partner group code.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros
{
    public interface IFiltroBoletoPorGrupoParceiro : IFiltroBoleto
    {
        int GrupoParceiro { get; set; }
    }
}
