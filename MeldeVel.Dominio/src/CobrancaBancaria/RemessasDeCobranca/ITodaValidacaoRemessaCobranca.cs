namespace MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca
{
    /// <summary>
    /// Runs the company database's remittance validation; an empty answer means no error.
    /// </summary>
    public interface ITodaValidacaoRemessaCobranca
    {
        string ObterValidacaoRemessa(string bancoDeDados, int remessaId);
    }
}
