/*
 * Describes the 130-character detail line of the Serasa reconciliation file as a FileHelpers
 * fixed-length record, which the sender fills once per transaction and the reader maps back into a
 * transaction. ExactLength makes FileHelpers reject any line whose length differs from the summed
 * widths, 14+10+8+13+8+8+34+1+30+2+2 = 130.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab130CON.Registros
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class SerasaCob130DetalheTituloConc
    {
        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CnpjSacado;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumTituloAteDezPos;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public System.DateTime DataEmissaoTitulo;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTitulo;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public System.DateTime DataVencimento;

        /// <summary>
        /// Kept as plain text rather than a converted date, so the sender can write an optional
        /// payment date as yyyyMMdd or leave it null, and the reader parses it itself.
        /// </summary>
        [FieldFixedLength(8)]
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
        /// <summary>
        /// Right alignment with '0' pads these to two characters, so "1" is written as "01" and "5"
        /// as "05".
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeDados = "5";

        #endregion
    }
}
