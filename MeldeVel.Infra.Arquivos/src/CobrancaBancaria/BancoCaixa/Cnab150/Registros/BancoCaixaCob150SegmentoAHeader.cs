using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoCaixa.Cnab150.Registros
{
    /// <summary>
    /// Record A (header) of the FEBRABAN 150-column automatic debit file.
    /// </summary>
    [FixedLengthRecord]
    public class BancoCaixaCob150SegmentoAHeader
    {
        /// <summary>
        /// 001-001 A.01 Código do registro
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string CodigoDoRegistro = "A";

        /// <summary>
        /// 002-002 A.02 Código de remessa (1 remessa, 2 retorno)
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string CodigoDeRemessa;

        /// <summary>
        /// 003-022 A.03 Código do convênio
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string CodigoDoConvenio;

        /// <summary>
        /// 023-042 A.04 Nome da empresa
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDaEmpresa;

        /// <summary>
        /// 043-045 A.05 Código do banco
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// 046-065 A.06 Nome do banco
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoBanco;

        /// <summary>
        /// 066-073 A.07 Data de geração do arquivo (AAAAMMDD)
        /// </summary>
        [FieldFixedLength(8), FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataGeracao;

        /// <summary>
        /// 074-079 A.08 Número sequencial do arquivo (NSA)
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string NumeroSequencialArquivo;

        /// <summary>
        /// 080-081 A.09 Versão do layout
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string VersaoDoLayout;

        /// <summary>
        /// 082-098 A.10 Identificação do serviço (DÉBITO AUTOMÁTICO)
        /// </summary>
        [FieldFixedLength(17), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificacaoDoServico;

        /// <summary>
        /// 099-150 A.11 Reservado para o futuro
        /// </summary>
        [FieldFixedLength(52), FieldAlign(AlignMode.Left, ' ')]
        public string Reservado;
    }
}
