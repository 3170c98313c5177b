namespace MeldeVel.Dominio.Pagamentos.Parcelas.Filtros
{
    public interface IFiltroPorLancamento : IFiltroDaParcela
    {
    }
}
