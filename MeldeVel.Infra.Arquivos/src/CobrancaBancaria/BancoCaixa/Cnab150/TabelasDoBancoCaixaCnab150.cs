namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoCaixa.Cnab150
{
    /// <summary>
    /// The layout uses the codes most banks share in their billing files.
    /// </summary>
    public class TabelasDoBancoCaixaCnab150 : TabelasDoBanco
    {
    }
}
