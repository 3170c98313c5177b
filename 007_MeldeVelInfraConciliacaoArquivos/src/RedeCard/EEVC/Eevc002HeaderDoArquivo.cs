using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVC
{
    /// <summary>
    /// Header line of the Rede EEVC (credit sales) file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eevc002HeaderDoArquivo
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
