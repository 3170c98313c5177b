using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Accesstage
{
    /// <summary>
    /// Header line of the Accesstage payment file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class AccRegistro00HeaderDoArquivoPagamento
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
