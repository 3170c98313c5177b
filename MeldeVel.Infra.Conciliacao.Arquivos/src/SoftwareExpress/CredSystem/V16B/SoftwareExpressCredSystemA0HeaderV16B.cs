using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.SoftwareExpress.CredSystem.V16B
{
    /// <summary>
    /// Header line of the Software Express Cred-System 1.6b file, as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class SoftwareExpressCredSystemA0HeaderV16B
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
