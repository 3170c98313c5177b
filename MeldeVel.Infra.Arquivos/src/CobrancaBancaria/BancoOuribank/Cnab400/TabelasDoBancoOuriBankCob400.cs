namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoOuribank.Cnab400
{
    /// <summary>
    /// The layout uses the codes most banks share in their billing files.
    /// </summary>
    public class TabelasDoBancoOuriBankCob400 : TabelasDoBanco
    {
    }
}
