namespace MeldeVel.Dominio.Pagamentos.DDAs.Filtros
{
    public interface IFiltroDdaPorVencimento : IFiltroDda
    {
    }
}
