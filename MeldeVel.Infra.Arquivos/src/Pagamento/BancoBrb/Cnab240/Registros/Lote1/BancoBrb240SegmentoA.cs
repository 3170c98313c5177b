/*
 * Defines the segment A detail line of a CNAB 240 payment batch for bank "070", as one fixed-width
 * record that FileHelpers reads and writes. Fields map to columns in declaration order, and their
 * widths add up to 240 characters. Changing a width or reordering fields therefore shifts every
 * later column. Defaults preset the bank code, record type "3", segment "A" and currency "BRL",
 * and the caller fills in the rest.
 */
using MeldeVel.Infra.Arquivos.Conversores;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrb.Cnab240.Registros.Lote1
{
    [FixedLengthRecord]
    public class BancoBrb240SegmentoA
    {
        [FieldFixedLength(3)][CampoObrigatorio] public string CodigoDoBanco = "070";
        /// <summary>
        /// Right-aligned with '0' padding, so lot 1 is written as "0001". The other zero-padded
        /// numeric fields work the same way.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][CampoObrigatorio] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][CampoObrigatorio] public string Segmento = "A";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string InstrucaoMovimento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CamaraCentralizadora;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string BancoFavorecido;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string AgenciaFavorecido;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string AgenciaFavorecidoDigito;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string ContaFavorecido;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string ContaFavorecidoDigito;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string ContaFavorecidoDigitoAgenciaEConta;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoFavorecido;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string SeuNumero;
        /// <summary>
        /// The date converter writes day, month and four-digit year with no separators, which fills
        /// exactly the eight columns.
        /// </summary>
        [FieldFixedLength(8)][FieldConverter(ConverterKind.Date, "ddMMyyyy")] public System.DateTime DataDoPagamento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string MoedaTipo = "BRL";
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string QuantidadeMoeda;
        /// <summary>
        /// Amounts pass through TwoDecimalsConverter and are then padded with leading zeros to 15
        /// columns.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        [FieldFixedLength(18)][FieldAlign(AlignMode.Right, ' ')] public string NossoNumero;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string TipoContaFavorecido;
        /// <summary>
        /// Unlike DataDoPagamento, this field is plain text. It is written as given and only padded
        /// with leading zeros.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataRealDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorRealDoPagamento;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string Informacao2;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeDoc;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeTed;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string FinalidadeComplementar;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string AvisoAoFavorecido;
        /// <summary>
        /// Takes the last ten columns, 231 to 240, and completes the 240-character line.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
