using System.Collections.Generic;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.GetNet.V101
{
    /// <summary>
    /// Lookup tables for operator "007" (GetNet), the base of the later versions. The readers
    /// select the resumo (1) and adjustment (3) records by the payment status, so the statuses they
    /// name are listed: AC (advance), PF and RA (paid). The other tables are empty; each call
    /// returns a new list, and every method is virtual so that a later version can add its codes.
    /// </summary>
    public class TabelasDaGetNet : TabelasOperadoraCartao
    {
        public override List<BandeiraCartao> ObterBandeiras() => new List<BandeiraCartao>();

        public override List<ProdutoDoCartao> ObterProdutos() => new List<ProdutoDoCartao>();

        public override List<TipoCapturaCartao> ObterTipoDeCaptura() => new List<TipoCapturaCartao>();

        public override List<MotivoAjusteCartao> ObterMotivosDeAjuste() => new List<MotivoAjusteCartao>();

        public override List<TipoAjusteCartao> ObterTipoDeAjuste() => new List<TipoAjusteCartao>();

        public override List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste() => new List<TipoMotivoAjusteCartao>();

        public override List<TipoTransacaoCartao> ObterTipoDeTransacao() => new List<TipoTransacaoCartao>();

        public override List<StatusDoCreditoCartao> ObterStatusDoCredito()
        {
            return new List<StatusDoCreditoCartao>
            {
                new StatusDoCreditoCartao {Codigo = "AC", Operadora = "007", Descricao = "Antecipação"},
                new StatusDoCreditoCartao {Codigo = "PF", Operadora = "007", Descricao = "Pagamento"},
                new StatusDoCreditoCartao {Codigo = "RA", Operadora = "007", Descricao = "Pagamento"}
            };
        }

        public override Dictionary<string, string> ObterOperadoras()
        {
            return new Dictionary<string, string>
            {
                { CodigosDeOperadorasDeCartao.GetNet, "GetNet" }
            };
        }
    }
}
