using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinvest.Cnb400.Registros.Retorno
{
    /// <summary>
    /// Classe de Detalhe do Arquivo de Retorno Finvest CNAB 400
    /// </summary>
    [FixedLengthRecord]
    public class BancoFinvestCob400Detalhe1Retorno
    {
        #region 001-001 - Identificação do Registro Transação

        /// <summary>
        /// 001-001 - Tipo de Registro - 1
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        #endregion Tipo de Registro

        #region 002-003 - Tipo de Inscrição

        /// <summary>
        /// 002-003 - Identificação do Tipo de Inscrição da Empresa. 01-CPF 02-CNPJ (com Retorno do Banco).
        /// Manual Pág 09 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string EmpresaTipoInscricao;

        #endregion 002-003 - Tipo de Inscrição

        #region 004-017 - Inscricao

        /// <summary>
        /// 004-017 - Número de Inscrição da Empresa - deve ser preenchido com os dígitos identificadores do CPF ou CNPJ.
        /// Manual Pág 09 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string EmpresaInscricao;

        #endregion 004-017 - Inscricao

        #region 018-020 - Zeros

        /// <summary>
        /// Filler for columns 018-020. FileHelpers reads fields in declaration order, so this width
        /// must stay 3 for the company identification to start at column 021.
        /// </summary>
        [FieldFixedLength(3)] [FieldAlign(AlignMode.Right, '0')] public string Zeros1;

        #endregion 018-020 - Zeros

        #region 021-037 - Identificação da Empresa Beneficiário no Banco

        /// <summary>
        /// 021-037 - Identificação da Empresa
        /// Manual Pág 08 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(17)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoDaEmpresaBeneficiarioNoBanco;

        #endregion 021-037 - Identificação da Empresa Beneficiário no Banco

        #region 038-062 - Número Controle do Participante

        /// <summary>
        /// 038-062 - Número Controle do Participante
        /// Manual Pág 08
        /// </summary>
        [FieldFixedLength(25)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroControleDoParticipanteSeuNumero;

        #endregion 038-062 - Número Controle do Participante

        #region 063-070 - Zeros

        /// <summary>
        /// Filler for columns 063-070. Its 8 characters keep the bank's title identification
        /// starting at column 071.
        /// </summary>
        [FieldFixedLength(8)] [FieldAlign(AlignMode.Right, '0')] public string Zeros2;

        #endregion 063-070 - Zeros

        #region 071-082 - Identificação do Título no Banco

        /// <summary>
        /// 071-082 - Identificação do Título no Banco
        /// Manual Pág 09 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoDoTituloNoBanco;

        #endregion 071-082 - Identificação do Título no Banco

        #region 083-092 - Uso Exclusivo Banco

        /// <summary>
        /// 083-092 - Uso Exclusivo Banco
        /// Manual Pág 09 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, '0')]
        public string UsoExclusivoBanco;

        #endregion 083-092 - Uso Exclusivo Banco

        #region 093-104 - Uso Exclusivo Banco 2

        /// <summary>
        /// 093-104 - Uso Exclusivo Banco 2
        /// Manual Pág 09 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string UsoExclusivoBanco2;

        #endregion 093-104 - Uso Exclusivo Banco 2

        #region 105-105 - Indicador de Rateio de Crédito

        /// <summary>
        /// 105-105 - Indicador_De_Rateio_Credito
        /// Manual Pág 09 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string IndicadorDeRateioCredito;

        #endregion 105-105 - Indicador de Rateio de Crédito

        #region 106-107 - Pagamento Parcial

        /// <summary>
        /// 106-107 - Pagamento_Parcial
        /// Manual Pág 09 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string PagamentoParcial;

        #endregion 106-107 - Pagamento Parcial

        #region 108-108 - Carteira

        /// <summary>
        /// 108-108 - Carteira
        /// Manual Pág 09 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Carteira;

        #endregion 108-108 - Carteira

        #region 109-110 - Identificação de Ocorrência

        /// <summary>
        /// 109-110 - Identificação de Ocorrência - Ocorrência do Arquivo
        /// Código da instrução/ocorrência
        /// Manual Pág 09 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoDeOcorrencia;

        #endregion 109-110 - Identificação de Ocorrência

        #region 111-116 - Data da Ocorrência

        /// <summary>
        /// 111-116 - DataOcorrencia
        /// Manual Pág 09 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(6)]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataOcorrencia;

        #endregion 111-116 - Data da Ocorrência

        #region 117-126 - Número do Documento

        /// <summary>
        /// 117-126 - Número do Documento
        /// Manual Pág 09 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDoDocumento;

        #endregion 117-126 - Número do Documento

        #region 127-146 - NOSSO NÚMERO

        /// <summary>
        /// 127-146 - Nosso_Numero
        /// Manual Pág 09 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NossoNumero;

        #endregion 127-146 - NOSSO NÚMERO

        #region 147-152 - Vencimento

        /// <summary>
        /// 147-152 - Data do Vencimento do Título
        /// Manual Pág 09 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(6)]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataVencimentoTitulo;

        #endregion 147-152 - Vencimento

        #region 153-165 - Valor do Título

        /// <summary>
        /// 153-165 - Valor do Título
        /// Manual Pág 09 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDoTitulo;

        #endregion 153-165 - Valor do Título

        #region 166-168 - Código Banco Cobrança

        /// <summary>
        /// 166-168 - Código do Banco Cobrador
        /// Manual Pág 09 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string BancoCobranca;

        #endregion 166-168 - Código Banco Cobrança

        #region 169-173 - Código Agencia Cobrança

        /// <summary>
        /// 169-173 - Código da Agência
        /// Manual Pág 09 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string AgenciaCobranca;

        #endregion 169-173 - Código Agencia Cobrança

        #region 174-175 - Espécie do Título

        /// <summary>
        /// 174-175 - Espécie do Título
        /// Manual Pág 10 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string EspecieDoTitulo;

        #endregion 174-175 - Espécie do Título

        #region 176-188 - Valor das Despesas de Cobrança

        /// <summary>
        /// 176-188 - Valor das Despesas de Cobrança (Tarifas Bancárias)
        /// Manual Pág 10 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDespesasCobranca;

        #endregion 176-188 - Valor das Despesas de Cobrança

        #region 189-201 - Valor das Despesas de Cartório

        /// <summary>
        /// 189-201 - Valor das Despesas de Cartório
        /// Manual Pág 10 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDespesasCartorio;

        #endregion 189-201 - Valor das Despesas de Cartório

        #region 202-214 - Valor dos Juros Descontados

        /// <summary>
        /// 202-214 - Valor do Juros de Desconto
        /// Manual Pág 10 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorJurosDescontado;

        #endregion 202-214 - Valor dos Juros Descontados

        #region 215-227 - Valor do IOF a ser recolhido

        /// <summary>
        /// 215-227 - Valor do IOF
        /// Manual Pág 10 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorIof;

        #endregion 215-227 - Valor do IOF a ser recolhido

        #region 228-240 - Valor Abatimento

        /// <summary>
        /// 228-240 - Valor do Abatimento
        /// Manual Pág 10 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorAbatimento;

        #endregion 228-240 - Valor Abatimento

        #region 241-253 - Valor do Desconto

        /// <summary>
        /// 241-253 - Valor do Desconto Concedido
        /// Manual Pág 11 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDesconto;

        #endregion 241-253 - Valor do Desconto

        #region 254-266 - Valor Pago

        /// <summary>
        /// 254-266 - Valor do Pagamento
        /// Espécies de pagamento
        /// - Valores destinados ao Beneficiário
        /// - A Vista e/ou Moeda, Cheque e Título (Liquidação até Vencimento)
        /// - Valor de Juros/Multas + (Liquidação até Vencimento)
        /// - Cartões de Crédito
        /// Espécies que não constam deste documento e que não caracterizam cobrança segura (Rejeitadas conj.: 647, 671, 591 e 855).
        /// Manual Pág 11 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorPago;

        #endregion 254-266 - Valor Pago

        #region 267-279 - Valor Juros

        /// <summary>
        /// 267-279 - Valor dos Juros + Multas
        /// Manual Pág 11 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorJuros;

        #endregion 267-279 - Valor Juros

        #region 280-292 - Outros Créditos

        /// <summary>
        /// 280-292 - Outros Créditos
        /// Manual Pág 11 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal OutrosCreditos;

        #endregion 280-292 - Outros Créditos

        #region 293-294 - Brancos

        /// <summary>
        /// Filler for columns 293-294. Its width must stay 2 so that Aceite is read from column
        /// 295.
        /// </summary>
        [FieldFixedLength(2)] [FieldAlign(AlignMode.Right, '0')] public string Brancos2;

        #endregion 293-294 - Brancos

        #region 295-295 - Aceite

        /// <summary>
        /// 295-295 - Aceite
        /// Manual Pág 11 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Aceite;

        #endregion 295-295 - Aceite

        #region 296-301 - Data do Crédito

        /// <summary>
        /// 296-301 - Data do Crédito
        /// Manual Pág 11 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(6)]
        public string DataCretido;

        #endregion 296-301 - Data Credito

        #region 302-304 - Origem do Pagamento

        /// <summary>
        /// 302-304 - Origem do Pagamento (CNB)
        /// Manual Pág 11 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string OrigemPagamento;

        #endregion 302-304 - Origem do Pagamento

        #region 305-314 - Brancos

        /// <summary>
        /// Filler for columns 305-314. Its 10 characters keep the fee debit bank code at columns
        /// 315-318.
        /// </summary>
        [FieldFixedLength(10)] [FieldAlign(AlignMode.Left, ' ')] public string Brancos;

        #endregion 305-314 - Brancos

        #region 315-318 - Código do Banco

        /// <summary>
        /// 315-318 - Código do Banco para Débito de Tarifa
        /// Manual Pág 11 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoBanco;

        #endregion 315-318 - Código do Banco

        #region 319-328 - Motivo Rejeicao

        /// <summary>
        /// 319-328 - Motivo da Rejeição
        /// Manual Pág 11 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left, '0')]
        public string MotivoRejeicao;

        #endregion 319-328 - Motivo Rejeicao

        #region 329-368 - Brancos

        /// <summary>
        /// Filler for columns 329-368. Its 40 characters place the notary number at 369-370.
        /// </summary>
        [FieldFixedLength(40)] [FieldAlign(AlignMode.Left, ' ')] public string Brancos3;

        #endregion 329-368 - Brancos

        #region 369-370 - Número de Cartório

        /// <summary>
        /// 369-370 - Número do Cartório
        /// Manual Pág 12 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroCartorio;

        #endregion 369-370 - Número de Cartório

        #region 371-380 - Número de Protocolo

        /// <summary>
        /// 371-380 - Número do Protocolo
        /// Manual Pág 12 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroProtocolo;

        #endregion 371-380 - Número de Protocolo

        #region 381-394 - Brancos

        /// <summary>
        /// Filler for columns 381-394. Its 14 characters keep the sequence number in the last six
        /// columns, 395-400. All field widths of this record add up to 400.
        /// </summary>
        [FieldFixedLength(14)] [FieldAlign(AlignMode.Left, ' ')] public string Brancos5;

        #endregion 381-394 - Brancos

        #region 395-400 - Sequencial Arquivo

        /// <summary>
        /// 395-400 - Número Sequencial do Registro no Arquivo.
        /// Manual Pág 12 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;

        #endregion 395-400 - Sequencial Arquivo
    }
}
