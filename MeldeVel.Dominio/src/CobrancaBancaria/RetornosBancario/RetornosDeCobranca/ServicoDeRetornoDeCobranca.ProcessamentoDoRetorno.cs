/*
 * Processes a bank collection return and its occurrences. ProcessarRetorno reloads the return and
 * refuses it while another run holds it. It then marks the return EmProcessamento, loads the bank
 * contract and, when the contract asks for it, rejects occurrences for closed installments. It
 * checks the contract of each identified occurrence's boleto, runs four stages in a fixed order
 * and sums their failure counts. The ChamadoPeloServico flag, set at the start, decides whether a
 * stage that hits an error logs it and moves on or rethrows. The other helpers find the bank's
 * occurrence configuration, locate a boleto by nosso número or control number, and create customer
 * advances.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public partial class ServicoDeRetornoDeCobranca : IServicoDeRetornoDeCobranca
    {
        /// <summary>
        /// Matches the bank configuration to the occurrence by code, ignoring leading zeros, so
        /// "006" and "6" match. When the contract's return layout in upper case equals
        /// SufixoLayoutDebito, the entry must be DebitoAutomatico whatever the occurrence's
        /// modality. Otherwise it must have the same modality as the occurrence. The first match
        /// wins, and the method returns null when nothing matches.
        /// </summary>
        private RetornoBancoConfiguracao ObterConfiguracaoDeBancoOcorrencia(ConfiguracaoGeral configuracaoGeral, RetornoCobrancaOcorrencia ocorrencia,
            List<RetornoBancoConfiguracao> ocorrenciasBanco, ContratoBancario contratoBancario)
        {
            var configuracaoOcorrencia = contratoBancario.LayoutDeRetorno.ToUpper().Equals(SufixoLayoutDebito)
                ? ocorrenciasBanco.FirstOrDefault(c => c.OcorrenciaCodigo?.TrimStart('0') == ocorrencia.OcorrenciaCodigo?.TrimStart('0') && c.ModalidadeEnum.Equals(ModalidadeDeBoletoEnum.DebitoAutomatico))
                : ocorrenciasBanco.FirstOrDefault(c => c.OcorrenciaCodigo?.TrimStart('0') == ocorrencia.OcorrenciaCodigo?.TrimStart('0') && c.ModalidadeEnum == ocorrencia.ModalidadeEnum);
            if (configuracaoOcorrencia == null) return null;

            // The reason overrides below are written to the object returned by Copy, not to the
            // matched element of ocorrenciasBanco.
            var retornoCobrancaOcorrenciaConfiguracao = configuracaoOcorrencia.Copy();

            // Overrides by reason apply only when the general configuration allows them and the
            // entry has reasons. Otherwise the copy is returned unchanged.
            if (!configuracaoGeral.PermiteUsarMotivoNaConfiguracaoDeRetorno ||
                retornoCobrancaOcorrenciaConfiguracao.Motivos.IsEmpty()) return retornoCobrancaOcorrenciaConfiguracao;

            // Reasons are tried in ascending Prioridade, and the first whose code appears among
            // the occurrence's reasons wins. Example: entry reasons "14" (priority 1) and "09"
            // (priority 2), occurrence reasons "09" and "14": "14" wins and "09" is ignored.
            foreach (var reasonsReturn in retornoCobrancaOcorrenciaConfiguracao.Motivos.OrderBy(c => c.Prioridade))
            {
                if (ocorrencia.Motivos.All(c => c.Motivo != reasonsReturn.MotivoCodigo)) continue;

                retornoCobrancaOcorrenciaConfiguracao.ModalidadeEnum = reasonsReturn.ModalidadeEnum;
                retornoCobrancaOcorrenciaConfiguracao.Situacao = reasonsReturn.Situacao;
                retornoCobrancaOcorrenciaConfiguracao.BoletoStatusEnum = reasonsReturn.BoletoStatusEnum;
                // Besides returning the configuration, this changes the caller's occurrence,
                // replacing its description with the description of the winning reason.
                ocorrencia.OcorrenciaDescricao = reasonsReturn.MotivoDescricao;
                break;
            }

            return retornoCobrancaOcorrenciaConfiguracao;
        }

        /// <summary>
        /// Searches an in-memory list of boletos. It returns null when the field that identifies
        /// the boleto under this contract is blank after trimming. A contract with any other
        /// identification type reaches the default case below and throws.
        /// </summary>
        private BoletoDeCobranca ObterBoletoPelaOcorrencia(List<BoletoDeCobranca> boletosDeCobranca, ContratoBancario contratoBancario, RetornoCobrancaOcorrencia ocorrencia)
        {
            switch (contratoBancario.BoletoIdentificadoPorEnum)
            {
                case BoletoIdentificadoPorEnum.NossoNumero when string.IsNullOrEmpty(ocorrencia.NossoNumero?.Trim()):
                case BoletoIdentificadoPorEnum.NumeroDeControle when string.IsNullOrEmpty(ocorrencia.NumeroControle?.Trim()):
                    return null;
            }

            List<BoletoDeCobranca> boletos;

            switch (contratoBancario.BoletoIdentificadoPorEnum)
            {
                case BoletoIdentificadoPorEnum.NumeroDeControle:
                    boletos = boletosDeCobranca.Where(b => b.NumeroDeControle == ocorrencia.NumeroControle).ToList();
                    break;
                case BoletoIdentificadoPorEnum.NossoNumero:
                    // Nosso número is matched as a substring, so an occurrence "123" matches the
                    // boleto "000123". It also matches "41234", and two such hits raise the
                    // exception below.
                    boletos = boletosDeCobranca.Where(b => b.NossoNumero.Contains(ocorrencia.NossoNumero)).ToList();
                    break;
                default:
                    throw new Exception("Não foi encontrado um tipo de identificação do boleto para esse contrato.");
            }

            // No match gives null, one match gives that boleto, and two or more throw.
            if (boletos.Count <= 1) return boletos.FirstOrDefault();

            throw new Exception($"Foi encontrado mais de um boleto para um mesmo contrato, Tipo de Identificação [{contratoBancario.BoletoIdentificadoPorEnum.GetDescription()}], Nosso Número : [{ocorrencia.NossoNumero}] e Numero de Controle [{ocorrencia.NumeroControle}]");
        }

        /// <summary>
        /// Same rules as the overload above, but the lookup is a query through the boleto service.
        /// The filter holds the single identifying number and is limited to this contract and to
        /// the statuses in _statusDoBoletoSemCancelado.
        /// </summary>
        private BoletoDeCobranca ObterBoletoPelaOcorrencia(ContratoBancario contratoBancario, RetornoCobrancaOcorrencia ocorrencia)
        {
            switch (contratoBancario.BoletoIdentificadoPorEnum)
            {
                case BoletoIdentificadoPorEnum.NossoNumero when string.IsNullOrEmpty(ocorrencia.NossoNumero?.Trim()):
                case BoletoIdentificadoPorEnum.NumeroDeControle when string.IsNullOrEmpty(ocorrencia.NumeroControle?.Trim()):
                    return null;
            }
            var filtro = new FiltroBoletoCobranca();

            switch (contratoBancario.BoletoIdentificadoPorEnum)
            {
                case BoletoIdentificadoPorEnum.NumeroDeControle:
                    filtro.NumerosDeControles = new List<string>() { ocorrencia.NumeroControle };
                    break;
                case BoletoIdentificadoPorEnum.NossoNumero:
                    filtro.NossosNumeros = new List<string>() { ocorrencia.NossoNumero };
                    break;
                default:
                    throw new Exception("Não foi encontrado um tipo de identificação do boleto para esse contrato.");
            }

            filtro.StatusIds = _statusDoBoletoSemCancelado;
            filtro.ContratoId = contratoBancario.Codigo;
            var boletos = _servicoDeBoletoDeCobranca.ObterPor(filtro);
            if (boletos.Count <= 1) return boletos.FirstOrDefault();

            throw new Exception($"Foi encontrado mais de um boleto para um mesmo contrato, Tipo de Identificação [{contratoBancario.BoletoIdentificadoPorEnum.GetDescription()}], Nosso Número : [{ocorrencia.NossoNumero}] e Numero de Controle [{ocorrencia.NumeroControle}]");
        }

        private List<StatusDeBoletoEnum> ObterTodosOsStatusDeBoletoDeCobranca()
        {
            // Collects the ID of every StatusDeBoletoEnum entry known to _todosOsEnumeradores.
            return _todosOsEnumeradores.ObterTodos<StatusDeBoletoEnum>().Select(x => x.ID).ToList();
        }

        public void ProcessarRetorno(RetornoCobranca retornoCobranca, bool chamadoPeloServico = false, Action<int, int, string> barraDeProgresso = null)
        {
            // Stored on the instance so the stages called below can read it when deciding whether
            // to log-and-count or rethrow.
            ChamadoPeloServico = chamadoPeloServico;
			
            // Built from the status of the argument before it is reloaded. The catch block looks
            // for this text to tell a refused run from a real failure.
            var statusInvalido = "Erro: Processamento não permitido para retorno com Status [" + retornoCobranca.StatusEnum.GetDescription() + "]";
            bool bloquearRetorno;
            try
            {
                retornoCobranca = _todosOsRetornoCobranca.ObterPor(retornoCobranca.Codigo);
                // A return counts as held while it is EmProcessamento and its DataProcesso is no
                // more than one hour old. Example: DataProcesso 10:00 gives a refusal at 10:59 and
                // a new run at 11:01, so a run that stopped without finishing frees the return
                // after an hour.
                var tempoDeBloqueio = DateTime.Now <= retornoCobranca.DataProcesso.AddHours(1);
                bloquearRetorno = retornoCobranca.StatusEnum == RetornoCobrancaStatusEnum.EmProcessamento && tempoDeBloqueio;
                if (bloquearRetorno)
                {
                    throw new Exception(statusInvalido);
                }
                retornoCobranca = ObterPor(retornoCobranca.Codigo);
                ValidaProcessamentoRetorno(retornoCobranca);
                // The new DataProcesso and EmProcessamento status are saved before any occurrence
                // work. This saved state is what the check above finds when another caller starts
                // during this run.
                retornoCobranca.DataProcesso = DateTime.Now;
                retornoCobranca.StatusEnum = RetornoCobrancaStatusEnum.EmProcessamento;
                _todosOsRetornoCobranca.AtualizarDados(retornoCobranca);
                var contratoBancario = _servicoDeContratoBancario.ObterPor(retornoCobranca.ContratoId, true, false);
                var empresaLocal = contratoBancario.EmpresaLocal;
                var observacaoRetorno = ObterObservacaoParaDiario(retornoCobranca);
                retornoCobranca.ErroProcessamento = false;
                IContaCorrenteCobranca contaCorrenteCobranca = null;

                // The checking account is loaded only for contracts that update the digitable
                // line. Otherwise null is passed to the stages.
                if (contratoBancario.AtualizarLinhaDigitavelNoRetorno)
                {
                    contaCorrenteCobranca = _servicoDeContaCorrente.ObterContaCorrente(
                        contratoBancario,
                        contratoBancario.ModalidadeId, true, null, false, null);
                }
                retornoCobranca.NaoAdicionarLancamentoSemValor = contratoBancario.NaoProcessarLancamentoContabilSemValor;

                // Each occurrence on a closed installment gets Rejeitado and a divergence text.
                // That text alone keeps it out of the selection below, which requires an empty
                // Divergencia.
                if (contratoBancario.ComportamentoDaParcelaFechadaEnum == ComportamentoDaParcelaFechadaEnum.NaoGerarCreditoParaOCliente)
                {
                    retornoCobranca.Ocorrencias.ForEach(o =>
                    {
                        if (!o.ParcelaFechada) return;
                        o.StatusEnum = StatusDeBoletoEnum.Rejeitado;
                        o.Divergencia = "Parcela baixada ou cancelada!";
                    });
                }

                // Occurrences that are identified, have no divergence, have no receivable code yet
                // and are not processed.
                var ocorrenciasParaIdentificar =
                    retornoCobranca.Ocorrencias.Where(p => p.Identificado && string.IsNullOrEmpty(p.Divergencia.Trim()) && p.CodigoContaReceber <= 0 && !p.Processado).ToList();

                GerarExcessaoParaParcelasFechadasCasoNecessario(contratoBancario, ocorrenciasParaIdentificar);
                GerarExcessaoParaParcelasFechadasQueNaoGeraCreditoParaCliente(ocorrenciasParaIdentificar);
                GeraExcessaoParaParcelasComValoresDivergentesNoProcessamentoPeloServico(ocorrenciasParaIdentificar);

                var progressoAtual = 0;
                var mensagem = "Iniciando procedimento de verificação dos contratos!";
                barraDeProgresso?.Invoke(progressoAtual, ocorrenciasParaIdentificar.Count, mensagem);

                // Boletos are loaded once, for every occurrence with a positive BoletoId, and the
                // same list is passed to each stage.
                var boletoIds = retornoCobranca.Ocorrencias.Where(b => b.BoletoId > 0).Select(b => b.BoletoId).ToList();
                var boletosDasOcorrencias = _servicoDeBoletoDeCobranca.ObterPor(boletoIds);

                var totalOcorrencias = ocorrenciasParaIdentificar.Count;
                // When the count exceeds the limit, progress is reported only on multiples of it:
                // limit 50 with 200 occurrences reports at 0, 50, 100 and 150. Smaller batches
                // report every occurrence by nosso número.
                var limiteAtualizacaoProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();
                ocorrenciasParaIdentificar.ForEach(ocorrencia =>
                {
                    var boletoDeCobranca = boletosDasOcorrencias.FirstOrDefault(b => b.Codigo == ocorrencia.BoletoId);
                    // Occurrences without a loaded boleto are skipped before the counter
                    // increments, so progressoAtual counts only the boletos found.
                    if (boletoDeCobranca == null) return;

                    if (totalOcorrencias > limiteAtualizacaoProgresso)
                    {
                        if (progressoAtual % limiteAtualizacaoProgresso == 0)
                        {
                            mensagem = $"Verificando contrato das ocorrências {progressoAtual} de {totalOcorrencias}";
                            barraDeProgresso?.Invoke(progressoAtual, totalOcorrencias, mensagem);
                        }
                    }
                    else
                    {
                        mensagem = $"Verificando contrato da ocorrência do Nosso Número [{boletoDeCobranca.NossoNumero}]";
                        barraDeProgresso?.Invoke(progressoAtual, totalOcorrencias, mensagem);
                    }

                    VerificaSeOContratoDoBoletoEhDiferenteDoContratoDoRetorno(retornoCobranca, boletoDeCobranca);
                    progressoAtual++;
                });

                // The stages run in this order: other occurrences, title write-offs, advances,
                // then accounting entries. Each returns how many of its occurrences failed, and
                // the sum is recorded on the return.
                var quantidadeDeOcorrenciasQueDeramErro = 0;

                quantidadeDeOcorrenciasQueDeramErro += ProcessarOutrasOcorrencias(retornoCobranca, contratoBancario, boletosDasOcorrencias, barraDeProgresso, contaCorrenteCobranca);
                quantidadeDeOcorrenciasQueDeramErro += ProcessarOcorrenciasDeBaixaDeTitulos(retornoCobranca, contratoBancario, empresaLocal, observacaoRetorno, boletosDasOcorrencias, barraDeProgresso, contaCorrenteCobranca);
                quantidadeDeOcorrenciasQueDeramErro += ProcessarOcorrenciaAdiantamento(retornoCobranca, contratoBancario, empresaLocal, boletosDasOcorrencias, barraDeProgresso);
                quantidadeDeOcorrenciasQueDeramErro += ProcessarLancamentoContabil(retornoCobranca, contratoBancario, empresaLocal, barraDeProgresso);

                AtualizarRetornoComoProcessado(retornoCobranca, quantidadeDeOcorrenciasQueDeramErro);
            }
            catch (Exception ex)
            {
                // A refused run counts as 0 failures and any other exception as 1. In both cases
                // the return is flagged with ErroProcessamento and updated before the exception is
                // rethrown.
                var quantidadeDeOcorrenciasQueDeramErro = ex.Message.Contains(statusInvalido) ? 0 : 1;
                retornoCobranca.ErroProcessamento = true;
                AtualizarRetornoComoProcessado(retornoCobranca, quantidadeDeOcorrenciasQueDeramErro);
                throw;
            }
            finally
            {
                // Runs after every call, successful or not, forcing a full collection and waiting
                // for pending finalizers.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        private List<EmpresaLicenciamento> ObterEmpresasParaValidarLincenca(List<BoletoDeCobranca> boletos)
        {
            // Joins the company ids of all boletos and removes duplicates before looking them up.
            var empresaIds = boletos.SelectMany(ObterEmpresasIdsDoBoleto).Distinct().ToList();
            return ObterEmpresasParaValidarLicenca(empresaIds);
        }
        private List<EmpresaLicenciamento> ObterEmpresasParaValidarLicenca(List<int> empresaIds)
        {
            // Only ids present in _empresasLocal produce an entry, and each entry carries just the
            // branch code and database. Unknown ids are dropped.
            return _empresasLocal.Where(empresa => empresaIds.Contains(empresa.Codigo)).Select(empresaLocal =>
                new EmpresaLicenciamento
                {
                    CodigoDaFilial = empresaLocal.CodigoDaFilial,
                    BancoDeDados = empresaLocal.BancoDeDados
                }).ToList();
        }

        private int ProcessarOcorrenciaAdiantamento(RetornoCobranca retornoCobranca, ContratoBancario contratoBancario, EmpresaLocal empresaLocal, List<BoletoDeCobranca> boletosDasOcorrencias, Action<int, int, string> barraDeProgresso)
        {
            // Reloads the return so that Processado flags saved by earlier stages are seen. Only
            // unprocessed occurrences flagged GeraAdiantamentoParaCliente are picked.
            retornoCobranca = ObterPor(retornoCobranca.Codigo);
            ValidaProcessamentoRetorno(retornoCobranca);
            var ocorrenciaComErro = 0;
            var ocorrencias = retornoCobranca.Ocorrencias.Where(p => p.GeraAdiantamentoParaCliente && !p.Processado).ToList();
            // With no such occurrences the stage reports zero failures and does nothing.
            if (ocorrencias.IsZeroOrNull()) return ocorrenciaComErro;
            var empresaLocalContrato = contratoBancario.EmpresaLocal;

            var progressoBarra = 0;
            var mensagem = "Iniciando procedimento de geração de adiantamentos!";
            barraDeProgresso?.Invoke(progressoBarra, ocorrencias.Count, mensagem);

            var boletosIds = ocorrencias.Select(b => b.BoletoId).ToList();
            var boletos = boletosDasOcorrencias.Where(b => boletosIds.Contains(b.Codigo)).ToList();

            var limiteAtualizacaoProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();
            foreach (var ocorrencia in ocorrencias)
            {
                try
                {
                    // Unlike the contract check, the counter here increments before reporting, so
                    // throttled reports fall on 50, 100 and so on rather than 0.
                    progressoBarra++;

                    var boleto = boletos.FirstOrDefault(f => f.Codigo == ocorrencia.BoletoId);
                    if (ocorrencias.Count > limiteAtualizacaoProgresso)
                    {
                        if (progressoBarra % limiteAtualizacaoProgresso == 0)
                        {
                            mensagem = $"Correncias processadas {progressoBarra} de {ocorrencias.Count}";
                            barraDeProgresso?.Invoke(progressoBarra, ocorrencias.Count, mensagem);
                        }
                    }
                    else
                    {
                        mensagem = $"Processando Ocorrência do Nosso Número [{boleto?.NossoNumero}]";
                        barraDeProgresso?.Invoke(progressoBarra, ocorrencias.Count, mensagem);
                    }

                    // A missing boleto rejects the occurrence but also marks it processed and
                    // saves it, so later runs do not select it again.
                    if (boleto == null)
                    {
                        ocorrencia.StatusEnum = StatusDeBoletoEnum.Rejeitado;
                        ocorrencia.Divergencia = $"Boleto de Código [{ocorrencia.BoletoId}] do parceiro [{ocorrencia.ParceiroCodigo} - {ocorrencia.ParceiroNome}] não foi encontrado!";
                        ocorrencia.Processado = true;
                        ocorrencia.LogDoProcessamento = ocorrencia.Divergencia;
                        AtualizarOcorrencias(new List<RetornoCobrancaOcorrencia> { ocorrencia });
                        continue;
                    }
                    var adiatamentoCliente = new AdiantamentoCliente();

                    // The branch is set only when the contract company has a positive branch code.
                    // Otherwise the advance keeps its default FilialId.
                    if (empresaLocalContrato.CodigoDaFilial > decimal.Zero)
                        adiatamentoCliente.FilialId = empresaLocalContrato.CodigoDaFilial;

                    adiatamentoCliente.ParceiroCodigo = boleto.ParceiroCodigo;
                    adiatamentoCliente.ParceiroNome = boleto.ParceiroNome ?? " ";
                    // Both document and posting dates come from the occurrence's credit date
                    // through Convert.ToDateTime. The due date comes from the boleto.
                    adiatamentoCliente.DataDocumento = Convert.ToDateTime(ocorrencia.DataCredito);
                    adiatamentoCliente.DataLancamento = Convert.ToDateTime(ocorrencia.DataCredito);
                    adiatamentoCliente.DataVencimento = boleto.DataVencimento;
                    adiatamentoCliente.ContaContabil = contratoBancario.ContaContabilBaixa;
                    adiatamentoCliente.ItemCodigo = contratoBancario.CodigoItemAdiantamentoParaCliente;
                    adiatamentoCliente.ValorPago = ocorrencia.ValorCredito;
                    adiatamentoCliente.CamposDeUsuario.Add("U_NossoNumero", boleto.NossoNumero);
                    adiatamentoCliente.FormaDePagamento = boleto.MeioDePagamento;
                    adiatamentoCliente.Comentarios = "Origem NF:" + boleto.SerialDaNf + ", Nosso Número: " + boleto.NossoNumero;
                    adiatamentoCliente.DocumentoId = 0;
                    adiatamentoCliente.TipoDocumento = 0;

                    // Creating the advance, saving the occurrence and recording the boleto history
                    // happen in one transaction. Any failure rolls all of them back and passes the
                    // exception to the outer catch.
                    using (var transacao = _controleDeTransacao.Crie())
                    {
                        try
                        {
                            // The advance is saved for the empresaLocal parameter, while the
                            // branch above comes from the contract's company. ProcessarRetorno
                            // passes the contract's EmpresaLocal for both.
                            var codigoAdiantamento = _todosOsAdiantamentoDeCliente.Incluir(adiatamentoCliente, empresaLocal);
                            ocorrencia.Processado = true;
                            ocorrencia.CodigoAdiantamento = codigoAdiantamento;
                            AtualizarOcorrencias(new List<RetornoCobrancaOcorrencia> { ocorrencia });
                            boleto.CodigoDoAdiantamento = codigoAdiantamento;

                            GravarHistoricoDoBoletoEAtualizarBoleto(boleto, "Geração de Adiantamento para cliente", ObterDescricaoDaOcorrencia(ocorrencia));
                            transacao.Complete();
                        }
                        catch (Exception)
                        {
                            transacao.RollBack();
                            throw;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // When run by the service, the error is logged and counted and the loop
                    // continues. Otherwise it is counted and rethrown, stopping at the first
                    // failure, and ProcessarRetorno's catch then flags the return.
                    if (ChamadoPeloServico) LogDeErroServico?.Invoke("Erro: " + ex.Message, ex);
                    ocorrenciaComErro++;
                    if (!ChamadoPeloServico) throw;
                }
            }

            return ocorrenciaComErro;
        }
    }
}
