/*
 * Lays out the 400-character detail line, record type 1, of a Syverel Santander CNAB400
 * remittance, with one fixed-width FileHelpers field per column range in declaration order. A
 * writer fills in the slip data: bank code, document number, face value, species, and issue and
 * due dates as ddMMyy. It also fills in the payer type, 14-digit CPF/CNPJ, name, address and CEP,
 * the guarantor's name, the company CNPJ, two instruction codes, and the fine and discount
 * settings. Right-aligned fields are filled with zeros on the left and left-aligned ones with
 * spaces on the right. An 11-digit CPF, for example, is written with three leading zeros to fill
 * its 14 columns.
 */
using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400SYVEREL.Registros
{
    /// <summary>
    /// The column widths are
    /// 1+1+3+1+1+2+10+13+2+6+2+14+1+2+2+25+6+40+40+8+13+40+14+6+10+2+10+13+106+6 = 400, ending with
    /// a six-digit SequencialArquivo in columns 395-400, as in the other Syverel remittance
    /// records. DataLimiteDesconto is raw six-character text, while DataEmissao and DataVencimento
    /// go through the date converter; those two cannot be left blank, because their default
    /// DateTime value is formatted like any other date. BonificacaoPorDia is an int written into
    /// ten zero-padded columns. PercentualMulta is a ten-character left-aligned string, so its
    /// format is whatever the caller supplies. TipoDeRegistro defaults to "1".
    /// </summary>
    [FixedLengthRecord]
    public class BancoSantanderCob400Detalhe1Syverel
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// 002-002
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoEmpresaNoBanco;

        /// <summary>
        /// 003-005
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// 006-006
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoTitulo;

        /// <summary>
        /// 007-007
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string CondicaoEmissaoPapeleta;

        /// <summary>
        /// 008-009
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoOcorrencia;

        /// <summary>
        /// 010-019
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDocumento;

        /// <summary>
        /// 020-032
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoTitulo;

        /// <summary>
        /// 033-034
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Especie;

        /// <summary>
        /// 035-040
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataEmissao;

        /// <summary>
        /// 041-042
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricaoPagador;

        /// <summary>
        /// 043-056
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string CpfCnpjPagador;

        /// <summary>
        /// 057-057
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Aceite;

        /// <summary>
        /// 058-059
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Instrucao1;

        /// <summary>
        /// 060-061
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string Instrucao2;

        /// <summary>
        /// 062-086
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroControleParticipante;

        /// <summary>
        /// 087-092
        /// </summary>
        [FieldFixedLength(6), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataVencimento;

        /// <summary>
        /// 093-132
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomePagador;

        /// <summary>
        /// 133-172
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoPagador;

        /// <summary>
        /// 173-180
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string Cep;

        /// <summary>
        /// 181-193
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto;

        /// <summary>
        /// 194-233
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeSacadorAvalista;

        /// <summary>
        /// 234-247
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string CnpjEmpresa;

        /// <summary>
        /// 248-253
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataLimiteDesconto;

        /// <summary>
        /// 254-263
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Right, '0')]
        public int BonificacaoPorDia;

        /// <summary>
        /// 264-265
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMulta;

        /// <summary>
        /// 266-275
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string PercentualMulta;

        /// <summary>
        /// 276-288
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDiaAtraso;

        /// <summary>
        /// 289-394
        /// </summary>
        [FieldFixedLength(106), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
