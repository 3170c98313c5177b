/*
 * Maps the 240-character file trailer of a CNAB 240 statement for FileHelpers: the batch and
 * record counts, then blanks. The widths (3+4+1+9+6+6+6+205) add up to exactly 240.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.BancoAsa.Cnab240.Registros
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class ExtratoCnab240BancoAsaTrailerArquivo
    {
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro;

        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        /// <summary>
        /// Parsed as int, so these six characters must be digits; blanks or letters make the line
        /// fail. QuantidadeContasConciliadas stays a string and accepts any text.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public int QuantidadeLotesDoArquivo;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public int QuantidadeRegistrosDoArquivo;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Left, '0')]
        public string QuantidadeContasConciliadas;

        [FieldFixedLength(205)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos3;
    }
}
