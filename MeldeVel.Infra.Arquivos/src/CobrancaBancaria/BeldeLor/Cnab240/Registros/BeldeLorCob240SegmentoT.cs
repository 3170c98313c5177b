using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240.Registros
{
    /// <summary>
    /// Segment T (record 3) of the return file: the slip's identification, value and occurrence.
    /// </summary>
    [FixedLengthRecord]
    public class BeldeLorCob240SegmentoT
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
        public string Segmento = "T";

        /// <summary>
        /// 015-015 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos1;

        /// <summary>
        /// 016-017 Código de movimento
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMovimentoRetorno;

        /// <summary>
        /// 018-022 Agência mantenedora da conta
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// 023-023 Dígito verificador da agência
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string AgenciaDigito;

        /// <summary>
        /// 024-035 Número da conta corrente
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string Conta;

        /// <summary>
        /// 036-036 Dígito verificador da conta
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string ContaDigito;

        /// <summary>
        /// 037-037 Dígito verificador da agência/conta
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string AgenciaContaDigito;

        /// <summary>
        /// 038-057 Identificação do título no banco
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string NossoNumero;

        /// <summary>
        /// 058-058 Código da carteira
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string CodigoCarteira;

        /// <summary>
        /// 059-073 Número do documento de cobrança
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDocumento;

        /// <summary>
        /// 074-081 Data do vencimento do título
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataVencimento;

        /// <summary>
        /// 082-096 Valor nominal do título
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDoTitulo;

        /// <summary>
        /// 097-099 Número do banco cobrador/recebedor
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string BancoCobrador;

        /// <summary>
        /// 100-104 Agência cobradora/recebedora
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AgenciaCobradora;

        /// <summary>
        /// 105-105 Dígito da agência cobradora
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string AgenciaCobradoraDigito;

        /// <summary>
        /// 106-130 Identificação do título na empresa
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        /// <summary>
        /// 131-132 Código da moeda
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMoeda;

        /// <summary>
        /// 133-133 Tipo de inscrição do pagador
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricaoSacado;

        /// <summary>
        /// 134-148 Número de inscrição do pagador
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        public string InscricaoSacado;

        /// <summary>
        /// 149-188 Nome do pagador
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeSacado;

        /// <summary>
        /// 189-198 Número do contrato da operação de crédito
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroContrato;

        /// <summary>
        /// 199-213 Valor da tarifa/custas
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTarifas;

        /// <summary>
        /// 214-223 Motivos da ocorrência
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string MotivosOcorrencia;

        /// <summary>
        /// 224-240 Uso exclusivo FEBRABAN
        /// </summary>
        [FieldFixedLength(17), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;
    }
}
