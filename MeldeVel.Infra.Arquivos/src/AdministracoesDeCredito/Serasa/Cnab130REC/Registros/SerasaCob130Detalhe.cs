/*
 * Describes a 130-character Serasa CNAB130 detail line as a FileHelpers fixed-length record.
 * Unlike the other detail records, it declares the data-type field second with no default value,
 * and it keeps every date as zero-padded text, so no date conversion happens during parsing.
 * Widths are 14+2+10+8+13+8+8+34+1+30+2 = 130.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab130REC.Registros
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class SerasaCob130Detalhe
    {
        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CpfCnpjSacado;

        /// <summary>
        /// Has no default, so its value comes only from a parsed line or from whoever builds the
        /// record.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeDados;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDoTituloAteDezPos;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataEmissaoTitulo;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorTitulo;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataVencimento;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataPagamento;

        [FieldFixedLength(34)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDoTituloMaisDezPos;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        [FieldFixedLength(30)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ReservadoSerasa;

        /// <summary>
        /// Written as "01" after right alignment with '0'.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";
    }
}
