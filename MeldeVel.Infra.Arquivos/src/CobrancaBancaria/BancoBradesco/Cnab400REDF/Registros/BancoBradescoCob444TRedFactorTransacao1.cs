using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400REDF.Registros
{
    /// <summary>
    /// Detail "1" with the 44-digit key of the electronic invoice appended after column 400.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class BancoBradescoCob444TRedFactorTransacao1 : BancoBradescoCob400TRedFactorTransacao1
    {
        /// <summary>
        /// 401-444 Chave da nota fiscal eletrônica
        /// </summary>
        [FieldFixedLength(44), FieldAlign(AlignMode.Right, '0')]
        public string ChaveNFe;
    }
}
