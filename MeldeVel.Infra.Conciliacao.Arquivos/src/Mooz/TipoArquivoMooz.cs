/*
 * Holds string constants naming the two statement kinds, sales and payments, and the layout code
 * expected for each.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Mooz
{
    public class TipoArquivoMooz
    {
        public const string TIPO_EXTRATO_VENDA = "EXTRATO DE VENDAS";

        public const string TIPO_EXTRATO_PAGAMENTO = "EXTRATO DE PAGAMENTOS";

        public const string CODIGO_LAYOUT_Mooz_PAGAMENTO = "V4.0.0P";

        public const string CODIGO_LAYOUT_Mooz_VENDAS = "V4.0.0V";
	}
}
