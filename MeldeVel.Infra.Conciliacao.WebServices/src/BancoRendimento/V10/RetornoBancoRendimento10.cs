/*
 * Turns the Banco Rendimento operations response into a card conciliation for one account and one
 * day. ObterDoWebService loads the shared communicator with the account, the operation date as
 * both start and end, and the authorization key, then calls it and records the answer as JSON.
 * ConverterRespostaEmTransacao checks the response type and its success flag, fills the
 * conciliation header, and adds one TransacaoDeCartao with its installment split for each paid or
 * cancelled operation. All results build up in the inherited ConciliacaoDeCartao object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;

namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.BancoRendimento.V10
{
    public class RetornoBancoRendimento10 : BaseLeitorDeWebService
    {
        /// <summary>
        /// The web-service call and the brand and capture-type lookups below go through this
        /// communicator and this layout.
        /// </summary>
        public RetornoBancoRendimento10()
        {
            var conversorFormato = new Tipos.Formatadoess.Conversor();
            ComunicadorWebService = new ComunicadorWebServiceBancoRendimentoV10(conversorFormato);
            LayoutDeConciliacaoDeCartao = new LayoutBancoRendimentoV10();
        }
 
        protected override IConciliacaoCartao ConverterRespostaEmTransacao(object respostaDoWebService)
        {
            // The `as` cast yields null for any other response type, and the exception message
            // then carries the response's text.
            var wsResposta = respostaDoWebService as BancoRendimentoCartao.RetornoBuscaOperacoes;
            if (wsResposta == null)
                throw new Exception($"Não foi possivel converter a resposta do webservice, erro [{respostaDoWebService}]");

            // A typed response with Sucesso false stops the conversion with the service's own
            // message, before any header or transaction is written.
            if (!wsResposta.Sucesso)
                throw new Exception(wsResposta.Mensagem);

            //Nao encontrou nenhum error 
            //1)Obtém Cabecalho da conciliacao e grava na prop
            ObtemHeaderDaConciliacao();
            //2)Prenche lista de transacoes
            ObterTransacoesDoConciliador(wsResposta);
            //3)Retorna objeto conciliação
            return ConciliacaoDeCartao;
        }

        private void ObterTransacoesDoConciliador(BancoRendimentoCartao.RetornoBuscaOperacoes retornoOperacoes)
        {
            ObtemTransacoesDePagamento(retornoOperacoes.Operacoes.ToList());
        }

        private void ObtemTransacoesDePagamento(List<BancoRendimentoCartao.RegistroGridViewGerenciador> listaDeRegistros)
        {
            var tiposDeOperacao = new List<BancoRendimentoCartao.StatusOperacao>()
                { BancoRendimentoCartao.StatusOperacao.Cancelado, BancoRendimentoCartao.StatusOperacao.Pago };
            
            // Only Cancelado and Pago operations become transactions, and every other status is
            // dropped here.
            var selecionadosCartaoParcelado = listaDeRegistros.Where(x => tiposDeOperacao.Contains(x.Status));
            
            foreach (var movimento in selecionadosCartaoParcelado)
            {
                try
                {
                    //Obtem a data de efetivação do pagamento
                    string dataEfetivadaOperacao = movimento.DataHoraEfetivacao?.Trim().RemovaSimbolos()?.PadLeft(8,'0').Substring(0,8);
                    
                    //Obtem a data de credito do pagamento
                    string dataCreditoDoPagamento = movimento.DataCreditoDeposito?.Trim().RetornaSomenteNumeros().RemovaSimbolos()?.PadLeft(8,'0').Substring(0,8);

                    //Obtem a quantidade de parcelas do pagamento
                    int parcelas = (movimento.Parcelas?.Trim()??"0").To<int>();
                    
                    string conta = movimento.Conta.RemovaSimbolos();
                    
                    var vendaLiquida = movimento.ValorTotalPagar.RemovaSimbolos().ConvertTo2Decimal();
                    
                    var valorTotal = movimento.ValorTotal;
                    // The discount is gross ValorTotal minus net ValorTotalPagar, its percentage
                    // is taken against the gross, and then it is split per installment. Example:
                    // gross 100, net 94 and 3 installments give a discount of 6, a percentage of 6
                    // and 2 per installment. A gross of zero makes the decimal division throw.
                    var taxaDesconto = valorTotal - vendaLiquida;
                    var percentual = (taxaDesconto/valorTotal) * 100;
                    if (parcelas > 0)
                        taxaDesconto = taxaDesconto / parcelas;
                    

                    //Calcula valor liquido da parcela
                    var valorLiquido = vendaLiquida;
                    // The net amount is split only for more than one installment, rounded to cents
                    // with decimal.Round's default to-even midpoint rule, so 94 over 3 gives
                    // 31.33. With 0 or 1 installments the whole net amount stays as the
                    // installment value.
                    if (parcelas > 1)
                    {
                        valorLiquido = decimal.Round(vendaLiquida/parcelas, 2);
                    }

                    //Obtem o tipo de operacao
                    var tipoOperacao = ObterTipoOperacao(movimento, parcelas);

                    //Obtem o tipo de transacao
                    //1 - ganho
                    //2 - perda
                    //3 - total
                    string tipoTransacao = "2"; //perda
                    // Cancelled operations map to CreditoAVistaDesagendado through
                    // ObterTipoOperacao and are tagged "3", while paid ones keep "2".
                    if (tipoOperacao == Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeOperacao.CreditoAVistaDesagendado)
                    {
                        tipoTransacao = "3"; //total
                    }

                    // Brands are matched by description, trimmed and upper-cased on both sides.
                    // With no match, the raw brand text from the response is stored as both
                    // Bandeira and Produto.
                    var bandeira = LayoutDeConciliacaoDeCartao.ObterBandeiras().FirstOrDefault(x => x.Descricao.Trim().ToUpper() == movimento.Bandeira.Trim().ToUpper());
                    
                    // The operation date fills the sale, processing and summary dates, and also
                    // NumeroRvRo as text. The credit date fills the due date and the debit/credit
                    // date, and the operation Id fills every identifier field.
                    var transacaoDeCartao = new TransacaoDeCartao()
                    {
                        TipoDeConciliacao = Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeConciliacao.PorVenda,
                        AgenciaCredito = string.Empty,
                        ContaCredito = conta,
                        BancoCredito = string.Empty,
                        Bandeira = bandeira?.Codigo ?? movimento.Bandeira,
                        TipoDeOperacao = tipoOperacao,
                        Operadora = "018",
                        DataTransacaoCv = dataEfetivadaOperacao.ConverteStringParaData("ddMMyyyy"),
                        DataProcessamento = dataEfetivadaOperacao.ConverteStringParaData("ddMMyyyy"),
                        DataVencimento =  dataCreditoDoPagamento.ConverteStringParaData("ddMMyyyy"),
                        DataDebitoCredito =  dataCreditoDoPagamento.ConverteStringParaData("ddMMyyyy"),
                        ValorLiquido = valorLiquido,
                        ValorVenda = valorTotal,
                        NumeroDocNsu = movimento.Id.ToString(),
                        NumeroCv = movimento.Id.ToString(),
                        NumeroDeParcelas = parcelas,
                        TipoDeCaptura = LayoutDeConciliacaoDeCartao.ObterTipoDeCaptura()?.FirstOrDefault()?.Codigo,
                        Produto = bandeira?.Codigo ?? movimento.Bandeira,
                        MotivoAjuste = string.Empty,
                        TipoDeAjuste = string.Empty,
                        IdentificadoNaBaixaPor = Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoAgrupadorNaBaixaEnum.VendaOriginal,
                        NumeroRvRo = dataEfetivadaOperacao,
                        StatusTransacao = tipoTransacao,
                        NumeroFilial = conta,
                        ValorTaxaDeDesconto = taxaDesconto,
                        PercentualTaxaDeDesconto = percentual,
                        DataRvRo = dataEfetivadaOperacao.ConverteStringParaData("ddMMyyyy"),
                        ResumoId = movimento.Id.ToString(),
                        Tid = movimento.Id.ToString(),
                        TransacaoId = movimento.Id.ToString(),
                        ValorTaxaDeAntecipacao = movimento.ValorTCR.ConvertTo2Decimal()
                    };
                    
                    // Must run after the transaction is built, because each installment copies the
                    // transaction's DataVencimento.
                    PreencherParcelas(transacaoDeCartao, parcelas, valorLiquido, vendaLiquida);
                    
                    ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);

                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
        
        /// <summary>
        /// With no installments, the transaction keeps the whole net amount as its first
        /// installment, with number "01", type "2" and no Parcelas list. Otherwise its type is "1"
        /// and it gets one TransacaoDeCartaoParcela per installment, numbered "01" upward, with
        /// status "01" and due on the transaction's DataVencimento.
        /// </summary>
        private void PreencherParcelas(TransacaoDeCartao transacao,int qtdeParcelas,decimal valorLiquidoParcela,decimal valorLiquidoVenda)
        {
            int contParcelas = 0;
            
            //Caso nao tenha parcelas retorna apenas a transacao
            if (qtdeParcelas <= 0)
            {
                transacao.ValorLiquidoParcela1 = valorLiquidoParcela;
                transacao.NumeroDaParacelaRv = 1.ToString("00");
                transacao.TipoDeTransacao = "2";
                return;
            }

            
            var parcelas = new List<TransacaoDeCartaoParcela>();

            // The rounding remainder goes to the first installment so the parts add up to the net
            // sale. Example: net 94 less 3 x 31.33 = 93.99 leaves 0.01, so installment 1 is 31.34
            // and the others are 31.33. With one installment the remainder is zero.
            var diferenca = valorLiquidoVenda - (valorLiquidoParcela * qtdeParcelas);
            var novoValorParcela1 = valorLiquidoParcela + diferenca;

            var novoValorParcela2 = valorLiquidoParcela;
            transacao.TipoDeTransacao = "1";
            while (contParcelas < qtdeParcelas)
            {
                contParcelas++;
                var parcela = new TransacaoDeCartaoParcela
                {
                    DataVencimento = transacao.DataVencimento,
                    NumeroParcela = contParcelas.ToString("00"),
                    StatusCredito = 1.ToString("00")
                };

                if (contParcelas == 1)
                {
                    transacao.ValorLiquidoParcela1 = novoValorParcela1;
                    parcela.ValorParcela = novoValorParcela1;
                }
                else
                {
                    // Every pass after the first assigns the same value, so
                    // ValorLiquidoDemaisParcelas stays unset when there is only one installment.
                    transacao.ValorLiquidoDemaisParcelas = novoValorParcela2;
                    parcela.ValorParcela = novoValorParcela2;
                }
                
                parcelas.Add(parcela);
            }

            transacao.Parcelas = parcelas;
        }

        /// <summary>
        /// A paid sale with more than one installment maps to CreditoParceladoLojaPago, and any other count
        /// maps to CreditoAVistaPago. Statuses that are not handled also fall back to
        /// CreditoAVistaPago.
        /// </summary>
        private Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeOperacao ObterTipoOperacao(BancoRendimentoCartao.RegistroGridViewGerenciador movimento, int parcelas)
        {
            switch (movimento.Status)
            {
                case BancoRendimentoCartao.StatusOperacao.Cancelado:
                    return Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeOperacao.CreditoAVistaDesagendado;
                case BancoRendimentoCartao.StatusOperacao.Pago:
                    return parcelas > 1
                        ? Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeOperacao.CreditoParceladoLojaPago
                        : Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeOperacao.CreditoAVistaPago;
            }

            return Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeOperacao.CreditoAVistaPago;
        }

        private void ObtemHeaderDaConciliacao()
        {
            // The layout code and operator come from the layout. The file name is
            // "PagamentosV10-", then the first contract or an empty string, then the operation
            // date as yyyyMMdd, with ".xml" at the end. DataEHoraDoArquivo takes the local clock
            // at conversion time.
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = string.Format("PagamentosV10-{0}-{1:yyyyMMdd}.xml", ConciliacaoDeCartao.ContratosAdquirente?.FirstOrDefault() ?? string.Empty, ConciliacaoDeCartao.DataDeOperacao); 
            ConciliacaoDeCartao.TipoDeConciliacao = Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeConciliacao.Gerenciador;
            ConciliacaoDeCartao.DataEHoraDoArquivo = DateTime.Now;
            ConciliacaoDeCartao.TipoDeProcessamentoEnum = Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeProcessamentoEnum.Diario;
      
        }
        protected override object ObterDoWebService()
        {
            //Antes de chamar a implementacao no comunicador vamos atribuir as informações necessárias
            ComunicadorWebService.WsParams.Clear();
            ComunicadorWebService.WsHeaders.Clear();
            ComunicadorWebService.WsBaseUri = ConciliacaoDeCartao.WsUrl;
            // WsApi is empty, so only WsUrl carries the address.
            ComunicadorWebService.WsApi = string.Empty;
            // Hyphens are stripped from the first contract, which serves as the account, and with
            // no contract the account is empty.
            ComunicadorWebService.WsParams.Add("conta", (ConciliacaoDeCartao.ContratosAdquirente?.FirstOrDefault()??string.Empty).Replace("-",""));
            // The same date is used for start and end, which limits the query to the single
            // operation day.
            ComunicadorWebService.WsParams.Add("dataInicial", ConciliacaoDeCartao.DataDeOperacao);
            ComunicadorWebService.WsParams.Add("dataFinal", ConciliacaoDeCartao.DataDeOperacao);
            ComunicadorWebService.WsParams.Add("chave", ConciliacaoDeCartao.WsChaveDeAutorizacao);
            
            var resposta = ComunicadorWebService.ObtenhaResposta();
            // Stores the service's answer as JSON (a failure is its text), or an empty string when
            // there is none, before the conversion step can throw.
            PreencherJsonRetornoApi(resposta);
            return resposta;
        }
        
        protected override object ObterToken() {
            return new object();
        }
        
        private void PreencherJsonRetornoApi(object retorno)
        {
            // A null response is stored as an empty string, and each call appends one entry, so
            // the list grows by one per request.
            ConciliacaoDeCartao.JsonRetornoApi.Add(retorno == null ? string.Empty : JsonConvert.SerializeObject(retorno));
        }
        
        
    }
}
