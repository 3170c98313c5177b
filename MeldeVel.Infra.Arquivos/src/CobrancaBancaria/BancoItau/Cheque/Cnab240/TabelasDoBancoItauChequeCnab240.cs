namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque.Cnab240
{
    /// <summary>
    /// The layout uses the codes most banks share in their billing files.
    /// </summary>
    public class TabelasDoBancoItauChequeCnab240 : TabelasDoBanco
    {
    }
}
