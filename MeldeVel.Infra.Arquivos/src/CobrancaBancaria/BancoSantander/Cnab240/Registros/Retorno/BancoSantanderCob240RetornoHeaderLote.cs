using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240.Registros.Retorno
{
    /// <summary>
    /// Batch header (record 1) of the FEBRABAN 240-column billing layout.
    /// </summary>
    [FixedLengthRecord]
    public class BancoSantanderCob240RetornoHeaderLote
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
        /// 008-008 Tipo de registro (1 header de lote)
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// 009-009 Tipo de operação (R remessa, T retorno)
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string TipoOperacao;

        /// <summary>
        /// 010-011 Tipo de serviço (01 cobrança)
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoServico;

        /// <summary>
        /// 012-013 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        /// <summary>
        /// 014-016 Número da versão do layout do lote
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string LayoutLote;

        /// <summary>
        /// 017-017 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        /// <summary>
        /// 018-018 Tipo de inscrição da empresa: 1 CPF, 2 CNPJ
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricao;

        /// <summary>
        /// 019-033 Número de inscrição da empresa
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricao;

        /// <summary>
        /// 034-053 Código do convênio no banco
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string CodigoConvenio;

        /// <summary>
        /// 054-058 Agência mantenedora da conta
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 059-059 Dígito verificador da agência
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string AgenciaDigito;

        /// <summary>
        /// 060-071 Número da conta corrente
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string Conta;

        /// <summary>
        /// 072-072 Dígito verificador da conta
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string ContaDigito;

        /// <summary>
        /// 073-073 Dígito verificador da agência/conta
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string AgenciaContaDigito;

        /// <summary>
        /// 074-103 Nome da empresa
        /// </summary>
        [FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// 104-143 Mensagem 1
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem1;

        /// <summary>
        /// 144-183 Mensagem 2
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem2;

        /// <summary>
        /// 184-191 Número remessa/retorno
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string NumeroRemessa;

        /// <summary>
        /// 192-199 Data de gravação remessa/retorno
        /// </summary>
        [FieldFixedLength(8), FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataGeracao;

        /// <summary>
        /// 200-207 Data do crédito, blank in the bank's layout (the reader takes it from segment U)
        /// </summary>
        [FieldFixedLength(8), FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime? DataCredito;

        /// <summary>
        /// 208-240 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(33), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos3;
    }
}
