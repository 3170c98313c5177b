namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoRendimento.Cnba400
{
    /// <summary>
    /// The layout uses the codes most banks share in their billing files.
    /// </summary>
    public class TabelasDoBancoRendimento400 : TabelasDoBanco
    {
    }
}
