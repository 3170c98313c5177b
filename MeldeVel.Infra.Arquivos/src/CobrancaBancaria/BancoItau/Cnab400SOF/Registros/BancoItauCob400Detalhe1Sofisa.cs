/*
 * Defines the main 1-type detail line of the Sofisa remittance, one instance per collection
 * document. FileHelpers writes the fields in declaration order, each cut or padded to its
 * FieldFixedLength. Right-aligned '0' fields get leading zeros and left-aligned ' ' fields get
 * trailing blanks. Initialised fields are defaults that the remittance generator may overwrite: it
 * always sets Banco, Ocorrencia, Especie and SequencialArquivo, and it sets the multa, discount
 * and protest fields only when the document has matching messages.
 */
using System;
using FileHelpers;
// ReSharper disable InconsistentNaming
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400SOF.Registros
{
    [FixedLengthRecord]
    public class BancoItauCob400Detalhe1Sofisa
    {
        [FieldFixedLength(1)]
        public string TipoDeRegistro = "1";

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string EmpresaTipoInscricao;

        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string EmpresaInscricao;

        /// <summary>
        /// 85- Não emite boleto secundario
        /// 86 - Emite boleto Secundário
        /// </summary>
        [FieldFixedLength(2)]
        public string OutrosId = "85";

        /// <summary>
        /// Filled with "341" when the document's wallet is "109", otherwise with "637".
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Convenio;

        [FieldFixedLength(25)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDeControleParticipante;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Moeda = "9"; //Real

        /// <summary>
        /// Filled by the generator with our-number digits without symbols, and leading zeros may be
        /// stripped first; the '0' alignment puts them back, so "123" is written as nineteen
        /// columns ending in 123.
        /// </summary>
        [FieldFixedLength(19)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NossoMumeroCorrespondente;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Branco1 = " ";

        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NossoNumero;

        /// <summary>
        /// One column taken from the account's OutrasInformacoes2 after trimming, or "4" when that
        /// value is null.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDaCarteira;

        /// <summary>
        /// Default "109" is right-aligned in 20 columns, so it is written as seventeen zeros
        /// followed by 109.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Carteira = "109";

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// Copied from the account's remittance action, for example "01" when titles are being
        /// entered.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Ocorrencia;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SeuNumero;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDocumento;

        /// <summary>
        /// Nullable and written as day, month and two-digit year, for example 5 March 2024 becomes
        /// 050324.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime? DataVencimento;

        [FieldFixedLength(13)]
        public decimal ValorDoTitulo;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string BancoCobrador = "000";

        /// <summary>
        /// The four-zero default still fills the fifth column with a leading zero.
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string AgenciaCobradora = "0000";

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Especie = "04";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Aceite;

        [FieldFixedLength(6)]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataEmissao;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Instrucao1;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Instrucao2;

        [FieldFixedLength(13)]
        public decimal ValorJurosDia;

        /// <summary>
        /// A string, not a date: the generator formats the discount message date as ddMMyy before
        /// assigning it.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteDesconto;

        [FieldFixedLength(13)]
        public decimal ValorDesconto;

        [FieldFixedLength(13)]
        public decimal ValorIOF = 0;

        [FieldFixedLength(13)]
        public decimal ValorAbatimento = 0;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricaoPagador;

        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string InscricaoPagador;

        [FieldFixedLength(30)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NomePagador;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Branco2 = "     ";

        [FieldFixedLength(40)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Endereco;

        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Bairro;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Cep;

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Cidade;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Estado;

        [FieldFixedLength(30)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Branco3 = "                          ";

        /// <summary>
        /// Holds either protest days or write-off days, whichever rule in the generator ran last;
        /// "5" is written as 0005.
        /// </summary>
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DiasProtestoDevolucao;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Moeda2 = "  ";

        /// <summary>
        /// The default "1" is replaced by the running record counter, so the first detail after the
        /// header normally carries 2.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo = "1";

        /// <summary>
        /// The literal is left-aligned, so "Itau" is followed by 17 blanks.
        /// </summary>
        [FieldFixedLength(21)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodigoCliente = "Itau";

        /// <summary>
        /// Receives "0" when the document has no multa message, which is written as 000.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoMulta;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DiasAplicarMulta;

        /// <summary>
        /// Holds digits with separators removed, for example "250" is written as 0250.
        /// </summary>
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string PercentualMulta;

        [FieldFixedLength(60)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Branco4 = "                ";

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Branco5 = "   ";
    }
}
