using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400SYVEREL.Registros
{
    /// <summary>
    /// Detail "1" with the 44-digit key of the electronic invoice appended after column 400.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class BancoSantanderCob400Detalhe1444Syverel : BancoSantanderCob400Detalhe1Syverel
    {
        /// <summary>
        /// 401-444 Chave da nota fiscal eletrônica
        /// </summary>
        [FieldFixedLength(44), FieldAlign(AlignMode.Right, '0')]
        public string ChaveNfe;
    }
}
