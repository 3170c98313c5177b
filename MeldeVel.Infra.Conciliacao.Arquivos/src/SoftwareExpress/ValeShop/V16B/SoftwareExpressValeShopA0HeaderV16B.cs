using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.SoftwareExpress.ValeShop.V16B
{
    /// <summary>
    /// Header line of the Software Express ValeShop 1.6b file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class SoftwareExpressValeShopA0HeaderV16B
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
