namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240
{
    /// <summary>
    /// The layout uses the codes most banks share in their billing files.
    /// </summary>
    public class TabelasDoBancoSantander240 : TabelasDoBanco
    {
    }
}
