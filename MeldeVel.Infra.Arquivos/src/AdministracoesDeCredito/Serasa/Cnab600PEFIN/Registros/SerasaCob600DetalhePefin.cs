/*
 * FileHelpers layout of one PEFIN detail line. Fields are read and written in declaration order,
 * and their widths add up to exactly 600 characters, the same as the header. Adding, removing,
 * reordering or resizing any field shifts every later column and breaks the file. Right-aligned
 * fields are padded with leading zeros, and left-aligned ones with trailing spaces. Most values,
 * dates included, are kept as preformatted strings, so the caller supplies the exact digits.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab600PEFIN.Registros
{
    /// <summary>
    /// Detalhe do arquivo PEFIN da Serasa em 600 posições: uma dívida a incluir ("I") ou excluir ("E"), com o
    /// devedor, o contrato, o valor, o motivo da baixa e, no retorno, os códigos de erro.
    /// </summary>
    [FixedLengthRecord]
    public class SerasaCob600DetalhePefin
    {
        /// <summary>
        /// Defaults to "1" at position 1, while the header's CodigoDoRegistro defaults to "0"; that
        /// first character tells the two record kinds apart.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoRegistro = "1";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string CodigoOperacao;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string FilialEDvCnpjEmpresa;
        /// <summary>
        /// Unlike the header's DataDaGeracao, this is a plain string with no date converter. The
        /// caller must supply eight digits, or the field is zero-padded as given. The same holds
        /// for the other date fields here.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataOCorrencia;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataTerminoContrato;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string CodigoNaturesa;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Left, ' ')] public string CodigoPracaEmbratel;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string TipoPessoa;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoPrimeiroDocto;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string PrimeiroDocPrincipal;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string MotivoBaixa;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoSegundoDocto;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string SegundoDocPrincipal;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string UfDoRg;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string TipoPessoaCoobrigado;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoPrimeiroDoctoCoobrigado;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string PrimeiroDocCoobrigado;
        /// <summary>
        /// Two-character filler kept so that the following columns stay at their positions.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoSegundoDoctoCoobrigado;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string SegundoDocCoobrigado;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string UfDoRgCoobrigado;
        [FieldFixedLength(70)][FieldAlign(AlignMode.Left, ' ')] public string NomeDevedor;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDeNascimento;
        [FieldFixedLength(70)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoPai;
        [FieldFixedLength(70)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaMae;
        [FieldFixedLength(45)][FieldAlign(AlignMode.Left, ' ')] public string Endereco;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string Bairro;
        [FieldFixedLength(25)][FieldAlign(AlignMode.Left, ' ')] public string Municipio;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string SiglaUf;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string CodigoPostal;
        /// <summary>
        /// Occupies positions 424 to 438. The text is converted by TwoDecimalsConverter instead of
        /// default decimal parsing, and ValorCompromisso uses the same converter.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal Valor;
        [FieldFixedLength(16)][FieldAlign(AlignMode.Left, ' ')] public string NumContrato;
        [FieldFixedLength(9)][FieldAlign(AlignMode.Right, '0')] public string NossoNumero;
        [FieldFixedLength(25)][FieldAlign(AlignMode.Left, ' ')] public string ComplementoDoContrato;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Left, ' ')] public string DiferencialDeRemessa;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataCompromisso;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorCompromisso;
        [FieldFixedLength(13)][FieldAlign(AlignMode.Right, '0')] public string TelefoneDevedor;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string GerarRegistroComplementar;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        /// <summary>
        /// Sixty characters at positions 534 to 593, just before the sequence number. Outgoing
        /// lines normally leave it blank.
        /// </summary>
        [FieldFixedLength(60)][FieldAlign(AlignMode.Left, ' ')] public string CodigoErro;
        /// <summary>
        /// An int written as seven zero-padded digits in the last positions, e.g. 42 becomes
        /// "0000042". The field cannot hold more than 9999999.
        /// </summary>
        [FieldFixedLength(7)][FieldAlign(AlignMode.Right, '0')] public int SequencialDoArquivo;
    }
}
