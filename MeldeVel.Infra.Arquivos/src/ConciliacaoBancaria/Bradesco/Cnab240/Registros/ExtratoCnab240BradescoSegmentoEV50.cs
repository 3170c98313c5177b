/*
 * Same FileHelpers mapping as the version 030 record, with two column changes. The six columns
 * after the company name are split into a one-column real-or-simulated flag and five blanks. The
 * last 39 columns are split into a 20-column document number and a 19-column second statement
 * line. Every other field keeps its position, so both layouts still total 240. The type field is
 * named TipoLancamento here but TipoDoLancamento in version 030, so code written against one class
 * does not compile against the other.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Bradesco.Cnab240.Registros
{
    /// <summary>
    /// Segmento E (lançamento) do extrato CNAB 240 do Bradesco na versão 050 do layout: as datas contábil e
    /// do lançamento, se o lançamento é real ou simulado, o valor, o histórico e a segunda linha do extrato.
    /// </summary>
    [FixedLengthRecord]
    public class ExtratoCnab240BradescoSegmentoEV50
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string Banco = "237";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string LoteServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string NumeroRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "E";
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeInscricao;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricao;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string Convenio;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoAgencia;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoConta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DacAgenciaConta;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeEmpresa;
        /// <summary>
        /// This flag occupies column 103, which version 030 treats as the first column of
        /// UsoFebraban. A 030 line read with this class therefore puts that column's content here.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string TipoLancamentoRealSimulado;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Left, ' ')] public string UsoFebraban;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string NaturezaLancamento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string TipoComplemento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string Complemento;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string CpmfIsento;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataContabil;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataLancamento;
        /// <summary>
        /// Same 18 columns and converter as version 030. Debit or credit is given by TipoLancamento
        /// right after it.
        /// </summary>
        [FieldFixedLength(18)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorLancamento;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string TipoLancamento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CategoriaLancamento;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Left, ' ')] public string CodigoHistorico;
        [FieldFixedLength(25)][FieldAlign(AlignMode.Left, ' ')] public string DescricaoHistorico;
        /// <summary>
        /// The document number fills columns 202 to 221 and the second statement line fills 222 to
        /// 240, ending the record.
        /// </summary>
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocumento;
        [FieldFixedLength(19)][FieldAlign(AlignMode.Left, ' ')] public string SegundaLinhaExtrato;
    }
}
