/*
 * Maps one 240-column segment T line. It holds the title's account data, NossoNumero, due date and
 * amount, the payer's identity, tariffs and occurrence reasons. FileHelpers handles the fields in
 * the order they are declared, so changing a width or moving a field moves every column after it.
 * The widths add up to 240. Numeric codes are zero-padded on the left and free text is
 * space-padded on the right.
 */
using FileHelpers;
using TwoDecimalsConverter = MeldeVel.Infra.Arquivos.Conversores.TwoDecimalsConverter;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoMaster.Cnab240.Registros
{
    [FixedLengthRecord]
    public class BancoMasterCob240SegmentoT
    {
        #region Properties

        [FieldFixedLength(3)] [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(4)] [FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;
        
        [FieldFixedLength(5)] [FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistroLote;
        
        /// <summary>
        /// Column 13, directly after the sequence number in columns 8 to 12; no record-type or
        /// segment column comes before it, because in this class those two are the last columns.
        /// </summary>
        [FieldFixedLength(1)] [FieldAlign(AlignMode.Left, ' ')]
        public string BoletoDda;

        [FieldFixedLength(2)] [FieldAlign(AlignMode.Right, '0')]
        public string Ocorrencia;

        /// <summary>
        /// Right alignment with '0' pads a short value on the left, so an agency of "123" is
        /// written as "000123" in columns 16 to 21.
        /// </summary>
        [FieldFixedLength(6)] [FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, '0')]
        public string AgenciaDigito;

        [FieldFixedLength(11)] [FieldAlign(AlignMode.Right, '0')] 
        public string Conta;

        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, '0')]
        public string ContaDigito;

        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, '0')]
        public string DigitoDaAgenciaEConta;

        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, '0')] 
        public string Zero;

        [FieldFixedLength(3)] [FieldAlign(AlignMode.Right, '0')] 
        public string ModalidadeCobranca;

        [FieldFixedLength(2)] [FieldAlign(AlignMode.Right, '0')] 
        public string UsoAutbank;

        [FieldFixedLength(3)] [FieldAlign(AlignMode.Right, '0')] 
        public string ModalidadeBancoCedente;

        /// <summary>
        /// Columns 45 to 55 are padded with spaces on the right rather than with zeros, so "12345"
        /// is followed by six blanks.
        /// </summary>
        [FieldFixedLength(11)] [FieldAlign(AlignMode.Left, ' ')] 
        public string NossoNumero;
        
        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, '0')] 
        public string Carteira;

        [FieldFixedLength(15)] [FieldAlign(AlignMode.Left, ' ')] 
        public string NumeroDocumento;

        /// <summary>
        /// Columns 72 to 79 are kept as text and no date conversion happens, so the caller supplies
        /// and parses the eight characters itself.
        /// </summary>
        [FieldFixedLength(8)] [FieldAlign(AlignMode.Right, '0')]
        public string DataVencimento;

        /// <summary>
        /// Columns 80 to 94. The text goes through TwoDecimalsConverter instead of FileHelpers'
        /// default decimal handling; ValorTarifas in columns 197 to 211 does the same.
        /// </summary>
        [FieldFixedLength(15)][FieldConverter(typeof(TwoDecimalsConverter))] [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoTitulo;

        [FieldFixedLength(3)] [FieldAlign(AlignMode.Right, '0')] 
        public string BancoRecebimento;

        [FieldFixedLength(6)] [FieldAlign(AlignMode.Right, '0')] 
        public string AgenciaRecebimento;

        [FieldFixedLength(25)] [FieldAlign(AlignMode.Left, ' ')] 
        public string SeuNumero;

        [FieldFixedLength(2)] [FieldAlign(AlignMode.Right, '0')] 
        public string CodigoMoeda;

        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, '0')] 
        public string TipoDeInscricaoPagador;

        [FieldFixedLength(15)] [FieldAlign(AlignMode.Right, '0')] 
        public string NumeroInscricaoPagador;

        [FieldFixedLength(40)] [FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoPagador;

        [FieldFixedLength(10)] [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroContrato;

        [FieldFixedLength(15)][FieldConverter(typeof(TwoDecimalsConverter))] [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTarifas;

        [FieldFixedLength(10)] [FieldAlign(AlignMode.Right, '0')]
        public string MotivosOcorrencia;

        [FieldFixedLength(17)] [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos8;

        /// <summary>
        /// As declared, record type "3" takes column 239 and segment "T" takes column 240, after 17
        /// blanks in columns 222 to 238.
        /// </summary>
        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, '0')] 
        public string TipoDeRegistro = "3";
        
        [FieldFixedLength(1)]
        public string Segmento = "T";
        #endregion

    }
}
