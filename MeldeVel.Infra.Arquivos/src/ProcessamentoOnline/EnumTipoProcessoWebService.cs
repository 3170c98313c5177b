/*
 * Names the operation an online process runs, as passed to ProcessarNoWebService, with a
 * Description text on each member for display; members fall into numbered groups by subject.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    // Esse enum fará parte dos metodos que serão informados nas chamadas as API's
    public enum EnumTipoProcessoWebService
    {
        /// <summary>
        /// 0 is the default argument of ProcessarNoWebService's operation parameter, meaning no
        /// operation was given.
        /// </summary>
        [Description("Não Informado")]
        NaoInformado = 0,
        [Description("Registrar Boleto")]
        RegistroBoleto = 1,
        [Description("Consultar Boleto")]
        ConsultarBoleto = 2,
        [Description("Registrar Pix Cobrança")]
        RegistroPixCobranca = 3,
        [Description("Consultar Pix Cobrança")]
        ConsultarPixCobranca = 4,
        [Description("Registro Pagamento")]
        RegistroPagamento = 5,
        [Description("Consultar Pagamento")]
        ConsultarPagamento = 6,
        [Description("Registro Pix Pagamento")]
        RegistroPixPagamento = 7,
        [Description("Consultar Pix Pagamento")]
        ConsultarPixPagamento = 8,
        [Description("Credenciar Estabelecimento")]
        CredenciarEstabelecimento = 9,
        [Description("Consultar WebHook")]
        ConsultarWebHook = 10,
        [Description("Registrar Link")]
        RegistroLink = 11,
        [Description("Consultar Link")]
        ConsultarLink = 12,
        /// <summary>
        /// Numbers jump here: 20 for bank statements, 30 to 33 for VAN online work, the 50s for
        /// collection changes, the 60s for credit analysis and the 70s for DDA and batch queries.
        /// </summary>
        [Description("Consultar Extrato Bancário")]
        ConsultarExtratoBancario = 20,
        [Description("Integrar com a Van Online")]
        IntegrarComVanOnline = 30,
        [Description("Consultar a Van Online")]
        ConsultarVanOnline = 31,
        [Description("Redisponibilizar Download na Van Online")]
        RedisponibilizarDownloadVanOnline = 32,
        [Description("Baixar Arquivo Do Backup na Van Online")]
        BaixarArquivoDoBackup = 33,

        [Description("Alteração de Vencimento")]
        AlteracaoCobrancaVencimento = 50,
        [Description("Pedido de Baixa / Cancelamento")]
        PedidoDeBaixaDeCobranca = 51,
        [Description("Enviar Análise de Crédito")]
        EnviarAnaliseCredito = 60,
        [Description("Consultar Análise de Crédito")]
        ConsultarAnaliseCredito = 61,
        [Description("Consultar Score")]
        ConsultarScore = 62,
        [Description("Consultar Rastreamento de DDA")]
        ConsultaRastreamentoDda = 70,
        [Description("Consultar boletos em lote")]
        ConsultarBoletoEmLote = 71,
        /// <summary>
        /// 78 stands alone after the 70s group; unlisted numbers such as 13 to 19 have no member,
        /// yet a cast from one still succeeds and ToString gives the number.
        /// </summary>
        [Description("Liberar Pagamento")]
        LiberarPagamento = 78,
    }
}
