    /*
     * Describes the V7.6.0P payment layout to the reconciliation code through
     * ILayoutDeConciliacaoDeCartao, giving fixed codes, a description, file-based JSON
     * communication and lookup tables. Every Obter list method forwards to the one TabelasFiserv
     * instance built in the constructor. Every web-service and authentication switch is off with
     * an empty label, so the layout asks for no credentials and no base address.
     */
    using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
    using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
    using System;
    using System.Collections.Generic;

    namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760.Pagamento
    {
        public class LayoutFiservPagamentoV760
          : ILayoutDeConciliacaoDeCartao
        {
            /// <summary>
            /// Created once per layout instance and shared by all the lookup methods, so every
            /// lookup reads from the same tables object.
            /// </summary>
            private readonly TabelasFiserv _tabelasFiserv;

            /// <summary>
            /// The reconciliation kind set here stays writable through its public setter, while the
            /// communication kind is get-only and fixed once this constructor has run.
            /// </summary>
            public LayoutFiservPagamentoV760()
            {
                TipoDeConciliacao = TipoDeConciliacao.Pagamento;
                TipoDeComunicacao = TipoDeComunicacaoGenerico.ArquivoJson;
                _tabelasFiserv = new TabelasFiserv();
            }

            public string CodigoDoLayout { get => "V7.6.0P"; }
            public string DescricaoDoLayout { get => "Movimento Financeiro"; }
            public string OperadoraCodigo { get => "026"; }
            /// <summary>
            /// The public setter lets a caller replace the Pagamento value assigned in the
            /// constructor.
            /// </summary>
            public TipoDeConciliacao TipoDeConciliacao { get; set; }

            public List<BandeiraCartao> ObterBandeiras()
            {
                return _tabelasFiserv.ObterBandeiras();
            }

            public List<ProdutoDoCartao> ObterProdutos()
            {
                return _tabelasFiserv.ObterProdutos();
            }

            public List<StatusDoCreditoCartao> ObterStatusDeCredito()
            {
                return _tabelasFiserv.ObterStatusDoCredito();
            }

            public List<MotivoAjusteCartao> ObterMotivosDeAjustes()
            {
                return _tabelasFiserv.ObterMotivosDeAjuste();
            }

            public List<TipoTransacaoCartao> ObterTipoDeTransacao()
            {
                return _tabelasFiserv.ObterTipoDeTransacao();
            }

            public List<TipoAjusteCartao> ObterTipoDeAjuste()
            {
                return _tabelasFiserv.ObterTipoDeAjuste();
            }

            public List<TipoMotivoAjusteCartao> ObterRelacaoDeMotivoDeAjusteETipoDeAjuste()
            {
                return _tabelasFiserv.ObterRelacaoDeMotivoDeAjusteETipoDeAjuste();
            }

            public List<TipoCapturaCartao> ObterTipoDeCaptura()
            {
                return _tabelasFiserv.ObterTipoDeCaptura();
            }

            public Dictionary<string, string> ObterOperadoras()
            {
                return _tabelasFiserv.ObterOperadoras();
            }

            /// <summary>
            /// Returns an empty string, in line with HabilitaWsBaseUrl being false.
            /// </summary>
            public string ObterWsBaseUri()
            {
                return String.Empty;
            }
            public TipoDeComunicacaoGenerico TipoDeComunicacao { get; }
            public Boolean HabilitaChaveAutenticacao1 { get => false; }
            public Boolean ChaveAutenticacao1EhSenha { get => false; }
            public string LabelChaveAutenticacao1 { get => ""; }
            public Boolean HabilitaChaveAutenticacao2 { get => false; }
            public Boolean ChaveAutenticacao2EhSenha { get => false; }
            public string LabelChaveAutenticacao2 { get => ""; }
            public Boolean HabilitaChaveAutenticacao3 { get => false; }
            public Boolean ChaveAutenticacao3EhSenha { get => false; }
            public string LabelChaveAutenticacao3 { get => ""; }

            public Boolean HabilitaWsUsuario { get => false; }

            public Boolean HabilitaWsSenha { get => false; }

            public Boolean HabilitaSolicitarAutorizacao { get => false; }
            public Boolean HabilitaWsBaseUrl { get => false; }
            public string TemplateNomeArquivo { get => ""; }
        }
    }
