/*
 * Defines the 9-type trailer of an Itaú CNAB400 return file that FileHelpers reads field by field
 * in fixed columns. It holds operation, service type, bank, a transaction count and a total value
 * as zero-padded text, blank fillers and a sequence number. The fields add up to 400 columns.
 */
using FileHelpers;
// ReSharper disable InconsistentNaming
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400Vnd.Registros.Retorno
{
    [FixedLengthRecord]
    public class BancoItauCob400VndTrailerRetorno
    {
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "9";

        /// <summary>
        /// Operacao and TipoDeServico are parsed as integers, so those columns must contain digits.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public int Operacao;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public int TipoDeServico;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(205)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeTransacao;

        /// <summary>
        /// Kept as text, so the caller must convert the zero-padded total to a number.
        /// </summary>
        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorTotal;

        [FieldFixedLength(160)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// Zero-padded sequence of this trailer within the return file.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;
    }
}
