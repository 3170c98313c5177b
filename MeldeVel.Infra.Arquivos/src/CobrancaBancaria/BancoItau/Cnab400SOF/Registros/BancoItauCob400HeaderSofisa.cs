/*
 * Defines the 0-type header that opens the Sofisa remittance; its 400 columns identify remittance
 * and service, agreement, company name, bank and generation date. FileHelpers writes the fields in
 * declaration order. The generator fills the header first, so it normally takes sequence number 1,
 * and it sets Banco to "637" with the Sofisa bank name.
 */
using System;
using FileHelpers;

// ReSharper disable InconsistentNaming
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400SOF.Registros
{
    [FixedLengthRecord]
    public class BancoItauCob400HeaderSofisa
    {
        [FieldFixedLength(1)]
        public string TipoDoRegistro = "0";

        /// <summary>
        /// An int in a single column; the generator assigns the integer value of the remittance
        /// file type.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public int CodigoRemessa;

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string LiteralRemessa;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoServico = "01";

        /// <summary>
        /// Right-aligned with blanks, so "COBRANCA" gets seven leading blanks to fill 15 columns.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string LiteralServico;

        /// <summary>
        /// The generator assigns "01", which the four-column zero alignment writes as 0001.
        /// </summary>
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeServico = "01";

        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Prefixo_e_Agencia_e_Conta;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Convenio;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string Linha2Brancos = "      ";

        [FieldFixedLength(25)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string NomeDaEmpresa;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string NomeDoBanco;
        
        /// <summary>
        /// Uses a four-digit year in 8 columns, unlike the ddMMyy dates of the detail lines.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataGeracao;

        [FieldFixedLength(281)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string Linha3Brancos = "                                                                                                                                                                                                                                                                                                                      ";

        /// <summary>
        /// The generator overwrites this with the first counter value, which is 1 for a new
        /// generator instance.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo = "1";
    }
}
