namespace MeldeVel.Dominio.Sbo.InformacoesDoSistemas
{
    /// <summary>
    /// The installation data (CINF) of a company database.
    /// </summary>
    public interface ITodasInformacaoDoSistema
    {
        InformacaoDoSistema ObterInformacaoDoSistema(string bancoDeDados);
    }
}
