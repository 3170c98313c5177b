/*
 * Lays out segment O as a 240-character FileHelpers record whose fields are written and read in
 * declaration order, each padded to its width. ValorAPagar goes through TwoDecimalsConverter. The
 * widths add up to 240, with a 68-column filler before the 10 return-occurrence columns, so any
 * width change shifts the following columns.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote3
{
    /// <summary>
    /// Segmento O do CNAB 240 de pagamentos no padrão FEBRABAN: contas de concessionárias e tributos com código
    /// de barras.
    /// </summary>
    [FixedLengthRecord]
    public class Febraban240SegmentoO
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        /// <summary>
        /// Sequencia occupies columns 9 to 13. The NumeroSequencialDoRegistro property below is a
        /// second name for this field, so a sequence of 12 is written "00012" whichever name sets
        /// it.
        /// </summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int Sequencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "O";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoParaInstrucaoDeMovimento;
        /// <summary>
        /// The barcode is left-aligned in 44 columns, so a shorter string gets trailing spaces
        /// rather than leading zeros.
        /// </summary>
        [FieldFixedLength(44)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDeBarras;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaConcessionariaOuOrgao;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDoVencimento;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorAPagar;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocAtribuidoPelaEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroaDocAtribuidoPeloBanco;
        [FieldFixedLength(68)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string OcorrenciasDeRetorno;

        /// <summary>
        /// Same position as Sequencia, under the name other callers use.
        /// </summary>
        public int NumeroSequencialDoRegistro { get => Sequencia; set => Sequencia = value; }
    }
}
