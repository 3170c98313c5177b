using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinvest.Cnb400.Registros.Retorno
{
    /// <summary>
    /// Classe de Trailer do Arquivo de Retorno Finvest CNAB 400
    /// </summary>
    [FixedLengthRecord]
    public class BancoFinvestCob400TrailerRetorno
    {
        #region 001-001 - Identificação de Registro Trailler

        /// <summary>
        /// 001-001 - Identificação do Registro - 9
        /// Manual Pág 12 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoDoRegistro = "9";

        #endregion 001-001 - Identificação de Registro Trailler

        #region 002-002 - Identificação do Retorno

        /// <summary>
        /// 002-002 - Identificação do Retorno - 2
        /// Manual Pág 07 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoDoRetorno;

        #endregion 002-002 - Identificação do Retorno

        #region 003-004 - Tipo de Registro

        /// <summary>
        /// 003-004 - Tipo de Registro - 01
        /// Manual Pág 12 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoTipoDeRegistro;

        #endregion 003-004 - Tipo de Registro

        #region 005-007 - Código do Banco

        /// <summary>
        /// 005-007 - Código do Banco - 512 (Este código é atribuido pelo Banco)
        /// Manual Pág 12 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoBanco;

        #endregion 005-007 - Código do Banco

        #region 008-017 - Brancos

        /// <summary>
        /// Filler for columns 008-017. Its 10 characters place the title count at column 018.
        /// </summary>
        [FieldFixedLength(10)] [FieldAlign(AlignMode.Left, ' ')] public string Brancos1;

        #endregion 008-017 - Brancos

        #region 018-025 - Quantidade de Títulos em Cobrança

        /// <summary>
        /// 018-025 - Quantidade de Títulos na Cobrança
        /// Manual Pág 12 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeTitulo;

        #endregion 018-025 - Quantidade de Títulos em Cobrança

        #region 026-039 - Valor Total dos Títulos em Cobrança

        /// <summary>
        /// 026-039 - Valor Total dos Títulos na Cobrança
        /// Manual Pág 12 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorTotalTitulos;

        #endregion 026-039 - Valor Total dos Títulos em Cobrança

        #region 040-047 - Número de Aviso Bancário

        /// <summary>
        /// 040-047 - Número do Aviso Bancário
        /// Manual Pág 13 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDoAvisoBancario;

        #endregion 040-047 - Número de Aviso Bancário

        #region 048-057 - Brancos

        /// <summary>
        /// Filler for columns 048-057. Its 10 characters place the entry confirmation count at
        /// column 058.
        /// </summary>
        [FieldFixedLength(10)] [FieldAlign(AlignMode.Left, ' ')] public string Brancos2;

        #endregion 048-057 - Brancos

        #region 058-062 - Quantidade de Registros: Confirmação de Entradas

        /// <summary>
        /// 058-062 - Quantidade de Registros: Confirmação de Entradas
        /// Manual Pág 13 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeDeRegistrosConfirmacaoDeEntradas;

        #endregion 058-062 - Quantidade de Registros: Confirmação de Entradas

        #region 063-074 - Valor Total dos Registros: Confirmação de Entradas

        /// <summary>
        /// 063-074 - Valor Total dos Registros: Confirmação de Entradas
        /// Manual Pág 13 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorDosRegistrosConfirmacaoDeEntradas;

        #endregion 063-074 - Valor Total dos Registros: Confirmação de Entradas

        #region 075-086 - Valor Total dos Registros: Liquidações

        /// <summary>
        /// 075-086 - Valor Total dos Registros: Liquidações
        /// Manual Pág 13 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorDosRegistrosLiquidacao;

        #endregion 075-086 - Valor Total dos Registros: Liquidações

        #region 087-091 - Quantidade de Registros: Liquidações

        /// <summary>
        /// 087-091 - Quantidade de Registros: Liquidações
        /// Manual Pág 13 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeDeRegistrosLiquidacao;

        #endregion 087-091 - Quantidade de Registros: Liquidações

        #region 092-103 - Valor Total dos Registros: Debitados por Conta

        /// <summary>
        /// 092-103 - Valor Total dos Registros: Debitados por Conta
        /// Manual Pág 13 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorDosRegistrosOcorrencia6;

        #endregion 092-103 - Valor Total dos Registros: Debitados por Conta

        #region 104-108 - Quantidade de Registros: Baixados

        /// <summary>
        /// 104-108 - Quantidade dos Registros: Baixados
        /// Manual Pág 13 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeDeRegistrosBaixados;

        #endregion 104-108 - Quantidade de Registros: Baixados

        #region 109-120 - Valor Total dos Registros: Baixados

        /// <summary>
        /// 109-120 - Valor Total dos Registros: Baixados
        /// Manual Pág 13 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorDosRegistrosBaixados;

        #endregion 109-120 - Valor Total dos Registros: Baixados

        #region 121-125 - Quantidade de Registros: Abatimentos Cancelados

        /// <summary>
        /// 121-125 - Quantidade de Registros: Abatimentos Cancelados
        /// Manual Pág 13 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeDeRegistrosAbatimentoCancelado;

        #endregion 121-125 - Quantidade de Registros: Abatimentos Cancelados

        #region 126-137 - Valor Total dos Registros: Abatimentos Cancelados

        /// <summary>
        /// 126-137 - Valor Total dos Registros: Abatimentos Cancelados
        /// Manual Pág 13 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorDosRegistrosAbatimentoCancelado;

        #endregion 126-137 - Valor Total dos Registros: Abatimentos Cancelados

        #region 138-142 - Quantidade de Registros: Vencimentos Alterados

        /// <summary>
        /// 138-142 - Quantidade de Registros: Vencimentos Alterados
        /// Manual Pág 14 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeDeRegistrosVencimentoAlterado;

        #endregion 138-142 - Quantidade de Registros: Vencimentos Alterados

        #region 143-154 - Valor Total dos Registros: Vencimentos Alterados

        /// <summary>
        /// 143-154 - Valor Total dos Registros: Vencimentos Alterados
        /// Manual Pág 14 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorDosRegistrosVencimentoAlterado;

        #endregion 143-154 - Valor Total dos Registros: Vencimentos Alterados

        #region 155-159 - Quantidade de Registros: Abatimentos Concedidos

        /// <summary>
        /// 155-159 - Quantidade de Registros: Abatimentos Concedidos
        /// Manual Pág 14 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeDeRegistrosAbatimentoConcedido;

        #endregion 155-159 - Quantidade de Registros: Abatimentos Concedidos

        #region 160-171 - Valor Total dos Registros: Abatimentos Concedidos

        /// <summary>
        /// 160-171 - Valor Total dos Registros: Abatimentos Concedidos
        /// Manual Pág 14 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorDosRegistrosAbatimentoConcedido;

        #endregion 160-171 - Valor Total dos Registros: Abatimentos Concedidos

        #region 172-176 - Quantidade de Registros: Protestos

        /// <summary>
        /// 172-176 - Quantidade de Registros: Confirmação da Instrução de Protesto
        /// Manual Pág 14 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeDeRegistrosConfirmacaoDaInstrucaoProtesto;

        #endregion 172-176 - Quantidade de Registros: Protestos

        #region 177-188 - Valor Total dos Registros: Protestos

        /// <summary>
        /// 177-188 - Valor Total dos Registros: Confirmação da Instrução de Protesto
        /// Manual Pág 14 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorDosRegistrosConfirmacaoDaInstrucaoProtesto;

        #endregion 177-188 - Valor Total dos Registros: Protestos

        #region 189-362 - Brancos

        /// <summary>
        /// Filler for columns 189-362. This 174-character field must keep that width so the
        /// apportionment total starts at column 363.
        /// </summary>
        [FieldFixedLength(174)] [FieldAlign(AlignMode.Left, ' ')] public string brancos3;

        #endregion 189-362 - Brancos

        #region 363-377 - Valor total de Rateios

        /// <summary>
        /// 363-377 - Valor total de Rateios
        /// Manual Pág 15 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(FourDecimalConverter))]
        public decimal ValorTotalRateios;

        #endregion 363-377 - Valor total de Rateios

        #region 378-385 - Quantidade de Rateios efetuados

        /// <summary>
        /// 378-385 - Quantidade de Rateios efetuados
        /// Manual Pág 15 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeRateiosEfetuados;

        #endregion 378-385 - Quantidade de Rateios efetuados

        #region 386-394 - Brancos

        /// <summary>
        /// Filler for columns 386-394. Its 9 characters keep the sequence number in the last six
        /// columns of the 400-column record.
        /// </summary>
        [FieldFixedLength(9)] [FieldAlign(AlignMode.Left, ' ')] public string Brancos4;

        #endregion 386-394 - Brancos

        #region 395-400 - Sequencial Arquivo

        /// <summary>
        /// 395-400 - Número Sequencial do Registro no Arquivo.
        /// Manual Pág 15 - Versão 22/05/2013
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;

        #endregion 395-400 - Sequencial Arquivo
    }
}
