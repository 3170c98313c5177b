using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVC
{
    /// <summary>
    /// Record 004 of the Rede EEVC file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eevc004HeaderDaMatriz
    {
        [FieldFixedLength(3)]
        public string TipoDeRegistro;
    }
}
