
/*
 * A payment filter whose criterion is a single int contract code.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Filtros
{
    public interface IFiltroPagamentoPorContrato : IFiltroPagamento
    {
        int CodigoDoContrato { get; set; }
    }
}
