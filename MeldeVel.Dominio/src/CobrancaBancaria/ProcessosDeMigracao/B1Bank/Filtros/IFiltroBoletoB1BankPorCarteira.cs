/*
 * Filter on B1Bank slips by one wallet code; the migration service sets it anew for each query.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros
{
    public interface IFiltroBoletoB1BankPorCarteira : IFiltroBoletoB1Bank
    {
        string CarteiraCodigo { get; set; }
    }
}
