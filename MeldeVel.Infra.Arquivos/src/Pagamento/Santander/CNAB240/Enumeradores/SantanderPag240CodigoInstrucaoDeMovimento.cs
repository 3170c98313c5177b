/*
 * Two-digit movement instruction codes for Santander CNAB 240 payment detail records, kept as
 * strings, which keeps the leading zero in "00" and "09"; the parentheses around each value change
 * nothing.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Santander.CNAB240.Enumeradores
{
    public static class SantanderPag240CodigoInstrucaoDeMovimento
    {
        public const string INCLUSÃO_DE_REGISTRO_DETALHE_LIBERADO = ("00");
        public const string INCLUSAO_REGISTRO_DETALHE_BLOQUEADO = ("09");
        public const string ALTERAÇÃO_PAGAMENTO_LIBERADO_PARA_BLOQUEADO = ("10");
        public const string ALTERACAO_PAGAMENTO_BLOQUEADO_LIBERADO = ("11");
        public const string AUTORIZAÇÃO_DO_PAGAMENTO = ("14");
        public const string ESTORNO_POR_DEVOLUÇÃO_CÂMARA_CENTRALIZADORA = ("33");
        public const string EXCLUSAO_REGISTRO_DETALHE = ("99");
    }
}
