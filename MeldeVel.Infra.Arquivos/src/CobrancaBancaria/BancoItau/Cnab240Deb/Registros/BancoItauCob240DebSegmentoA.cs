using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab240Deb.Registros
{
    /// <summary>
    /// Segment A (record 3) of the 240-column direct debit remittance: the payer's account to debit,
    /// the amount, the date and the late charge.
    /// </summary>
    [FixedLengthRecord]
    public class BancoItauCob240DebSegmentoA
    {
        /// <summary>
        /// 001-003 Código do banco na compensação
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// 004-007 Lote de serviço
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;

        /// <summary>
        /// 008-008 Tipo de registro (3 detalhe)
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";

        /// <summary>
        /// 009-013 Número sequencial do registro no lote
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistroLote;

        /// <summary>
        /// 014-014 Código do segmento do registro detalhe
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Segmento = "A";

        /// <summary>
        /// 015-017 Tipo e código da instrução de movimento
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string InstrucaMovimento;

        /// <summary>
        /// 018-020 Código da câmara de compensação
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Camara;

        /// <summary>
        /// 021-023 Banco da conta a debitar
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string CodigoBanco;

        /// <summary>
        /// 024-028 Agência da conta a debitar
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 029-029 Brancos
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        /// <summary>
        /// 030-041 Conta a debitar
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string Conta;

        /// <summary>
        /// 042-042 Brancos
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        /// <summary>
        /// 043-043 Dígito da conta a debitar
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string ContaDigito;

        /// <summary>
        /// 044-073 Nome do debitado
        /// </summary>
        [FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoDebitado;

        /// <summary>
        /// 074-093 Número atribuído pela empresa
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        /// <summary>
        /// 094-101 Data para o lançamento do débito
        /// </summary>
        [FieldFixedLength(8), FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataLacamentoDebito;

        /// <summary>
        /// 102-104 Tipo da moeda (REA real)
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')]
        public string TipoMoeda;

        /// <summary>
        /// 105-119 Quantidade da moeda
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(FiveDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal QuantidadeMoeda;

        /// <summary>
        /// 120-134 Valor do lançamento
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoLancamento;

        /// <summary>
        /// 135-154 Número atribuído pelo banco
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string NossoNumero;

        /// <summary>
        /// 155-162 Data real do débito (retorno)
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataReal;

        /// <summary>
        /// 163-177 Valor real do débito (retorno)
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string ValorReal;

        /// <summary>
        /// 178-179 Tipo do encargo por dia de atraso
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoEncargoDiaDeAtraso;

        /// <summary>
        /// 180-196 Valor do encargo por dia de atraso
        /// </summary>
        [FieldFixedLength(17), FieldAlign(AlignMode.Right, '0')]
        public string ValorEncargoDiaDeAtraso;

        /// <summary>
        /// 197-212 Complemento do histórico
        /// </summary>
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')]
        public string Historico;

        /// <summary>
        /// 213-216 Brancos
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos3;

        /// <summary>
        /// 217-230 Inscrição do debitado
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricao;

        /// <summary>
        /// 231-240 Códigos das ocorrências para retorno
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string Ocorrencias;
    }
}
