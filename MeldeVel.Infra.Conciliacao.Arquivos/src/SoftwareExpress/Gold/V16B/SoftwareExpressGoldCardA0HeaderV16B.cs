using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.SoftwareExpress.Gold.V16B
{
    /// <summary>
    /// Header line of the Software Express GoldCard 1.6b file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class SoftwareExpressGoldCardA0HeaderV16B
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
