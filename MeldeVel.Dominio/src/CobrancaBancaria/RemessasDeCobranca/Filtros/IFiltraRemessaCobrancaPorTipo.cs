namespace MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.Filtros
{
    /// <summary>
    /// Remittances of one occurrence code, e.g. "01".
    /// </summary>
    public interface IFiltraRemessaCobrancaPorTipo : IFiltraRemessaCobranca
    {
        string TipoOcorrencia { get; set; }
    }
}
