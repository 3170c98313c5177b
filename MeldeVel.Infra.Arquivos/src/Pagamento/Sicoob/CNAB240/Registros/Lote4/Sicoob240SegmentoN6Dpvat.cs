/*
 * Has the same 240-column Segment N layout, field for field, as Sicoob240SegmentoN5Ipva and
 * Sicoob240SegmentoN7Licenc, under its own class name. FileHelpers writes and reads the fields
 * strictly in declaration order, so reordering or resizing one field shifts every later column.
 * The widths currently sum to 240.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240.Registros.Lote4
{
    /// <summary>
    /// Segmento N do CNAB 240 de pagamentos do Sicoob para IPVA, DPVAT e licenciamento: ano base,
    /// RENAVAM, município e placa.
    /// </summary>
    [FixedLengthRecord]
    public class Sicoob240SegmentoN6Dpvat
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "756";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "N";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeInstrucaoParaMovimento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDoDocumentoEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDoDocumentoBanco;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoContribuinte;
        /// <summary>
        /// Kept as text, unlike the file header's DateTime fields, so the caller supplies the eight
        /// characters already formatted. Right alignment with '0' only pads a shorter value.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoTotalDoPagamento;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaReceitaDoTributo;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string TipoDeIdentificacaoDoContribuinte;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoDoContribuinte;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeIdentificacaoDoTributo;
        /// <summary>
        /// AnoBase, Renavam, EstadoDaFederacao, CodigoDoMunicipio and Placa fill columns 135 to
        /// 161. The numeric-looking ones are zero-padded on the left, while the state and the plate
        /// are space-padded on the right.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string AnoBase;
        [FieldFixedLength(9)][FieldAlign(AlignMode.Right, '0')] public string Renavam;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string EstadoDaFederacao;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoMunicipio;
        [FieldFixedLength(7)][FieldAlign(AlignMode.Left, ' ')] public string Placa;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string OpcaoDePagamento;
        /// <summary>
        /// Filler for columns 163 to 230. Left unset, it is still written as 68 spaces of padding.
        /// </summary>
        [FieldFixedLength(68)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
