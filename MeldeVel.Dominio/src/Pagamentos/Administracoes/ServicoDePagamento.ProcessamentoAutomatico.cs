/*
 * Selects open instalments of inbound invoices that have not been processed and whose payment date
 * runs from today through the configured lead days. It validates each one and turns each valid
 * instalment into a Boleto that it stores through Incluir. Contracts with their payment forms,
 * suppliers with their bank accounts, branches, banks and bank configurations are loaded once in
 * bulk before the loop and then matched in memory for each instalment. A rejection or an exception
 * counts a failed attempt, stores the message in LogErro and saves the instalment, which moves to
 * Erro once the attempt count reaches the configured maximum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento: IServicoDePagamento
    {
        /// <summary>
        /// logServico may be null, since every call goes through ?.Invoke. It receives progress
        /// text, and on failure it also receives the exception as its second argument.
        /// </summary>
        public void ProcessamentoAutomatico(Action<string, object> logServico)
        {
            FiltroDaParcela filtro = CriarFiltroParcela();

            List<Parcela> parcelas = _servicoDeParcela.ObterPor(filtro);

            // With nothing found, the method logs the searched window and returns before any of
            // the bulk lookups run.
            if (!parcelas.Any())
            {
                logServico?.Invoke($"Nenhuma parcela aberta encontrada para o periodo [{filtro.DataPagamentoInicio} - {filtro.DataPagamentoTermino}]", null);
                return;
            }
            
            // Contracts, suppliers and branches are gathered from every fetched instalment, not
            // only from the ones that pass validation below, so each lookup costs one query per
            // pass.
            List<ContratoBancarioDePagamento> contratos = ObterContratos(parcelas);

            List<Parceiro> fornecedores = ObterFornecedores(parcelas);

            // The filter has side effects: instalments rejected by ValidarParcela are already
            // counted and saved through LogarErro, so the loop only touches the valid ones.
            List<Parcela> previsoesValidas = ObterParcelasValidas(parcelas, logServico, contratos);

            List<Filial> filiais = ObterFiliais(parcelas);

            List<Banco> bancos = _todosOsBancos.ObterTodos();

            List<ConfiguracaoDeBanco> configuracoesDadosBancarios = _todasAsConfiguracaoesDeBancos.ObterTodos();

            // Each instalment has its own try block, so one failure does not stop the rest of the
            // list.
            previsoesValidas.ForEach(parcela =>
            {
                try
                {
                    logServico?.Invoke($"Iniciando processamento da parcela [Nr Documento: {parcela.NumeroInterno} - {parcela.NumeroDaParcela}]", null);
                    //incrementando número de tentativas de pagamento para nao travar processo
                    parcela.NrTentativasGerarPagamento++;
                    // The attempt is counted before anything below can throw. That way an
                    // instalment that keeps throwing ends up in Erro instead of being retried
                    // forever.
                    // A missing contract throws here, which turns into a counted failed attempt
                    // for this instalment instead of stopping the pass.
                    ContratoBancarioDePagamento contrato = ObterContrato(parcela, contratos);

                    Parceiro fornecedor = fornecedores.FirstOrDefault(f => f.Codigo == parcela.CodigoFornecedor);

                    Filial filial = filiais.FirstOrDefault(c => c.Codigo == parcela.CodigoDaFilial);

                    // configuracao is null when no bank configuration matches the contract's bank,
                    // and it is passed on to the boleto as it is.
                    ConfiguracaoDeBanco configuracao = configuracoesDadosBancarios.FirstOrDefault(c => c.CodigoDoBanco == contrato.CodigoDoBanco);

                    Boleto boleto = ObterBoleto(parcela, contrato, fornecedor, filial, bancos, configuracao);

                    Incluir(boleto);

                    // On success NrTentativasGerarPagamento keeps its incremented value, and only
                    // LogErro is cleared.
                    parcela.StatusProcessamentoEnum = StatusProcessamentoEnum.Processado;
                    parcela.LogErro = string.Empty;
                    logServico?.Invoke($"Processamento da parcela [Nr Documento: {parcela.NumeroInterno} - {parcela.NumeroDaParcela}] finalizado com sucesso!", null);
                }
                catch (Exception ex)
                {
                    logServico?.Invoke($"Erro: {ex.Message}", ex);
                    parcela.LogErro = ex.Message;
                    // Example with a maximum of 3: the first two failures leave the status as
                    // NaoProcessado, so the next pass's filter picks the instalment up again. The
                    // third failure sets Erro, which that filter no longer selects.
                    if (parcela.NrTentativasGerarPagamento >= _parametrosPagamento.NumeroMaximoTentativasGerarPagamento)
                    {
                        parcela.StatusProcessamentoEnum = StatusProcessamentoEnum.Erro;
                    }
                }
                finally
                {
                    // The instalment is saved whatever the outcome, so the attempt count and
                    // LogErro are stored on both paths.
                    _servicoDeParcela.AtualizarStatusProcessamento(parcela);
                }
            });
        }



        /// <summary>
        /// The contract is matched by parcela.ContratoId against the preloaded list, with no extra
        /// query.
        /// </summary>
        private static ContratoBancarioDePagamento ObterContrato(Parcela parcela, List<ContratoBancarioDePagamento> contratos)
        {
            ContratoBancarioDePagamento contrato = contratos.FirstOrDefault(c => c.Codigo == parcela.ContratoId);
            if (contrato == null)
                throw new Exception($"Contrato com código [{parcela.ContratoId}] não encontrado!");
            return contrato;
        }

        /// <summary>
        /// Codes of zero or less are skipped and duplicates are removed, so each branch is
        /// requested once.
        /// </summary>
        private List<Filial> ObterFiliais(List<Parcela> parcelas)
        {
            var codigosFiliais = parcelas.Where(p => p.CodigoDaFilial > 0).Select(p => p.CodigoDaFilial).Distinct().ToList();
            var filiais = _servicoDeFilial.ObterPor(codigosFiliais);
            return filiais;
        }

        /// <summary>
        /// Instalments with a null or empty supplier code are left out of both the partner query
        /// and the bank account query.
        /// </summary>
        private List<Parceiro> ObterFornecedores(List<Parcela> parcelas)
        {
            var codigosFornecedores = parcelas.Where(p => !string.IsNullOrEmpty(p.CodigoFornecedor)).Select(p => p.CodigoFornecedor).Distinct().ToList();

            List<Parceiro> fornecedores = _servicoDeParceiro.ObterPorCodigos(codigosFornecedores);

            PreencherContasDosFornecedores(codigosFornecedores, fornecedores);
            return fornecedores;
        }

        /// <summary>
        /// Every supplier gets a list here, which is empty when it has no accounts, so
        /// ObterContaBancariaFornecedor can filter it without loading anything.
        /// </summary>
        private void PreencherContasDosFornecedores(List<string> codigosFornecedores, List<Parceiro> fornecedores)
        {
            List<ContaBancariaDoParceiro> contasBancariasDoFornecedores = _todasAsContasBancariasDoParceiro.ObterPor(codigosFornecedores);

            fornecedores.ForEach(fornecedor =>
            {
                fornecedor.ContasBancarias = contasBancariasDoFornecedores.Where(c => c.CodigoDoParceiro == fornecedor.Codigo).ToList();
            });
        }

        /// <summary>
        /// Example: at 14:30 on the 10th with DiasAntecedenciaGerarPagamento = 3, the window starts
        /// at the 10th 00:00 and ends on the 13th passed through LastHour. Only NotaFiscalDeEntrada
        /// instalments that are open and NaoProcessado are selected.
        /// </summary>
        private FiltroDaParcela CriarFiltroParcela()
        {
            DateTime dataHoje = DateTime.Now;
            FiltroDaParcela filtro = new FiltroDaParcela
            {
                TiposDeDocumentosDaParcelas = new List<TiposDeDocumentosDaParcelaEnum>()
                {
                    TiposDeDocumentosDaParcelaEnum.NotaFiscalDeEntrada,
                },
                ParcelasAbertas = true,
                DataPagamentoInicio = dataHoje.Date,
                DataPagamentoTermino = dataHoje.AddDays(_parametrosPagamento.DiasAntecedenciaGerarPagamento).LastHour(),
                StatusProcessamento = new List<StatusProcessamentoEnum> { StatusProcessamentoEnum.NaoProcessado }
            };
            return filtro;
        }

        private List<Parcela> ObterParcelasValidas(List<Parcela> previsao, Action<string, object> logServico,
            List<ContratoBancarioDePagamento> contratos)
        {
            return previsao.Where(parcela => ValidarParcela(parcela, contratos, logServico)).ToList();
        }

        /// <summary>
        /// The repository is skipped when no instalment has a positive ContratoId, and an empty
        /// list is returned instead.
        /// </summary>
        private List<ContratoBancarioDePagamento> ObterContratos(List<Parcela> previsoes)
        {
            int[] contratosSalvos = previsoes.Where(p => p.ContratoId > 0).Select(p => p.ContratoId).Distinct().ToArray();

            List<ContratoBancarioDePagamento> contratos = contratosSalvos.Any() ? _servicoDoContrato.ObterPor(contratosSalvos, true) : new List<ContratoBancarioDePagamento>();
            PreencherFormasDePagamentoNoContrato(contratos);
            return contratos;
        }
        /// <summary>
        /// All payment forms are read in one call and split by CodigoDoContrato, instead of issuing
        /// one query per contract.
        /// </summary>
        private void PreencherFormasDePagamentoNoContrato(List<ContratoBancarioDePagamento> contratos)
        {
            List<FormaDePagamentoDoContratoDePagamento> formasDePagamento = _todasAsFormasDePagamentoDoContratoDePagamento.ObterTodos().ToList();

            contratos.ForEach(contrato =>
            {
                contrato.FormasDePagamento = formasDePagamento.Where(f => f.CodigoDoContrato == contrato.Codigo).ToList();
            });
        }

        /// <summary>
        /// The checks run in order and stop at the first failure. LogErro is cleared first so that
        /// a message from an earlier pass does not survive a successful validation.
        /// </summary>
        private bool ValidarParcela(Parcela parcela, List<ContratoBancarioDePagamento> contratos, Action<string, object> logServico)
        {
            logServico?.Invoke($"Iniciando validação da parcela [Nr Documento: {parcela.NumeroInterno} - {parcela.NumeroDaParcela}]", null);
            parcela.LogErro = string.Empty;
            // An instalment that is not automatic, or no longer NaoProcessado, is dropped quietly:
            // no attempt is counted, no message is stored and nothing is saved.
            if (!ParcelaPodeSerProcessada(parcela))
                return false;
            if (!(parcela.ContratoId > 0)) return LogarErro(parcela, "Sem contrato informado", logServico);

            TiposDeMeioPagamento meioDePagamento = parcela.MeioPagamentoEnum;

            if (meioDePagamento == TiposDeMeioPagamento.NaoConfigurado)
                return LogarErro(parcela, "Sem meio de pagamento informado", logServico);

            if (EhBoletoSemLinhaDigitavel(parcela, meioDePagamento))
                return LogarErro(parcela, "Com meio de pagamento Boleto sem linha digitavel informada", logServico);

            if (EhBoletoTributoInvalido(parcela)) return LogarErro(parcela, "Com tipo de imposto não especificado", logServico);
            
            return true;
        }

        /// <summary>
        /// A tax collection boleto needs a nonzero TipoImposto, because ObterFormaDePagamentoBanco
        /// casts that value straight to the bank payment form.
        /// </summary>
        private  bool EhBoletoTributoInvalido(Parcela parcela)
        {
            return parcela.MeioPagamentoEnum == TiposDeMeioPagamento.BoletoDeArrecadacao && parcela.TipoImposto == 0;
        }

        private bool ParcelaPodeSerProcessada(Parcela parcela)
        {
            return parcela.EhPagamentoAutomatico && parcela.StatusProcessamentoEnum == StatusProcessamentoEnum.NaoProcessado;
        }

        private  bool EhBoletoSemLinhaDigitavel(Parcela parcela, TiposDeMeioPagamento meioDePagamento)
        {
            return meioDePagamento == TiposDeMeioPagamento.Boleto && string.IsNullOrWhiteSpace(parcela.LinhaDigitavel);
        }
        
        /// <summary>
        /// This does the same counting and Erro promotion as the catch block in
        /// ProcessamentoAutomatico, and it saves immediately. It always returns false, so
        /// validation can return its result directly.
        /// </summary>
        private bool LogarErro(Parcela parcela, string mensagem, Action<string, object> logServico)
        {
            parcela.NrTentativasGerarPagamento++;
            logServico?.Invoke(mensagem, null);
            parcela.LogErro = mensagem;
            if (parcela.NrTentativasGerarPagamento >= _parametrosPagamento.NumeroMaximoTentativasGerarPagamento)
            {
                parcela.StatusProcessamentoEnum = StatusProcessamentoEnum.Erro;
            }
            _servicoDeParcela.AtualizarStatusProcessamento(parcela);
            return false;
        }
        
        /// <summary>
        /// Same institution means the supplier account's bank code equals the contract's bank code.
        /// A null account yields null on the left, so the comparison is false unless the contract
        /// code is also null. Example: Pix transfer, supplier bank "001", contract bank "001" gives
        /// PixTransferenciaProprioBanco. With bank "237" it gives PixTransferenciaOutroBanco.
        /// </summary>
        private static TiposDeFormaDePagamentoBancoEnum ObterFormaDePagamentoBanco(Parcela previsao, ContaBancariaDoParceiro contaBancariaFornecedor, ContratoBancarioDePagamento contrato)
        {
            var pesquisaMesmaInstituicao = contaBancariaFornecedor?.CodigoDoBanco == contrato.CodigoDoBanco;

            switch (previsao.MeioPagamentoEnum)
            {
                case TiposDeMeioPagamento.PixTransferencia:
                    return pesquisaMesmaInstituicao ? TiposDeFormaDePagamentoBancoEnum.PixTransferenciaProprioBanco : TiposDeFormaDePagamentoBancoEnum.PixTransferenciaOutroBanco;
                case TiposDeMeioPagamento.Transferencia:
                    return pesquisaMesmaInstituicao ? TiposDeFormaDePagamentoBancoEnum.CreditoEmContaCorrenteSalario : TiposDeFormaDePagamentoBancoEnum.TedOutraTitularidade;
                case TiposDeMeioPagamento.Boleto:
                    // For a boleto the bank comes from the first characters of the payable line,
                    // cut by MaxLength(3), and not from the supplier account.
                    return previsao.LinhaDigitavel.MaxLength(3) == contrato.CodigoDoBanco ?
                        TiposDeFormaDePagamentoBancoEnum.LiquidacaoTitulosDoProprioBanco :
                        TiposDeFormaDePagamentoBancoEnum.PagamentoDeTitulosDeOutrosBancos;
                case TiposDeMeioPagamento.PixQrCode:
                    return pesquisaMesmaInstituicao ?
                        TiposDeFormaDePagamentoBancoEnum.PixTransferenciaProprioBanco :
                        TiposDeFormaDePagamentoBancoEnum.PixQrCodeOutroBanco;
                case TiposDeMeioPagamento.BoletoDeArrecadacao:
                    // TipoImposto holds the payment form value itself, and ValidarParcela has
                    // already rejected 0.
                    return (TiposDeFormaDePagamentoBancoEnum)previsao.TipoImposto;
                default:
                    return TiposDeFormaDePagamentoBancoEnum.NaoConfigurada;
            }
        }

        /// <summary>
        /// Boleto maps to 1, BoletoDeArrecadacao to 2, and every other payment method to 0.
        /// </summary>
        private  int ObterTipoBoleto(TiposDeMeioPagamento meioPagamento)
        {
            return meioPagamento == TiposDeMeioPagamento.Boleto ? 1 :
                meioPagamento == TiposDeMeioPagamento.BoletoDeArrecadacao ? 2 : 0;
        }
        /// <summary>
        /// The non-empty Dimensao1 to Dimensao5 codes are collected and matched against the full
        /// cost centre list, which is fetched on each call. The uppercased names are joined with ",
        /// " and cut by MaxLength(300). Codes with no match are dropped, and names follow the order
        /// of the service list, not the dimension order.
        /// </summary>
        private string ObterCentroDeCusto(Parcela previsao)
        {
            var centrosDeCusto = new List<string>();

            if (!string.IsNullOrEmpty(previsao.Dimensao1)) centrosDeCusto.Add(previsao.Dimensao1);
            if (!string.IsNullOrEmpty(previsao.Dimensao2)) centrosDeCusto.Add(previsao.Dimensao2);
            if (!string.IsNullOrEmpty(previsao.Dimensao3)) centrosDeCusto.Add(previsao.Dimensao3);
            if (!string.IsNullOrEmpty(previsao.Dimensao4)) centrosDeCusto.Add(previsao.Dimensao4);
            if (!string.IsNullOrEmpty(previsao.Dimensao5)) centrosDeCusto.Add(previsao.Dimensao5);

            if (centrosDeCusto.Any())
            {
                var listaDescricoesCc = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCusto();

                var listaDescricoesCcFiltrados = listaDescricoesCc
                    .Where(x => centrosDeCusto.Contains(x.Codigo))
                    .Select(x => x.Nome?.ToUpper())
                    .ToList();

                var listaDescricoesCcConcatenados = string.Join(", ", listaDescricoesCcFiltrados.Select(x => x));

                return listaDescricoesCcConcatenados.MaxLength(300);
            }

            return string.Empty;
        }

        /// <summary>
        /// The contact is the supplier's first one, or null. Both banks are matched by code, and
        /// either one is null when no code matches.
        /// </summary>
        private Boleto ObterBoleto(Parcela previsao, ContratoBancarioDePagamento contrato, Parceiro fornecedor,
            Filial filial, List<Banco> bancos, ConfiguracaoDeBanco configuracao)
        {
            var centroDeCusto = ObterCentroDeCusto(previsao);
            ContaBancariaDoParceiro contaBancariaFornecedor = ObterContaBancariaFornecedor(fornecedor.ContasBancarias, previsao);
            ParceiroContato contatoFornecedor = fornecedor.Contatos.FirstOrDefault();

            Banco fornecedorBanco = bancos.FirstOrDefault(x => x.Codigo == contaBancariaFornecedor?.CodigoDoBanco);
            Banco contratoBanco = bancos.FirstOrDefault(x => x.Codigo == contrato?.CodigoDoBanco);
            var boleto = CriarBoleto(previsao, contrato, fornecedor, filial, centroDeCusto, contaBancariaFornecedor, contatoFornecedor,
                fornecedorBanco, contratoBanco, configuracao);
            return boleto;
        }

        /// <summary>
        /// The supplier's default account is used unless the instalment names bank, account and
        /// agency. In that case the account must match all three, with the instalment values
        /// trimmed, or an exception is thrown, which the caller counts as a failed attempt.
        /// </summary>
        private ContaBancariaDoParceiro ObterContaBancariaFornecedor(List<ContaBancariaDoParceiro> contasBancarias, Parcela previsao)
        {
            // If any of the three payment fields is blank, the default account is kept, and it is
            // null when no account is flagged ContaPadrao.
            ContaBancariaDoParceiro conta = contasBancarias?.FirstOrDefault(c => c.ContaPadrao);

            if (!string.IsNullOrWhiteSpace(previsao.BancoPagamento) &&
                !string.IsNullOrWhiteSpace(previsao.ContaPagamento) &&
                !string.IsNullOrWhiteSpace(previsao.AgenciaPagamento))
            {
                ContaBancariaDoParceiro contaBancaria = contasBancarias?.FirstOrDefault(c =>
                    c.CodigoDoBanco == previsao.BancoPagamento.Trim() &&
                    c.NumeroDaConta == previsao.ContaPagamento.Trim() &&
                    c.NumeroDaAgencia == previsao.AgenciaPagamento.Trim());

                if (contaBancaria == null)
                {
                    throw new Exception($"Não foi encontrado conta bancária com os dados fornecidos!");
                }
                conta = contaBancaria;
            }

            return conta;
        }
    }
}
