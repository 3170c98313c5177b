using System;
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Cielo.V14
{
    /// <summary>
    /// Registro 0 – Header do Arquivo
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Registro0HeaderDoArquivoV14
    {
        /// <summary>
        /// Posição: 01 a 01
        /// Tipo: N
        /// Tamanho: 01
        /// Descrição: Identificação do Registro Obrigatoriamente 0.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro;

        /// <summary>
        /// Posição: 02 a 11
        /// Tipo: N
        /// Tamanho: 10
        /// Descrição: Número da Filial. Para a C.IELO é obrigatório o preenchimento deste campo, para o envio de arquivos.
        /// </summary>
        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDaFilial;

        /// <summary>
        /// Posição: 12 a 19
        /// Tipo: N
        /// Tamanho: 08
        /// Descrição: Data do processamento (AAAAMMDD)
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataDoProcessamento;

        /// <summary>
        /// Posição: 20 a 27
        /// Tipo: N
        /// Tamanho: 8
        /// Descrição: Data inicial – A data inicial do período pesquisado para arquivo de resposta, no formato AAAAMMDD.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime PeriodoInicial;

        /// <summary>
        /// Posição: 28 a 35
        /// Tipo: N
        /// Tamanho: 08
        /// Descrição: Data final – A data final do período pesquisado para arquivo de resposta, no formato AAAAMMDD.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime PeriodoFinal;

        /// <summary>
        /// Posição: 36 a 42
        /// Tipo: N
        /// Tamanho: 7
        /// Descrição: Código do arquivo atual – Para a CIELO é obrigatório o preenchimento deste campo. Número de identificação do arquivo, sendo que o 0 (ZERO) é o primeiro arquivo de uma sequência, 1 o segundo e assim por diante.
        /// </summary>
        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequenciaDoArquivo;

        /// <summary>
        /// Posição: 43 a 47
        /// Tipo: AN
        /// Tamanho: 5
        /// Descrição: Nome da operadora – Fixo CIELO.
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left)]
        public string NomeDaOperadora;

        /// <summary>
        /// Posição: 48 a 49
        /// Tipo: N
        /// Tamanho: 2
        /// Descrição: 01 - Transmissão de Arquivo
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string OpcaoDeExtrato;

        /// <summary>
        /// Posição: 50 a 50
        /// Tipo: AN
        /// Tamanho: 1
        /// Descrição: Utilizado para arquivo de resposta a transmissão – T - Arquivo Texto
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left)]
        public string Transmissao;

        /// <summary>
        /// Posição: 51 a 70
        /// Tipo: AN
        /// Tamanho: 20
        /// Descrição: Utilizado na Opção 00, com o nome do arquivo, com no máximo 20 posições, para gravar em mídia magnética.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left)]
        public string CaixaPostal;

        /// <summary>
        /// Posição: 71 a 73
        /// Tipo: N
        /// Tamanho: 3
        /// Descrição: 014 – Versão do Layout.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left)]
        public string VersaoDoLayout;

        /// <summary>
        /// Posição: 74 a 250
        /// Tipo: AN
        /// Tamanho: 177
        /// Descrição: Filler.
        /// </summary>
        [FieldFixedLength(177)]
        [FieldAlign(AlignMode.Left)]
        [FieldOptional]
        public string UsoCielo;
    }
}
