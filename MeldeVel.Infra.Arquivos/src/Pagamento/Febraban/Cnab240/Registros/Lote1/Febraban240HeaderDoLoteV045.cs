/*
 * Maps the lot header line of a FEBRABAN CNAB 240 payment file with lot layout "045". The fields
 * are read and written in declaration order and take exactly 240 columns, with zeros padding
 * numeric text on the left and spaces padding names on the right. The columns match
 * Febraban240HeaderDoLoteV046, but several fields are named differently, so code that fills one
 * version cannot reuse the other's field names. It has no hidden Sequencia like the DDA lot
 * header.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote1
{
    /// <summary>
    /// Header de lote do CNAB 240 de pagamentos no padrão FEBRABAN: abre cada lote com o tipo de serviço, a forma
    /// de lançamento e os dados da empresa pagadora.
    /// </summary>
    [FixedLengthRecord]
    public class Febraban240HeaderDoLoteV045
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco;
        /// <summary>
        /// The lot number must match the lot number on the detail segments and on the trailer of
        /// the same lot.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "1";
        /// <summary>
        /// Defaults a new record writes: register type "1", operation "C" and layout "045". Reading
        /// a line replaces them.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string TipoDeOperacao = "C";
        /// <summary>
        /// TipoDeServico and FormaDeLancamento are two-digit ints, so a value above 99 does not fit
        /// the columns.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int TipoDeServico;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int FormaDeLancamento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string LayoutDoLote = "045";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricaoDaEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDoConvenioNoBanco;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string AgenciaDigito;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DacConta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DacAgenciaConta;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaEmpresa;
        /// <summary>
        /// The 40-column message sits between the company name and the address, which take
        /// 30+5+15+20+8+2 columns.
        /// </summary>
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string MensagemAviso1;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string Endereco;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Numero;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string Complemento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string Cidade;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string Cep;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string Uf;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IndicativoDeFormaDePagamento;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        /// <summary>
        /// The ten occurrence columns end the line at 240.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
