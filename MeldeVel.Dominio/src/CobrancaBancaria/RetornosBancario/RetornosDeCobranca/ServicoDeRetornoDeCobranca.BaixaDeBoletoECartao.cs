/*
 * Settles bank collection returns and the receivables behind paid boletos and card charges.
 * Automatic validation loads a contract's open returns, skips those whose failed attempts have
 * used up the configured retry count, and validates each of the rest, logging each failure instead
 * of rethrowing it. Return queries are assembled from filter objects held in fields, and the
 * requested status list is adjusted depending on whether the service is the caller. Boleto
 * settlement loads and attaches installments, then either hands card occurrences to the card path
 * or posts each boleto's receivable and received charges in its own transaction. Account helpers
 * take the ledger account either from the contract or from the company bank account that matches
 * the occurrence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.CobrancaBancaria.ModalidadesDoBanco;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.CobrancaBancaria.BancoCamposDaOcorrencia;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public partial class ServicoDeRetornoDeCobranca : IServicoDeRetornoDeCobranca
    {
        private void ValidarRetornoAutomatico(ContratoBancario contratoBancario, Action<string, object> logDeErroServico)
        {
            // The callback is kept on the instance, so members that read LogDeErroServico log
            // through it as well; every call uses ?.Invoke, so a null callback turns logging off
            // instead of failing.
            LogDeErroServico = logDeErroServico;
            // When no general parameters are stored, a default allowing one attempt is used.
            ParametroGeral parametroGeral = _todosOsParametrosGerais.Obter() ?? new ParametroGeral
            {
                NrTentativaProcessamentoRetorno = 1
            };

            // Configured values below 1 are raised to 1, so 0 or -3 both become 1 and each return
            // gets at least one attempt.
            int nrTentativas = parametroGeral.NrTentativaProcessamentoRetorno < 1 ? 1
                : parametroGeral.NrTentativaProcessamentoRetorno;
            var filtroRetornos = new FiltroRetornoCobranca
            {
                ContratoId = contratoBancario.Codigo,
                StatusIds   = new List<int>
                {
                    (int)RetornoCobrancaStatusEnum.EmAberto
                }
            };
            List<RetornoCobranca> listaDeRetornos = ObterPor(filtroRetornos);
            // An empty result is only logged, and the run ends without error.
            if (listaDeRetornos.Count == 0)
            {
                LogDeErroServico?.Invoke($"Nenhum retorno disponivel para validação no contrato [{contratoBancario.Codigo} - {contratoBancario.Descricao}] ", null);
                return;
            }

            // A return is taken when it has no processing error, or while its attempt count is
            // still below the limit. With nrTentativas = 3, an errored return at attempt 2 is
            // validated again, but one at attempt 3 is skipped.
            foreach (var retornoCobranca in listaDeRetornos.Where(x => !x.ErroProcessamento || x.NrTentativaProcessamento < nrTentativas).ToList())
            {
                // Each return has its own try block, so one failure is logged with its exception
                // and the loop goes on to the next return.
                try
                {
                    LogDeErroServico?.Invoke($"Aguarde..Validando retorno bancario  [{retornoCobranca.Codigo}] do contrato [{contratoBancario.Codigo} - {contratoBancario.Descricao}]", null);
                    ValidarRetorno(retornoCobranca, null, true, null);
                    LogDeErroServico?.Invoke($"Retorno bancário [{retornoCobranca.Codigo}] validado com sucesso", null);
                }
                catch (Exception e)
                {
                    LogDeErroServico?.Invoke("Erro: " + e.Message, e);
                }
            }
        }

        /// <summary>
        /// The filter objects are fields, so each call overwrites the values the previous call set
        /// on them before returning them in the list.
        /// </summary>
        private List<IFiltraRetornoCobranca> ObterFiltros(FiltroRetornoCobranca filtro)
        {
            var filtros = new List<IFiltraRetornoCobranca>();

            // A contract id of 0 or less adds no contract restriction.
            if (filtro.ContratoId > 0)
            {
                _filtraRetornoCobrancaPorContrato.ContratoId = filtro.ContratoId;
                filtros.Add(_filtraRetornoCobrancaPorContrato);
            }

            // The status filter is used only for a non-null, non-empty list, and the helper called
            // next can replace or extend filtro.StatusIds on the caller's object.
            if (filtro.StatusIds?.Any() == true)
            {
                PreencherFiltroEmProcessamentoCasoNecessario(filtro);
                // Distinct removes the duplicate EmProcessamento that the step above adds when the
                // caller already listed it.
                _filtraRetornoCobrancaPorStatus.StatuIds = filtro.StatusIds.Distinct().ToList();
                filtros.Add(_filtraRetornoCobrancaPorStatus);
            }

            // The date filter is always added, even when both dates are unset.
            _filtraRetornoCobrancaPorData.DataDeInicio = filtro.DataInicio;
            _filtraRetornoCobrancaPorData.DataDeTermino = filtro.DataFinal;
            filtros.Add(_filtraRetornoCobrancaPorData);

            return filtros;
        }
        private void PreencherFiltroEmProcessamentoCasoNecessario(FiltroRetornoCobranca filtro)
        {
            // The service sees exactly the statuses it asked for, including EmProcessamento.
            if (ChamadoPeloServico)
            {
                return;
            }

            //O status em processamento serve apenas para validar se o retorno foi processado pelo serviço, mas em consultas manuais, o filtro em processamento deve ser removido!
            //Isso porque a qualquer momento o usuário pode abrir a tela de consultas e o retorno pode ser que ele esteja em processamento naquele momento e o usuário não veria o retorno!
            if (!filtro.StatusIds.Contains((int)RetornoCobrancaStatusEnum.Processado))
            {
                // Outside the service, EmProcessamento is hidden unless Processado is requested.
                // When Processado is requested, EmProcessamento is added so the user still sees
                // returns the service has moved into that status. For example, [EmAberto,
                // EmProcessamento] becomes [EmAberto], while [Processado] becomes [Processado,
                // EmProcessamento].
                filtro.StatusIds = filtro.StatusIds.Where(status => status != (int)RetornoCobrancaStatusEnum.EmProcessamento).ToList();
                return;
            }

            filtro.StatusIds.Add((int)RetornoCobrancaStatusEnum.EmProcessamento);
        }

        /// <summary>
        /// Attaches installments to the boletos, sends card occurrences to ProcessarBaixaCartao,
        /// and otherwise settles each boleto's receivable in turn, reporting progress as it goes.
        /// </summary>
        public void ProcessarBaixaBoleto(IContaCorrenteCobranca conta, List<BoletoDeCobranca> boletoDeCobrancas, OcorrenciaCobranca ocorrenciaCobranca, ContratoBancario contratoBancario, Action<int, int, string> barraDeProgresso = null)
        {
            // Installments are loaded and attached before the card check, so this work happens on
            // both paths.
            List<BoletoDeCobrancaParcela> parcelasDosBoletosAgrupados = ObterParcelasDosBoletos(boletoDeCobrancas, barraDeProgresso);
            PreencherParcelasDosBoletos(boletoDeCobrancas, parcelasDosBoletosAgrupados);
            // Criar lançamento  
            if (ocorrenciaCobranca.EhCartao)
            {
                ProcessarBaixaCartao(ocorrenciaCobranca, boletoDeCobrancas, contratoBancario);
                return;
            }
            var empresaLocal = contratoBancario.EmpresaLocal;
            // A single RetornoCobranca instance is shared by every boleto in this call and passed
            // to each receivable posting.
            var retornoCobranca = new RetornoCobranca();
            List<DocumentoDoSap> documentosDoSap = ObterDocumentosDosBoletos(boletoDeCobrancas, parcelasDosBoletosAgrupados, contratoBancario.EmpresaLocal);
            // Only boletos backed by manual journal entries contribute ids, and their lines are
            // fetched in one query.
            List<int> idsLcm = boletoDeCobrancas.Where(b => b.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual).Select(b => b.DocumentoId).ToList();
            List<LancamentoContabilLinha> documentosLcmLinha = _todosOsLancamentoContabilLinhaDoSap.ObterPor(idsLcm);
            var banco = new Banco
            {
                Codigo = contratoBancario.BancoNumero,
                Nome = contratoBancario.BancoNome,
                Id = contratoBancario.BancoId
            };
            var configuracaoRetornoBanco = _servicoDeRetornoBancoConfiguracao.ObterPor(banco.Id);
            var listContasEmpresas = new List<ContaBancariaDaEmpresa>();
            // Company bank accounts are loaded only when settlement uses the return's account;
            // otherwise ObterContaContabilBancoEmpresa returns the contract account before it
            // reads the empty list.
            if (contratoBancario.BaixarCrNaContaDoRetorno)
            {
                listContasEmpresas = _todasAsContasBancariasDaEmpresa.ObterTodas();
            }
            // One occurrence per boleto is built up front, so licenses are checked for the whole
            // batch before anything is posted.
            var ocorrenciasBoletos = boletoDeCobrancas.Select(boleto => ObterOcorrenciasDosBoletos(ocorrenciaCobranca, contratoBancario, conta, banco, configuracaoRetornoBanco, boleto))
                .ToList();

            ValidaLicencaDasOcorrencias(ocorrenciasBoletos, boletoDeCobrancas);
            var progressoAtual = 0;
            var filiais = _todasAsFiliais.ObterTodas(empresaLocal.BancoDeDados);
            // Each boleto commits in its own transaction, so an exception on a later boleto stops
            // the loop but leaves earlier boletos posted.
            boletoDeCobrancas.ForEach(boleto =>
            {
                // The match relies on the BoletoId that ObterOcorrenciasDosBoletos stamped on each
                // occurrence.
                RetornoCobrancaOcorrencia ocorrencia = ocorrenciasBoletos.FirstOrDefault(o => o.BoletoId == boleto.Codigo);

                ocorrencia.ParcelaFechada = ObterSeAParcelaEstaFechada(boleto, contratoBancario);
                ocorrencia.ParceiroCodigo = boleto.ParceiroCodigo;
                ocorrencia.ParceiroNome = boleto.ParceiroNome;
                // The occurrence date is adjusted before the closed-installment check, which is
                // then run on this single occurrence.
                AtualizarDataOcorrenciaParaOProximoDiaUtilSeNecessario(ocorrencia, contratoBancario);
                GerarExcessaoParaParcelasFechadasCasoNecessario(contratoBancario, new List<RetornoCobrancaOcorrencia> { ocorrencia });

                // The Pix modality is labelled PIX in progress messages, and every other modality
                // is labelled Boleto.
                string tipoLancamento = boleto.ModalidadeEnum == ModalidadeDeBoletoEnum.Pix ? "PIX" : "Boleto";
                EmpresaLocal empresaLocalDoBoleto = _empresasLocal.FirstOrDefault(x => x.Codigo == boleto.EmpresaId);
                var projeto = ObterCodigoDoProjeto(empresaLocalDoBoleto, boleto, contratoBancario, documentosDoSap);
                int filialSbo = ObterFilialId(empresaLocal, empresaLocalDoBoleto);

                var valorPago = ObterValorPago(ocorrencia, boleto, contratoBancario);

                var descricaoProgresso = "Realizando Liquidação do Contas à Receber do " + tipoLancamento + $" de Nosso Número [{boleto.NossoNumero}]";
                // The counter goes up before reporting, so three boletos report 1/3, 2/3 and 3/3.
                progressoAtual++;
                barraDeProgresso?.Invoke(progressoAtual, boletoDeCobrancas.Count, descricaoProgresso);

                var contaContabilDeBaixa = contratoBancario.ContaContabil;
                // Passing true selects the settlement phase, so only BaixarCrNaContaDoRetorno
                // decides whether the return's bank account replaces the contract account.
                contaContabilDeBaixa = ObterContaContabilBancoEmpresa(contaContabilDeBaixa, contratoBancario, listContasEmpresas, ocorrencia, true);

                var observacaoDiario = ObterHistoricoParaLancamento(ocorrenciaCobranca.HistoricoDiario, boleto, contratoBancario, documentosDoSap);
                var parcelasDoBoleto = ObterParcelasDoBoleto(boleto, parcelasDosBoletosAgrupados);
                // Complete is reached only after both the receivable and its received charges have
                // been written.
                using (IControleDeTransacao controleDeTransacao = _controleDeTransacao.Crie())
                {
                    int codigoDoContasReceber = PrepararEGravarContasAReceber(empresaLocalDoBoleto, contaContabilDeBaixa,
                        retornoCobranca, ocorrencia, boleto, observacaoDiario, projeto, valorPago,
                        parcelasDoBoleto, contratoBancario, filialSbo, documentosDoSap, documentosLcmLinha);

                    // The receivable code is set on the boleto before the boleto is passed to
                    // ObterEncargosRecebidos.
                    boleto.CodigoDoContasReceber = codigoDoContasReceber;
                    List<EncargoRecebido> encargosRecebidos = ObterEncargosRecebidos(boleto, parcelasDosBoletosAgrupados, ocorrencia, 
                    documentosDoSap, documentosLcmLinha, filiais, OrigemDoRetornoEnum.Api, null, filialSbo);
                    _servicoDeEncargoRecebido.Incluir(encargosRecebidos);
                    controleDeTransacao.Complete();
                }
            });
        }

        private RetornoCobrancaOcorrencia ObterOcorrenciasDosBoletos(OcorrenciaCobranca ocorrenciaCobranca, ContratoBancario contratoBancario, IContaCorrenteCobranca conta, Banco banco, List<RetornoBancoConfiguracao> configuracaoRetornoBanco, BoletoDeCobranca boleto)
        {
            // The occurrence is built with empty field and modality lists, and the boleto code is
            // then attached so that ProcessarBaixaBoleto can pair them.
            var ocorrencia = ObterNovaOcorrencia(ocorrenciaCobranca, contratoBancario, new List<BancoCampoDaOcorrencia>(), conta, new List<ModalidadeDoBanco>(), banco, configuracaoRetornoBanco);

            ocorrencia.BoletoId = boleto.Codigo;
            return ocorrencia;
        }

        /// <summary>
        /// Checks licenses for all boletos first, then posts one receivable per boleto with one
        /// card line. Amounts and dates come from the card occurrence rather than from the boleto,
        /// so every boleto in the list receives the same ValorCredito, and no explicit transaction
        /// is opened here.
        /// </summary>
        private void ProcessarBaixaCartao(OcorrenciaCobranca ocorrenciaCobranca, List<BoletoDeCobranca> boletos, ContratoBancario contrato)
        {
            var empresaLocal = contrato.EmpresaLocal;
            _validadorDeLicenca.VerificarLicenciamento(ObterEmpresasParaValidarLincenca(boletos));
            boletos.ForEach(boleto =>
            {
                EmpresaLocal empresaLocalDoBoleto = _empresasLocal.FirstOrDefault(x => x.Codigo == boleto.EmpresaId);
                int filialSbo = ObterFilialId(empresaLocal, empresaLocalDoBoleto);

                // The card id depends only on the contract and the card brand, and the call throws
                // when no card is configured for that brand.
                var cartaoId = ObterCartaoIdDaBandeira(contrato, ocorrenciaCobranca.OcorrenciaCobrancaCartao.Bandeira);
                // Occurrence dates arrive as text and are parsed with the dd/MM/yyyy pattern.
                var contaReceber = new ContaReceber
                {
                    DocNumero = boleto.DocumentoId,
                    TipoDocumento = boleto.TipoDoObjetoDoSap,
                    DataDocumento = ocorrenciaCobranca.DataCredito.ConverteStringParaData("dd/MM/yyyy"),
                    DataLancamento = ocorrenciaCobranca.DataOcorrencia.ConverteStringParaData("dd/MM/yyyy"),
                    DataVencimento = ocorrenciaCobranca.DataVencimentoTitulo.ConverteStringParaData("dd/MM/yyyy"),
                    FilialCodigo = filialSbo,
                    Projeto = contrato.Projeto,
                    ContaContabil = contrato.ContaContabil,
                    TipoObjeto = ContaReceberTipoEnum.Cliente,
                    ParceiroCodigo = boleto.ParceiroCodigo,
                    ParceiroNome = boleto.ParceiroNome,
                    BoletoNumero = boleto.NumeroDeControle.To<int>(),
                    ObservacaoDiario = ocorrenciaCobranca.HistoricoDiario
                };

                var contaReceberCartao = new ContaReceberCartao
                {
                    CartaoId = cartaoId,
                    Comprovante = ocorrenciaCobranca.OcorrenciaCobrancaCartao.Comprovante.MaxLength(20),
                    ContaContabil = contrato.ContaContabil,
                    MeioCaptura = TipoRecebimentoCartaoEnum.Regular,
                    NumeroDoCartao = ocorrenciaCobranca.OcorrenciaCobrancaCartao.NumeroDoCartao,
                    DataTransacao= ocorrenciaCobranca.DataCredito.ConverteStringParaData("dd/MM/yyyy"),
                    GerarComprovantes = true,
                    Parcelas = boleto.ParcelamentoCartao,
                    ValidadeCartao = ocorrenciaCobranca.OcorrenciaCobrancaCartao.ValidadeCartao.ConverteStringParaData("MM/yy"),
                    ValorRecebido = Math.Round(ocorrenciaCobranca.ValorCredito, 2),
                    ValorParcela1 = Math.Round(ocorrenciaCobranca.ValorCredito, 2),
                    MeioDePagamentoId = ocorrenciaCobranca.OcorrenciaCobrancaCartao.IdMetodoPagamentoCartao
                };

                contaReceberCartao.CamposDeUsuario.Add("U_IV_IB_NrComprovanteCartao", ocorrenciaCobranca.OcorrenciaCobrancaCartao.Comprovante);
                contaReceber.CartoesCredito.Add(contaReceberCartao);

                // Manual journal entries get no invoice link; any other document type is linked by
                // document, type and installment, with the credit as the amount paid.
                if (boleto.TipoDeDocumento != (int)TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual)
                {
                    var notas = new ContaReceberNota
                    {
                        DocumentoId = boleto.DocumentoId,
                        TipoDocumento = boleto.TipoDeDocumento,
                        ParcelaId = boleto.ParcelaId,
                        ValorPago = ocorrenciaCobranca.ValorCredito,
                        ValorTotal = ocorrenciaCobranca.OcorrenciaCobrancaCartao.ValorTotalTransacao,
                        ValorDesconto = ocorrenciaCobranca.ValorDesconto
                    };
                    contaReceber.Notas.Add(notas);
                }

                _todosOsContasAReceberDoSap.Incluir(contaReceber);
                // The boleto receives the receivable's DocNumero as its receivable code and the
                // posting date as its payment date.
                var codigoDoContasReceber = contaReceber.DocNumero;
                boleto.CodigoDoContasReceber = codigoDoContasReceber;
                boleto.DataDoPagamento = contaReceber.DataLancamento;

            });
        }

        /// <summary>
        /// When the contract has at least one brand mapping with a non-empty brand, only those
        /// mappings are searched, and the match ignores case, so "VISA" matches "Visa". A mapping
        /// list with no match does not fall back to the API parameter. Without mappings, the "ID DO
        /// CARTAO" parameter is read, and a missing one counts as "0". A null or non-positive
        /// result throws.
        /// </summary>
        private int ObterCartaoIdDaBandeira(ContratoBancario contrato, string bandeira)
        {
            int? cartaoId = PossuiBandeirasCartaoConfiguradas(contrato)
                ? contrato.BandeirasCartao?.FirstOrDefault(c => !string.IsNullOrEmpty(c.Bandeira) && string.Equals(c.Bandeira, bandeira, StringComparison.OrdinalIgnoreCase))?.CartaoId
                : (contrato.ParametrosApi?.FirstOrDefault(p => p.Nome == "ID DO CARTAO")?.Valor ?? "0").To<int>();

            if (!cartaoId.HasValue || cartaoId <= 0)
            {
                throw new Exception($"Não há cartão configurado para a bandeira [{bandeira}] no contrato bancário [{contrato.Descricao}]. Cadastre a configuração Bandeira → Cartão do contrato.");
            }
            return cartaoId.Value;
        }

        private static bool PossuiBandeirasCartaoConfiguradas(ContratoBancario contrato)
        {
            // Entries with an empty brand don't count, so a list holding only such entries leads
            // to the API parameter instead.
            return contrato.BandeirasCartao != null
                && contrato.BandeirasCartao.Any(c => !string.IsNullOrEmpty(c.Bandeira));
        }

        /// <summary>
        /// Returns the contract account unless the contract enables the return account for the
        /// current phase: BaixarCrNaContaDoRetorno when processoBaixarCr is true, and
        /// ContabilizarPelaContaBancariaDoRetorno otherwise.
        /// </summary>
        private static string ObterContaContabilBancoEmpresa(string contaContabilDeBaixa, ContratoBancario contratoBancario, List<ContaBancariaDaEmpresa> listContasEmpresas, RetornoCobrancaOcorrencia ocorrencia, bool processoBaixarCr = false)
        {
            if (processoBaixarCr && contratoBancario.BaixarCrNaContaDoRetorno == false) // Se for no momento da baixa do CR e o contrato nao for usar a conta da ocorrencia, retorna a conta contabil do contrato
                return contaContabilDeBaixa; 
            
            if (processoBaixarCr == false && contratoBancario.ContabilizarPelaContaBancariaDoRetorno == false) // Se for no momento do lançamento contabil e o contrado nao for usar a conta da ocorrencia, retorna a conta contabil do contrato
                return contaContabilDeBaixa;

            var contaBancariaOcorrencia = ocorrencia.ContaBancaria;
            // The first pass compares accounts of the same bank by the part before the hyphen
            // without leading zeros, so "00123-4" matches "123-9", or by the number without
            // symbols and leading zeros. The fallback also accepts an exact symbol-free match, or
            // a match of the number followed by its check digit.
            var contaEncontrada = listContasEmpresas.FirstOrDefault(c => c.CodigoDoBanco == ocorrencia.Banco
            && (c.NumeroDaConta?.Split('-')[0].TrimStart('0') == contaBancariaOcorrencia?.Split('-')[0].TrimStart('0')
                    || c.NumeroDaConta.RemovaSimbolos().TrimStart('0') == contaBancariaOcorrencia.RemovaSimbolos().TrimStart('0')))
                       
                ?? listContasEmpresas.FirstOrDefault(c => c.CodigoDoBanco == ocorrencia.Banco
                && (c.NumeroDaConta.RemovaSimbolos() == contaBancariaOcorrencia
                        || c.NumeroDaConta.RemovaSimbolos() + c.DigitoVerificadoDaConta == contaBancariaOcorrencia
                        || c.NumeroDaConta?.Split('-')[0].TrimStart('0') == contaBancariaOcorrencia?.Split('-')[0].TrimStart('0')
                        || c.NumeroDaConta.RemovaSimbolos().TrimStart('0') == contaBancariaOcorrencia.RemovaSimbolos().TrimStart('0'))); //Se não encontrou a contabil da conta passando o digito, busca sem o digito
                                                                        
            // When neither pass finds an account, the method throws with a message that names the
            // phase: receivable settlement or ledger posting.
            if (contaEncontrada is null)
            {
                string msgProcessoBaixaCr = processoBaixarCr ? " para contabilizar o contas a receber!" : $" para o lançamento contábil";
                throw new Exception($"Conta bancaria [{contaBancariaOcorrencia}] não encontrada para o banco [{ocorrencia.Banco}] {msgProcessoBaixaCr}");
                
            }
            return contaEncontrada.ContaContabil;
        }
        
        private string ObterUsuarioDoProcesso()
        {
            // Service runs are recorded under the machine name, and manual runs under the
            // connected user's name.
            return ChamadoPeloServico ?  $"SERVICO - {_informacoesAmbiente.NomeMaquina}" :  _usuarioConectado.UserName;
        }
    }
}
