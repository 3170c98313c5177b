/*
 * Maps one fixed-width U segment line onto fields that FileHelpers reads and writes in declaration
 * order, each taking exactly the width its FieldFixedLength gives, so the widths add up to 240
 * columns: 17 shared leading columns, eight 15-column money fields, then dates, payer occurrence
 * data, correspondent bank data and a 7-column filler. Reordering, adding or resizing a field
 * shifts every later column. When writing, FieldAlign pads a short value to full width with the
 * given character on the given side.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa.Cnab240.Registros
{
    /// <summary>
    /// Especifica as informações de valores de juros, desconto, tarifas e outras
    /// despesas, impost e abatimentos, conforme informação constante na entrada
    /// catastrada no arquivo retorno
    /// </summary>
    [FixedLengthRecord()]
    public class BancoAsaCob240SegmentoU
    {
        /// <summary>
        /// Set to "3" only for instances the code creates; reading a line replaces it with whatever
        /// is found in column 1.
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";


        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;


        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;


        /// <summary>
        /// Has no FieldAlign, so the FileHelpers default alignment applies; with the preset
        /// one-character "U" nothing needs padding.
        /// </summary>
        [FieldFixedLength(1)]
        public string Segmento = "U";


        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistroLote;


        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;


        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMovimentoRetorno;


        /// <summary>
        /// acréscimos
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValosAcrescimos;


        /// <summary>
        /// descontos
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDescontos;


        /// <summary>
        /// abatimentos
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimentos;


        /// <summary>
        /// Like the other seven money fields, takes 15 columns zero-filled on the left; together
        /// the eight span columns 18 to 137.
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorIof;


        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPago;


        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorLiquidoCredito;


        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal OutrasDespesas;


        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal OutrosCreditos;


        /// <summary>
        /// Kept as an 8-character string rather than a DateTime, so no date parsing or formatting
        /// happens here; a shorter value gains leading zeros when written.
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataOcorrencia;


        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataCredito;


        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string OcorrenciaSacado;


        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataOcorrenciaSacado;


        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorOcorrenciaSacado;


        [FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')]
        public string ComplementoOcorrencia;


        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string BancoCorrespondente;


        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumeroBcoCorrespondente;


        /// <summary>
        /// AlignMode.Left with no character pads with spaces; this filler ends the record at column
        /// 240.
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left)]
        public string Brancos3;
    }
}
