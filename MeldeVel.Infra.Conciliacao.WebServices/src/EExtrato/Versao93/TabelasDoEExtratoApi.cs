using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.EExtrato.Versao93
{
    /// <summary>
    /// Lookup tables for operator "024" (the EExtrato API). The reader takes codes and descriptions
    /// from the API answer itself, so only the operator is listed; every other table is empty and
    /// each call returns a new list.
    /// </summary>
    public class TabelasDoEExtratoApi : TabelasOperadoraCartao
    {
        public override List<BandeiraCartao> ObterBandeiras() => new List<BandeiraCartao>();

        public override List<ProdutoDoCartao> ObterProdutos() => new List<ProdutoDoCartao>();

        public override List<TipoCapturaCartao> ObterTipoDeCaptura() => new List<TipoCapturaCartao>();

        public override List<MotivoAjusteCartao> ObterMotivosDeAjuste() => new List<MotivoAjusteCartao>();

        public override List<TipoAjusteCartao> ObterTipoDeAjuste() => new List<TipoAjusteCartao>();

        public override List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste() => new List<TipoMotivoAjusteCartao>();

        public override List<TipoTransacaoCartao> ObterTipoDeTransacao() => new List<TipoTransacaoCartao>();

        public override List<StatusDoCreditoCartao> ObterStatusDoCredito() => new List<StatusDoCreditoCartao>();

        public override Dictionary<string, string> ObterOperadoras()
        {
            return new Dictionary<string, string>
            {
                { CodigosDeOperadorasDeCartao.EExtratoApi, "EExtrato API" }
            };
        }
    }
}
