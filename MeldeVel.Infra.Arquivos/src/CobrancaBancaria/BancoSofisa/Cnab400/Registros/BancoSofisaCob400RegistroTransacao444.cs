using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSofisa.Cnab400.Registros
{
    /// <summary>
    /// Transaction record with the 44-digit key of the electronic invoice appended after column 400.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class BancoSofisaCob400RegistroTransacao444 : BancoSofisaCob400RegistroTransacao
    {
        /// <summary>
        /// 401-444 Chave da nota fiscal eletrônica
        /// </summary>
        [FieldFixedLength(44), FieldAlign(AlignMode.Right, '0')]
        public string ChaveNfe;
    }
}
