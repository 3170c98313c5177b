/*
 * Maps one GPS segment N line of the pagamento return onto 240 fixed columns through FileHelpers
 * in declaration order. Columns 1-134 share the layout of the DARF and GARE-SP N segments. The GPS
 * fields occupy 135-185, and 45 blanks follow them.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros.Lote4
{
    /// <summary>
    /// Segmento N de GPS do retorno do CNAB 240 de pagamentos do Banco ABC (246): tributo "17" nas colunas 18-19.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAbcPag240SegmentoNGpsPix
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "246";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "N";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeInstrucaoParaMovimento;
        /// <summary>
        /// Columns 18-19. "17" is written by default, and reading replaces it with the file's code.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoTributo = "17";
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string SeuNumero;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NossoNumero;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeContribuinte;
        /// <summary>
        /// Columns 90-97 are raw eight-character text, parsed by the caller if needed.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaReceita;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string TipoDeInscricaoDoContribuinte;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDeInscricaoDoContribuinte;
        /// <summary>
        /// Columns 135-140 hold six digits kept as text.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string Competencia;
        /// <summary>
        /// Columns 141-155, then ValorOutrasEntidades in 156-170 and ValorAtualizacaoMonetaria in
        /// 171-185. Each is 15 digits through TwoDecimalsConverter.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoTributo;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorOutrasEntidades;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorAtualizacaoMonetaria;
        /// <summary>
        /// Columns 186-230 hold 45 blanks.
        /// </summary>
        [FieldFixedLength(45)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string OcorrenciasDeRetorno;
    }
}
