using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEFI
{
    /// <summary>
    /// Record 052 of the Rede EEFI file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eefi052TrailerDoArquivo
    {
        [FieldFixedLength(3)]
        public string TipoDeRegistro;
    }
}
