/*
 * FileHelpers layout of the PEFIN header line. Its widths add up to exactly 600 characters in
 * declaration order, the same as the detail line. A 392-character filler holds the columns up to
 * the error code and sequence number.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab600PEFIN.Registros
{
    /// <summary>
    /// Header do arquivo PEFIN da Serasa em 600 posições: raiz do CNPJ da empresa, data, contato, número da
    /// remessa e código de envio.
    /// </summary>
    [FixedLengthRecord]
    public class SerasaCob600HeaderPefin
    {
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoRegistro = "0";
        [FieldFixedLength(9)][FieldAlign(AlignMode.Right, '0')] public string CnpjEmpresa;
        /// <summary>
        /// Written and read as yyyyMMdd. When the field is empty on read, FieldNullValue makes it
        /// DateTime.MinValue instead of failing.
        /// </summary>
        [FieldFixedLength(8)][FieldNullValue(typeof(DateTime), "0001-01-01")][FieldConverter(ConverterKind.Date, "yyyyMMdd")] public DateTime DataDaGeracao;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string TelefoneInstituicao;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string RamalTelefone;
        [FieldFixedLength(70)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoContato;
        /// <summary>
        /// The default value has exactly 15 characters, so it fills the field with no padding.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string IdentificacaoDoArquivo = "SERASA-CONVEM04";
        /// <summary>
        /// An int written as six zero-padded digits.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int NumeroDaRemessa;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDeEnvioDeArquivo;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Left, ' ')] public string DiferencialDeRemessa;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Left, ' ')] public string Logon;
        [FieldFixedLength(392)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(60)][FieldAlign(AlignMode.Left, ' ')] public string CodigoErro;
        [FieldFixedLength(7)][FieldAlign(AlignMode.Right, '0')] public int SequencialDoArquivo;
    }
}
