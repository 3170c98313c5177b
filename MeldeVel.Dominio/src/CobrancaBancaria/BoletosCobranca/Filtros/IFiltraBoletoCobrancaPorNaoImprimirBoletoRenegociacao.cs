namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros
{
    /// <summary>
    /// Leaves out the slips of renegotiations when the company does not print them.
    /// </summary>
    public interface IFiltraBoletoCobrancaPorNaoImprimirBoletoRenegociacao : IFiltraBoletoCobranca
    {
    }
}
