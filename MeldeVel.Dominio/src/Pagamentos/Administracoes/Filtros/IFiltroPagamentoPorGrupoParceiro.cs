
/*
 * A payment filter whose criterion is a single int partner group code.
 */
namespace MeldeVel.Dominio.Pagamentos.Administracoes.Filtros
{
    public interface IFiltroPagamentoPorGrupoParceiro : IFiltroPagamento
    {
        int GrupoParceiro { get; set; }
    }
}
