/*
 * Closing 9-type line of 400 columns, blanks and a sequence number; because it takes the last
 * counter value, that number equals the file's record count.
 */
using FileHelpers;
// ReSharper disable InconsistentNaming
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400SOF.Registros
{
    [FixedLengthRecord]
    public class BancoItauCob400TrailerSofisa
    {
        [FieldFixedLength(1)]
        public string TipoDeRegistro = "9";

        [FieldFixedLength(393)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos = "".PadRight(393);

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
