using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.SoftwareExpress.FitCard.V18A
{
    /// <summary>
    /// Header line of the Software Express FitCard 1.8a file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class SoftwareExpressFitCardA0HeaderV18A
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
