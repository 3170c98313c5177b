using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEFI
{
    /// <summary>
    /// Header line of the Rede EEFI (financial) file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eefi030HeaderDoArquivo
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
