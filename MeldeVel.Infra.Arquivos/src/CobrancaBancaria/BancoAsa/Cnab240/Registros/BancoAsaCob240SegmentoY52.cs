/*
 * Maps the Y line that lists up to two fiscal documents into 240 fixed columns that FileHelpers
 * reads and writes in field order. After the 19-column prefix shared with the other Y records come
 * two groups of 82 columns each (15 number, 15 value, 8 date, 44 key), then a 57-column space
 * filler: 19 + 82 + 82 + 57 = 240.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa.Cnab240.Registros
{
    /// <summary>
    /// Cobrança com Informações de Nota Fiscal
    /// </summary>
    [FixedLengthRecord()]
    public class BancoAsaCob240SegmentoY52
    {
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";


        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;


        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;


        [FieldFixedLength(1)]
        public string Segmento = "Y";


        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistroLote;


        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;


        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMovimentoRemessa;


        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoRegistroOpcional;


        /// <summary>
        /// (F) = Fatura, (NFF)= Nota Fiscal ou (ND) = Nota de Débito
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NotaFiscal1;


        /// <summary>
        /// Goes through TwoDecimalsConverter like the other money fields, in a 15-column slot
        /// zero-filled on the left.
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorNotaFiscal1;


        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataNotaFiscal1;


        /// <summary>
        /// Kept as a string: a 44-digit number would not fit in long or decimal, and the string
        /// keeps any leading zeros.
        /// </summary>
        [FieldFixedLength(44), FieldAlign(AlignMode.Right, '0')]
        public string ChaveNotaFiscal1;


        /// <summary>
        /// (F) = Fatura, (NFF)= Nota Fiscal ou (ND) = Nota de Débito
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NotaFiscal2;


        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorNotaFiscal2;


        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataNotaFiscal2;


        /// <summary>
        /// Ends the second group at column 183; any width change in either group must be offset in
        /// the 57-column filler to keep the record at 240.
        /// </summary>
        [FieldFixedLength(44), FieldAlign(AlignMode.Right, '0')]
        public string ChaveNotaFiscal2;


        [FieldFixedLength(57), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;
    }
}
