/*
 * Describes the 130-character title detail line of the CNAB130 receivables layout as a FileHelpers
 * fixed-length record. Its fields and widths match the reconciliation detail, but every date stays
 * as zero-padded text and the two type fields default to "01" and "05". Widths are
 * 14+10+8+13+8+8+34+1+30+2+2 = 130.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab130REC.Registros
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class SerasaCob130DetalheTituloRec
    {
        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CnpjSacado;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumTituloAteDezPos;

        /// <summary>
        /// Stored as text, so a date that does not parse still loads, and any conversion happens
        /// outside the record.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataEmissaoTitulo;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTitulo;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataVencimento;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataPagamento;

        [FieldFixedLength(34)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumTituloMaisQueDezPos;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        [FieldFixedLength(30)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ReservadoSerasa;

        #region Não Devem Ser Alterados
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// Given already as two characters, so padding does not change it.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeDados = "05";

        #endregion
    }
}
