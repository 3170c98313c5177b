using FileHelpers;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400FDC.Registros;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400ONIX.Registros
{
    /// <summary>
    /// Detail "1" with the invoice key and the payer's phone appended after column 400.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class BancoBradescoCob400Detalhe1Onix : BancoBradescoCob444Detalhe1Fdic
    {
        /// <summary>
        /// 445-455 Telefone do pagador
        /// </summary>
        [FieldFixedLength(11), FieldAlign(AlignMode.Right, '0')]
        public string TelefoneSacado;
    }
}
