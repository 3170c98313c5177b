/*
 * Four POST endpoints for paying boletos and payment orders in batches. Two of them return
 * defaults for parameter dialogs, built from the stored parameters, a default contract and the
 * posted installments. One turns installments plus batch parameters into a list of payment
 * forecasts. One validates a single boleto and returns it with a validity flag and a log text.
 * Every endpoint resolves its services from `_service`, reassigns the shared `_permissao` field
 * and runs the permission check before reading data, and turns any exception into a 409 Conflict
 * carrying the exception message.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.OrdensDePagamentoADisposicao;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System.Data;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoController : AppController
    {
        #region ObterDadosAuxiliaresParametroOrdenDisposicaoEmLote
        /// <summary>
        /// Returns defaults for the payment-order-at-disposal dialog: the default contract, a
        /// suggested payment date, the form items and the sum of the posted installments.
        /// </summary>
        [Route("obterDadosAuxiliaresParametroOrdenDisposicaoEmLote")]
        [HttpPost]
        public IActionResult ObterDadosAuxiliaresParametroOrdenDisposicaoEmLote([FromBody] AdministracaoPagamentoMeioPagamentoDto meioPagamentoDto)
        {
            try
            {
                // `_permissao` is a field of the controller, not a local, so each request
                // overwrites it before checking the permission.
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddBarraL, TipoDePermissaoEnum.Completa);
                var todosOsEnumeradores = _service.GetRequiredService<ITodosOsEnumeradores>();
                var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();
                var parametro = todosOsParametros.Obter();
                // The default contract may be null; every later use goes through `?.` or a null
                // test, so a missing contract gives code 0, an empty combo text and no project
                // restriction.
                var contratoPadrao = ObterContratoPadrao(meioPagamentoDto, parametro);
                var detalhesDaEmpresaService = _service.GetRequiredService<IDetalhesDaEmpresa>();
                var detalheDaEmpresa = detalhesDaEmpresaService.Obter();
                int itemDeFormulario = 0;
                // The out argument replaces the 0 set above, so `itemDeFormulario` is whatever
                // `ObterItensDeFormulario` picked as the default item.
                var itensDeFormularios = ObterItensDeFormulario(parametro, meioPagamentoDto.Parcelas, contratoPadrao, out itemDeFormulario);
                // With no suggested date from the client, the suggestion falls back to today's
                // date at midnight.
                var dataDePagamento = meioPagamentoDto.DataPagamentoSugestao ?? DateTime.Today;
                // Sums `TotalDoPagamento` over every posted installment, e.g. 100.50 + 49.50 gives
                // 150.00; an empty list gives 0.
                var boeSum = meioPagamentoDto.Parcelas.Sum(c => c.TotalDoPagamento);
                var administracaoPagamentoAuxiliaresMeioPagamento = new AdministracaoPagamentoAuxiliaresMeioPagamento
                {
                    Parametro = parametro,
                    ItensDeFormularios = itensDeFormularios.Select(f => new DadosParaCombo
                    {
                        Codigo = f.Codigo.ToString(),
                        Descricao = f.Descricao
                    }).ToList()
                };
                // `AgrupaPorParceiro` is the negation of `NaoSugerirComoPadraoAgruparParcelas`: a
                // true setting gives false, and a null `parametro` gives true, so grouping by
                // partner is the default.
                return Ok(new
                {
                    AdministracaoPagamentoAuxiliaresMeioPagamento = administracaoPagamentoAuxiliaresMeioPagamento,
                    Parametro = parametro,
                    ParametroDaOrdemDePagamentoADisposicao = new ParametroDaOrdemDePagamentoADisposicao
                    {
                        ContratoCodigo = contratoPadrao?.Codigo ?? 0,
                        ContratoCombo = contratoPadrao != null ? $"{contratoPadrao.Codigo} - {contratoPadrao.DescricaoComContaEBanco}" : String.Empty,
                        DataDoPagamento = dataDePagamento,
                        ItemDeFormulario = itemDeFormulario,
                        Projeto = meioPagamentoDto.Projeto,
                        RestringirProjeto = contratoPadrao?.RestringirProjeto ?? false,
                        PagarNoContratoPadraoDaFilial = parametro?.PagarContratoPadraoFilial ?? false,
                        AgrupaPorParceiro = !(parametro?.NaoSugerirComoPadraoAgruparParcelas ?? false),
                    },
                    Combo = new
                    {
                        MultiFilialAtivo = detalheDaEmpresa.MultiplasFiliaisAtivada,
                        DefinirItemDeFormulario = parametro?.DefinirItemDeFormulario ?? false,
                        BoeSum = boeSum
                    }
                });
            }
            catch (Exception ex)
            {
                // Any failure, including the permission check if it throws, reaches the client as
                // 409 with only the message text.
                return Conflict(new { error = ex.Message });
            }
        }
        #endregion

        #region ValidarBoletosEmLote
        /// <summary>
        /// Checks one boleto of a batch. Validation failures do not fail the request; they are
        /// written onto the returned boleto as `BoletoEhValido = false` and a `LogValidacao` text.
        /// </summary>
        [Route("validarBoletosEmLote")]
        [HttpPost]
        public IActionResult ValidarBoletosEmLote([FromBody] AdministracaoPagamentoBoletosEmLoteDto boletoEmLoteDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddBarraL, TipoDePermissaoEnum.Completa);
                var serviceDePagamento = _service.GetRequiredService<IServicoDePagamento>();
                // A failure while building the boleto from the posted forecast happens outside the
                // inner try, so it ends in the outer 409 rather than in the boleto's log.
                var boleto = ObterBoletoDe(boletoEmLoteDto.Previsao);
                var parametroParaBoletoEmLote = boletoEmLoteDto.ParametroParaBoletoEmLote;

                // Everything in this block that throws is recorded on the boleto by the inner
                // catch, and the endpoint still answers 200.
                try
                {
                    // A missing barcode or digitable line stops validation before any field is
                    // copied, and the message becomes the boleto's log.
                    if (string.IsNullOrEmpty(boleto.CodigoBarras) || string.IsNullOrEmpty(boleto.LinhaDigitavel))
                        throw new Exception("Código de Barras Inválido!");

                    var meioPagamentoBoleto = boleto.MeioDePagamento as MeioDePagamentoBoleto;

                    // When fines and interest may be paid, `BoeSum` is recomputed from the
                    // installments, e.g. two of 80 and 20 give 100, replacing the posted value.
                    // Otherwise the posted `BoeSum` is kept.
                    if (boleto.PermitirPagaBoletoMultaJuros)
                        boleto.BoeSum = boleto.Parcelas.Sum(c => c.TotalDoPagamento);

                    // Copies the boleto's fields onto its payment method, so the value checks and
                    // `ValidateAndThrow` below judge exactly what the boleto carries.
                    meioPagamentoBoleto.CodigoDoBanco = boleto.BPBankCod;
                    meioPagamentoBoleto.CodigoBarras = boleto.CodigoBarras;
                    meioPagamentoBoleto.LinhaDigitavel = boleto.LinhaDigitavel;
                    meioPagamentoBoleto.Vencimento = boleto.DueDate;
                    meioPagamentoBoleto.DataDePagamento = boleto.PmntDate;
                    meioPagamentoBoleto.SegmentoDoBoleto = (TipoSegmentoDeBoletoEnum)boleto.SegmentoDoBoleto;
                    meioPagamentoBoleto.FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)boleto.FormaDePagamentoBanco;
                    meioPagamentoBoleto.CodigoDoContrato = boleto.CodigoDoContrato;
                    meioPagamentoBoleto.CodigoDaReceita = boleto.CodigoDaReceita;
                    meioPagamentoBoleto.IdentificadorFgts = boleto.IdentificadorFgts;
                    meioPagamentoBoleto.DescontoPorInstrucao = boleto.DescontoPorInstrucao;
                    meioPagamentoBoleto.ItemDeFormulario = boleto.ItemDeFormulario;
                    meioPagamentoBoleto.TipoDoBoleto = boleto.TipoBoleto.To<int>();
                    meioPagamentoBoleto.Observacao = boleto.Observacao;
                    meioPagamentoBoleto.TipoDePagamento = boleto.TipoMeioPagamentoEnum;
                    meioPagamentoBoleto.TotalDoPagamento = boleto.BoeSum;
                    meioPagamentoBoleto.BeneficiarioDePagamento = boleto.BeneficiarioDePagamento;
                    meioPagamentoBoleto.PermitirPagaBoletoMultaJuros = boleto.PermitirPagaBoletoMultaJuros;
                    // The segment decides the type and overrides the `TipoDePagamento` copied just
                    // above. Any segment other than `NaoDefinido` means a collection boleto
                    // (`BoletoDeArrecadacao`); otherwise it is a plain `Boleto`. Both the method
                    // and the boleto get the same value, so the returned boleto shows the
                    // decision.
                    if (meioPagamentoBoleto.SegmentoDoBoleto != TipoSegmentoDeBoletoEnum.NaoDefinido)
                    {
                        meioPagamentoBoleto.TipoDePagamento = TiposDeMeioPagamento.BoletoDeArrecadacao;
                        boleto.TipoMeioPagamentoEnum = TiposDeMeioPagamento.BoletoDeArrecadacao;
                    }
                    else
                    {
                        meioPagamentoBoleto.TipoDePagamento = TiposDeMeioPagamento.Boleto;
                        boleto.TipoMeioPagamentoEnum = TiposDeMeioPagamento.Boleto;
                    }

                    // Installment values are checked against the method, whose total is `BoeSum`,
                    // before the method's own validation; the first failure of either goes to the
                    // catch.
                    serviceDePagamento.ValidarValorDasParcelasDoBoleto(boleto.Parcelas, meioPagamentoBoleto);
                    meioPagamentoBoleto.ValidateAndThrow();
                    // Reaching this point means both checks passed, so any earlier flag and log
                    // are cleared.
                    boleto.BoletoEhValido = true;
                    boleto.LogValidacao = "";

                    // A partner with credit marks the boleto invalid even after every check
                    // passed, unless credit validation is switched off for this boleto.
                    if (boleto.ParceiroTemCredito && !boleto.NaoValidarCredito)
                    {
                        boleto.BoletoEhValido = false;
                        boleto.LogValidacao = boleto.ParceiroTemCreditoMensagem;
                    }

                    // A boleto with no contract (code 0) in a batch paid through the branch's
                    // default contract is handed to the service, which checks and logs that case.
                    // The same step runs in the catch, so this log is filled whether or not
                    // validation passed.
                    if (parametroParaBoletoEmLote.PagarNoContratoPadraoDaFilial
                        && boleto.CodigoDoContrato == 0M)
                    {
                        serviceDePagamento.ValidarEPreencherLogParaContratoPadraoFilial(
                            parametroParaBoletoEmLote.PagarNoContratoPadraoDaFilial,
                            boleto
                        );
                    }
                }
                catch (Exception ex)
                {
                    boleto.BoletoEhValido = false;
                    // Strips the "Validation failed: " prefix and replaces line breaks with spaces
                    // so the log reads as one line, e.g. "Validation failed: A\nB" becomes "A B".
                    boleto.LogValidacao = ex.Message.Replace("Validation failed: ", "").Replace("\n", " ").Replace("\r", " ");
                    if (boleto.ParceiroTemCredito && !boleto.NaoValidarCredito)
                    {
                        // The credit message is added after the error text, separated by a comma,
                        // instead of replacing it.
                        boleto.LogValidacao += ", " + boleto.ParceiroTemCreditoMensagem;
                    }

                    if (parametroParaBoletoEmLote.PagarNoContratoPadraoDaFilial
                        && boleto.CodigoDoContrato == 0M)
                    {
                        serviceDePagamento.ValidarEPreencherLogParaContratoPadraoFilial(
                            parametroParaBoletoEmLote.PagarNoContratoPadraoDaFilial,
                            boleto
                        );
                    }
                }

                // The boleto is wrapped in a one-element list because the combo-filling service
                // works on a list of forecasts.
                var listaDeBoletos = new List<Boleto>()
                {
                    boleto
                };

                serviceDePagamento.PreencherCombosPrevisoes(listaDeBoletos, true);

                return Ok(new
                {
                    Boleto = boleto
                });
            }
            catch (Exception ex)
            {
                // Only failures outside the inner try, such as the permission check or building
                // the boleto, reach this 409.
                return Conflict(new { error = ex.Message });
            }
        }
        #endregion

        #region ObterListaDePrevisaoPorBoletosEmLote
        /// <summary>
        /// Builds payment forecasts from the posted installments and batch parameters. It checks a
        /// different permission (`PagamentoAdmPagamentoPrevisaoAddDarfSb`) than the other three
        /// endpoints.
        /// </summary>
        [Route("obterListaDePrevisaoPorBoletosEmLote")]
        [HttpPost]
        public IActionResult ObterListaDePrevisaoPorBoletosEmLote([FromBody] AdministracaoPagamentoPrevisaoLoteDto previsaoLoteDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddDarfSb, TipoDePermissaoEnum.Completa);
                var serviceDoContrato = _service.GetRequiredService<IServicoDoContrato>();
                var todasAsFinalidadesDeTedOuDoc = _service.GetRequiredService<ITodasAsFinalidadesDeTedOuDoc>();
                var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();
                var iTodasAsConfiguracaoesDeBancos = _service.GetService<ITodasAsConfiguracaoesDeBancos>();
                var serviceDeFilial = _service.GetService<IServicoDeFilial>();
                var todosOsTiposDeFormasDePagamentoBanco = _service.GetRequiredService<ITodosOsTiposDeFormasDePagamentoBanco>();
                var todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento = _service.GetRequiredService<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>();
                var serviceDePagamento = _service.GetRequiredService<IServicoDePagamento>();
                var parametroParaBoletoEmLote = previsaoLoteDto.ParametroParaBoletoEmLote;
                var parametro = todosOsParametros.Obter();

                var parametroParaBoletoEmLoteServiceManual = new ParametroParaBoletoEmLote();

                // When paying through the branch's default contract, an empty contract object is
                // passed instead of looking up `ContratoCodigo`; otherwise the contract chosen in
                // the dialog is looked up by its code.
                var contratoPadrao = parametroParaBoletoEmLote.PagarNoContratoPadraoDaFilial
                    ? new ContratoBancarioDePagamento()
                    : serviceDoContrato.ObterPorCodigo(parametroParaBoletoEmLote.ContratoCodigo);

                // `Contrato` is assigned after `CopyPropertiesFrom`, so the contract resolved
                // above is the final value the service sees, whatever the copy set.
                parametroParaBoletoEmLoteServiceManual = parametroParaBoletoEmLoteServiceManual.CopyPropertiesFrom(parametroParaBoletoEmLote);
                parametroParaBoletoEmLoteServiceManual.Contrato = contratoPadrao;
                var listaDeBoletos = serviceDePagamento.ObterListaDePrevisaoPorBoletoEmLote(previsaoLoteDto.Parcelas, parametroParaBoletoEmLoteServiceManual);

                serviceDePagamento.PreencherCombosPrevisoes(listaDeBoletos, true);

                // The first forecast is also returned on its own, as the result of `Copy()`, under
                // `PrevisaoDePagamento` next to the full list.
                var boleto = listaDeBoletos.FirstOrDefault();
                var administracaoPagamentoAuxiliaresMeioPagamento = new AdministracaoPagamentoAuxiliaresMeioPagamento
                {
                    Parametro = parametro
                };

                var boletoClone = boleto.Copy();

                return Ok(new
                {
                    PrevisoesDePagamentos = listaDeBoletos,
                    PrevisaoDePagamento = boletoClone,
                    Combo = new
                    {
                        DefinirItemDeFormulario = parametro?.DefinirItemDeFormulario ?? false,
                        ConsiderarJurosMultaCampoUsuario = !(parametro?.ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto ?? false),
                        PagarDataVencimentoParcela = parametro?.PagarDataVencimentoParcela ?? false
                    },
                    administracaoPagamentoAuxiliaresMeioPagamento = administracaoPagamentoAuxiliaresMeioPagamento
                });
            }
            catch (Exception ex)
            {
                return Conflict(new { error = ex.Message });
            }
        }
        #endregion

        #region ObterDadosAuxiliaresParametroBoletosEmLote
        /// <summary>
        /// Returns the same defaults as the payment-order dialog, but shaped as the
        /// `ParametroParaBoletoEmLote` that the forecast and validation endpoints read from their
        /// DTOs. It adds a suggestion to use the due date as the payment date, places `BoeSum` at
        /// the top level, and has no partner-grouping flag.
        /// </summary>
        [Route("obterDadosAuxiliaresParametroBoletosEmLote")]
        [HttpPost]
        public IActionResult ObterDadosAuxiliaresParametroBoletosEmLote([FromBody] AdministracaoPagamentoMeioPagamentoDto meioPagamentoDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddBarraL, TipoDePermissaoEnum.Completa);
                var todosOsEnumeradores = _service.GetRequiredService<ITodosOsEnumeradores>();
                var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();
                var todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento = _service.GetRequiredService<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>();
                var parametro = todosOsParametros.Obter();
                var contratoPadrao = ObterContratoPadrao(meioPagamentoDto, parametro);
                var detalhesDaEmpresaService = _service.GetRequiredService<IDetalhesDaEmpresa>();
                var detalheDaEmpresa = detalhesDaEmpresaService.Obter();
                int itemDeFormulario = 0;
                var itensDeFormularios = ObterItensDeFormulario(parametro, meioPagamentoDto.Parcelas, contratoPadrao, out itemDeFormulario);
                var dataDePagamento = meioPagamentoDto.DataPagamentoSugestao ?? DateTime.Today;
                var boeSum = meioPagamentoDto.Parcelas.Sum(c => c.TotalDoPagamento);

                var administracaoPagamentoAuxiliaresMeioPagamento = new AdministracaoPagamentoAuxiliaresMeioPagamento
                {
                    Parametro = parametro,
                    ItensDeFormularios = itensDeFormularios.Select(f => new DadosParaCombo
                    {
                        Codigo = f.Codigo.ToString(),
                        Descricao = f.Descricao
                    }).ToList()
                };

                // `SugerirVencimentoComoDataDePagamento` mirrors `PagarDataVencimentoParcela`, and
                // `PagarNoContratoPadraoDaFilial` here sets the branch-contract path that the
                // forecast endpoint later follows.
                return Ok(new
                {
                    administracaoPagamentoAuxiliaresMeioPagamento = administracaoPagamentoAuxiliaresMeioPagamento,
                    Parametro = parametro,
                    ParametroParaBoletoEmLote = new ParametroParaBoletoEmLote
                    {
                        ContratoCodigo = contratoPadrao?.Codigo ?? 0,
                        ContratoCombo = contratoPadrao != null ? $"{contratoPadrao.Codigo} - {contratoPadrao.DescricaoComContaEBanco}" : String.Empty,
                        DataDoPagamento = dataDePagamento,
                        ItemDeFormulario = itemDeFormulario,
                        Projeto = meioPagamentoDto.Projeto,
                        RestringirProjeto = contratoPadrao?.RestringirProjeto ?? false,
                        PagarNoContratoPadraoDaFilial = parametro?.PagarContratoPadraoFilial ?? false,
                        SugerirVencimentoComoDataDePagamento = parametro?.PagarDataVencimentoParcela ?? false,
                    },
                    Combo = new
                    {
                        MultiFilialAtivo = detalheDaEmpresa.MultiplasFiliaisAtivada
                    },
                    BoeSum = boeSum
                });
            }
            catch (Exception ex)
            {
                // As in the other endpoints, every failure becomes 409 with the exception message.
                return Conflict(new { error = ex.Message });
            }
        }
        #endregion
    }
}
