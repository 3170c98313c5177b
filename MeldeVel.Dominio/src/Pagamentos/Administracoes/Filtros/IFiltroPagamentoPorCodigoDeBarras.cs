
/*
 * A payment filter whose criterion is a barcode held as a string.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Filtros
{
    public interface IFiltroPagamentoPorCodigoDeBarras : IFiltroPagamento
    {
        string CodigoDeBarras { get; set; }
    }
}
