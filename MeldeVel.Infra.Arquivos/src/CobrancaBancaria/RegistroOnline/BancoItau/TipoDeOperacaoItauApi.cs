/*
 * Holds the operation-type texts as fixed strings so that code compares against one shared
 * spelling; each value is the whole uppercase phrase, with no accents.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau
{
    public class TipoDeOperacaoItauApi
    {
        public const string AlteracaoQrCodePixBolecode = "ALTERACAO QRCODE PIX BOLECODE";
        public const string TituloLiquidado = "TITULO LIQUIDADO";
        public const string Liquidado = "LIQUIDADO";
        public const string PagamentoRecebidoAguardandoConfirmacao = "PAGAMENTO RECEBIDO AGUARDANDO CONFIRMACAO";
        public const string EntradaDeTitulo = "ENTRADA TITULO";
        public const string BaixarEDevolver = "BAIXAR E DEVOLVER";
    }
}
