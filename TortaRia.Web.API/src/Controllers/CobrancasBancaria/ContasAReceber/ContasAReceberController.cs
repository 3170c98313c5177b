/*
 * Serves HTTP endpoints for settling receivable installments: loading defaults and combo lists,
 * filtering installments to settle, recalculating discount, interest and fine values, filling
 * cheque data, posting the settlement and emailing installments with a template. Every action
 * resolves its own services from the injected IServiceProvider and runs a permission check through
 * IPermissao. It then hands the work to IServicoDeBaixarContaAReceber and echoes the resulting
 * payload back. The header percentages that obterParametrosEDadosAuxiliares fills from
 * ConfiguracaoGeral are the same fields that obterPorFiltro and the parcel calculation read from
 * the posted account. Any exception inside an action becomes a 409 Conflict whose body carries
 * only the exception message.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.ContasAReceber;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Municipios;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Sbo.Vendedores;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.ContasAReceber
{
    /// <summary>
    /// Routed under api/ContasAReceber. [Authorize] requires an authenticated caller before any
    /// action's own permission check runs, and [ApiController] binds the [FromBody] payloads.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class ContasAReceberController : AppController
    {
        /// <summary>
        /// Service locator shared by all actions and helpers. Services are resolved on demand
        /// inside each call, so a missing required registration surfaces as an exception that the
        /// calling action turns into a Conflict.
        /// </summary>
        private readonly IServiceProvider _service;
        /// <summary>
        /// Holds the permission service resolved at the start of each action; every action
        /// overwrites it before use.
        /// </summary>
        private IPermissao _permissao;

        /// <summary>
        /// Only stores the provider; no service is resolved at construction time.
        /// </summary>
        public ContasAReceberController(IServiceProvider service)
        {
            _service = service;
        }


        [Route("enviaEmailTemplate")]
        [HttpPost]
        public IActionResult EnviaEmailTemplate([FromBody] BaixarContaAReceberEnvioEmailDto contasAReceberEnvioEmailDto)
        {
            try
            {
                // Each action resolves IPermissao and asks it about the Seguranca entry for its
                // operation with the Completa permission type; here it is the email-sending right.
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.BaixarContaAReceberEnviarEmail, TipoDePermissaoEnum.Completa);
                var servicoBaixarContaAReceber = _service.GetRequiredService<IServicoDeBaixarContaAReceber>();
                var empresaLocalLogada = ObterEmpresaLocalSelecionada();
                var servicoTemplateEmail = _service.GetRequiredService<IServicoDeTemplateEmail>();
                // The template is looked up by the id in the payload and passed, with the first
                // company of the logged database, to EnviarEmail.
                var templateEmail = servicoTemplateEmail.ObterPor(contasAReceberEnvioEmailDto.TemplateId);


                // Transmitido is true only when EnviarEmail returns an empty list; any items that
                // come back go through PreencherCombos with true and are returned in Resultado.
                var lista = servicoBaixarContaAReceber.EnviarEmail(contasAReceberEnvioEmailDto.ParcelasParaEnviarEmail, templateEmail, empresaLocalLogada);
                servicoBaixarContaAReceber.PreencherCombos(lista, true);
                return Ok(new { Resultado = lista, Transmitido = (!lista.Any()) });
            }
            catch (Exception ex)
            {
                // Every failure, including permission and lookup errors, reaches the client as 409
                // with the message text alone.
                return Conflict(new { ex.Message });
            }
        }

        [Route("gerarContasAReceber")]
        [HttpPost]
        public IActionResult GerarContasAReceber([FromBody] BaixarContaAReceber contasAReceber)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.BaixarContaAReceberIncluir, TipoDePermissaoEnum.Completa);
                var servicoBaixarContaAReceber = _service.GetRequiredService<IServicoDeBaixarContaAReceber>();
                var empresaLocalLogada = ObterEmpresaLocalSelecionada();
                // Baixar receives the posted account and the company chosen without a filial code.
                // The response has the same Resultado/Transmitido shape as email sending.
                var lista = servicoBaixarContaAReceber.Baixar(contasAReceber, empresaLocalLogada);
                servicoBaixarContaAReceber.PreencherCombos(lista, true);
                return Ok(new { Resultado = lista, Transmitido = (!lista.Any()) });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }

        /// <summary>
        /// Adjusts the posted account for choosing the payment means and echoes it back together
        /// with a single-debit-note flag.
        /// </summary>
        [Route("carregarDadosAuxiliaresMeioPagamento")]
        [HttpPost]
        public IActionResult CarregarDadosAuxiliaresMeioPagamento([FromBody] BaixarContaAReceber contasAReceber)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.BaixarContaAReceberIncluir, TipoDePermissaoEnum.Completa);

                var servicoBaixarContaAReceber = _service.GetRequiredService<IServicoDeBaixarContaAReceber>();
                // Resets the settlement type to Dinheiro, whatever type the client sent.
                contasAReceber.TipoDeBaixaContaAReceberEnum = TipoDeBaixarContaAReceberEnum.Dinheiro;
                // When the service has a default cheque ledger account, its code and a "code -
                // name" label are copied in; for example, code 1.1.2 and name Cheques give "1.1.2
                // - Cheques". A null result leaves both fields as posted.
                ContaContabilDoSap? contaContabil = servicoBaixarContaAReceber.ObterContaContabilChequePadrao();
                if (contaContabil != null)
                {
                    contasAReceber.ContaContabilCheque = contaContabil.Codigo;
                    contasAReceber.ContaContabilChequeNome = string.Concat(contaContabil.Codigo, " - ", contaContabil.Nome);
                }
                // Chained assignment: DataVencimento takes DataLancamento, then DataDocumento
                // takes that same value, so all three dates end up equal.
                contasAReceber.DataDocumento = contasAReceber.DataVencimento = contasAReceber.DataLancamento;
                // Any cheques already on the payload are dropped before returning.
                contasAReceber.Cheques.Clear();
                // True only when every parcel shares one (CodigoParceiro, FilialId) pair. Partner
                // A at filials 1 and 2 gives two groups and false, and an empty Parcelas list
                // gives zero groups and also false.
                var emiteUnicaNotaDebitoEmpresa = contasAReceber.Parcelas.GroupBy(c => new { c.CodigoParceiro, c.FilialId }).Count() == 1;
                return Ok(new { Resultado = contasAReceber, UnicaNotaDebito = new { EmiteUnicaNotaDebitoEmpresa = emiteUnicaNotaDebitoEmpresa } });

            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }
        [Route("prencherDadosChequeComCodigoDeBarra")]
        [HttpPost]
        public IActionResult PrencherDadosChequeComCodigoDeBarra([FromBody] BaixarContaAReceberCheque cheque)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.BaixarContaAReceber, TipoDePermissaoEnum.Completa);
                var servicoBaixarContaAReceber = _service.GetRequiredService<IServicoDeBaixarContaAReceber>();
                // The cheque is passed together with its own CodigoDeBarraCheque, and the same
                // instance is returned, so the response reflects only the changes the service
                // makes to it.
                servicoBaixarContaAReceber.PrencherDadosChequeComCodigoDeBarra(cheque, cheque.CodigoDeBarraCheque);
                return Ok(new { Resultado = cheque });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }

        [Route("calcularValoresEPercetuaisParcela")]
        [HttpPost]
        public IActionResult CalcularValoresEPercetuaisParcela([FromBody] ContasAReceberCalcularValoresDto contasAReceberCalcularValoresDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.BaixarContaAReceber, TipoDePermissaoEnum.Completa);
                var servicoDeBaixarContaAReceber = _service.GetRequiredService<IServicoDeBaixarContaAReceber>();
                // Only the first parcel of the posted account is recalculated. It is stamped with
                // the header DataLancamento as its settlement date before the edited column is
                // processed.
                var baixarContaAReceberParcela = contasAReceberCalcularValoresDto.ContasAReceber.Parcelas.FirstOrDefault()!;
                baixarContaAReceberParcela.DataDaBaixa = contasAReceberCalcularValoresDto.ContasAReceber.DataLancamento;
                // NomeDaColuna names the field the user changed. The parcel returned here, not the
                // posted one, is what gets adjusted further and sent back.
                var novaParcela = servicoDeBaixarContaAReceber.ObtemNovaParcelaPeloCampo(baixarContaAReceberParcela, contasAReceberCalcularValoresDto.NomeDaColuna);

                //calcula os percentuais caso seja necessario
                CalcularValoresparcelaCasoNecessario(contasAReceberCalcularValoresDto.ContasAReceber, novaParcela, contasAReceberCalcularValoresDto.NomeDaColuna, servicoDeBaixarContaAReceber);

                return Ok(new { Resultado = novaParcela });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }

        /// <summary>
        /// Reapplies the account-level percentages to a parcel, but only after its TotalAPagar was
        /// edited. Each positive percentage is copied onto the parcel in the order desconto, juros,
        /// multa, and ObtemNovaParcelaPeloCampo is called for that field. Its return value is
        /// discarded, so only changes made to the passed parcel reach the response. For example,
        /// header juros 2 with desconto and multa at 0 sets PercentualJuroAoMes to 2 and
        /// recalculates that field alone.
        /// </summary>
        private void CalcularValoresparcelaCasoNecessario(BaixarContaAReceber baixarContaAReceber, BaixarContaAReceberParcela parcela
            , string nomeDaColuna, IServicoDeBaixarContaAReceber servicoDeBaixarContaAReceber)
        {
            if (nomeDaColuna != nameof(BaixarContaAReceberParcela.TotalAPagar))
                return;
            if (baixarContaAReceber.PercentualDesconto > 0)
            {
                parcela.PercentualDesconto = baixarContaAReceber.PercentualDesconto;
                servicoDeBaixarContaAReceber.ObtemNovaParcelaPeloCampo(parcela, nameof(BaixarContaAReceberParcela.PercentualDesconto));
            }
            if (baixarContaAReceber.PercentualJuros > 0)
            {
                parcela.PercentualJuroAoMes = baixarContaAReceber.PercentualJuros;
                servicoDeBaixarContaAReceber.ObtemNovaParcelaPeloCampo(parcela, nameof(BaixarContaAReceberParcela.PercentualJuroAoMes));
            }
            if (baixarContaAReceber.PercentualMulta > 0)
            {
                parcela.PercentualMulta = baixarContaAReceber.PercentualMulta;
                servicoDeBaixarContaAReceber.ObtemNovaParcelaPeloCampo(parcela, nameof(BaixarContaAReceberParcela.PercentualMulta));
            }
        }


        [Route("calcularValoresEPercetuais")]
        [HttpPost]
        public IActionResult CalcularValoresEPercetuais([FromBody] ContasAReceberCalcularValoresDto contasAReceberCalcularValoresDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.BaixarContaAReceber, TipoDePermissaoEnum.Completa);
                var servicoDeBaixarContaAReceber = _service.GetRequiredService<IServicoDeBaixarContaAReceber>();
                // CalcularEncagos recalculates the whole posted account for the edited column.
                servicoDeBaixarContaAReceber.CalcularEncagos(contasAReceberCalcularValoresDto.ContasAReceber, contasAReceberCalcularValoresDto.NomeDaColuna);
                // A DataLancamento edit also triggers a second pass for PercentualJuroAoMes right
                // after the first. This check compares against a literal column name rather than
                // nameof.
                if (contasAReceberCalcularValoresDto.NomeDaColuna == "DataLancamento")
                {
                    servicoDeBaixarContaAReceber.CalcularEncagos(contasAReceberCalcularValoresDto.ContasAReceber, nameof(BaixarContaAReceberParcela.PercentualJuroAoMes));
                }
                return Ok(new { Resultado = contasAReceberCalcularValoresDto.ContasAReceber });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }

        /// <summary>Obtem Parcelas para baixar Contas a Receber</summary>
        /// <param name="contasAReceberFiltroDto">Filtros</param>
        [Route("obterPorFiltro")]
        [HttpPost]
        public IActionResult ObterPorFiltro([FromBody] ContasAReceberFiltroDto contasAReceberFiltroDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.BaixarContaAReceber, TipoDePermissaoEnum.Completa);

                var filtro = contasAReceberFiltroDto.Filtros;
                var contasAReceber = contasAReceberFiltroDto.ContasAReceber;

                // Completes the filter in place before the query: combos on, default document
                // types, filial list and company.
                PreencherFiltrosComplementares(filtro);
                var servicoBaixarContaAReceber = _service.GetRequiredService<IServicoDeBaixarContaAReceber>();

                // The parcels found replace whatever Parcelas the client posted; the rest of the
                // account header is kept as sent.
                contasAReceber.Parcelas = servicoBaixarContaAReceber.ObterParcelasParaBaixar(filtro);

                // The header percentages, where positive, are then applied to the freshly loaded
                // parcels.
                CalcularValoresCasoNecessario(contasAReceber, servicoBaixarContaAReceber);

                return Ok(new { Resultado = contasAReceber });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }
        /// <summary>
        /// Mutates the filter. Empty Tipos become outgoing invoices plus future-delivery invoices.
        /// The company is picked by the first filial code, or is the first company of the logged
        /// database when the list is empty or starts with 0. An empty filial list is then replaced
        /// by every filial of the connected user in that company's database, using an empty
        /// database name when no company was found.
        /// </summary>
        private void PreencherFiltrosComplementares(FiltroParcelaParaBaixa filtro)
        {
            filtro.PreencherCombos = true;

            if (!filtro.Tipos.Any())
            {
                filtro.Tipos = new()
                {
                    Convert.ToInt32(ObjetoDeDocumentoEnum.NotaFiscalDeSaida),
                    Convert.ToInt32(ObjetoDeDocumentoEnum.NotaFiscalDeEntregaFutura)
                };
            }

            EmpresaLocal empresaLocalLogada = ObterEmpresaLocalSelecionada(filtro.CodigosFilial.FirstOrDefault());
            if (!filtro.CodigosFilial.Any())
            {
                var filiaisUsuario = ObterFiliaisUsuario(empresaLocalLogada?.BancoDeDados ?? "");
                filtro.CodigosFilial = filiaisUsuario.Select(x => x.Codigo).ToList();
            }
            filtro.EmpresaLocal = empresaLocalLogada;
        }

        /// <summary>
        /// Unlike the parcel variant, this recalculates the whole account, calling CalcularEncagos
        /// once per positive percentage in the order desconto, juros, multa. With all three at 0,
        /// nothing is recalculated.
        /// </summary>
        private void CalcularValoresCasoNecessario(BaixarContaAReceber contasAReceber, IServicoDeBaixarContaAReceber servicoDeBaixarContaAReceber)
        {
            if (contasAReceber.PercentualDesconto > 0)
                servicoDeBaixarContaAReceber.CalcularEncagos(contasAReceber, nameof(BaixarContaAReceberParcela.PercentualDesconto));
            if (contasAReceber.PercentualJuros > 0)
                servicoDeBaixarContaAReceber.CalcularEncagos(contasAReceber, nameof(BaixarContaAReceberParcela.PercentualJuroAoMes));
            if (contasAReceber.PercentualMulta > 0)
                servicoDeBaixarContaAReceber.CalcularEncagos(contasAReceber, nameof(BaixarContaAReceberParcela.PercentualMulta));
        }

        /// <summary>Obtem dados Auxiliares Para Contas a Receber</summary>
        [Route("obterParametrosEDadosAuxiliares")]
        [HttpGet]
        public IActionResult ObterParametrosEDadosAuxiliares()
        {

            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.BaixarContaAReceber, TipoDePermissaoEnum.Completa);
                var enumerador = _service.GetRequiredService<ITodosOsEnumeradores>();
                var contasAReceberAuxiliaresFiltroDto = ObterDadosAuxiliares();
                // A missing configuration falls back to a fresh ConfiguracaoGeral, so the reads
                // below never see null.
                ConfiguracaoGeral? configuracaoGeral = ObterConfiguracaoGeral() ?? new ConfiguracaoGeral();
                // The property pattern matches when PermitirEditarDescontoJurosMulta is false or
                // null. Since configuracaoGeral is never null here, the flag is always true or
                // false: null or false gives true (locked), and true gives false.
                bool? bloquearCamposJurosMultaDesconto = configuracaoGeral is { PermitirEditarDescontoJurosMulta: not true };

                // Defaults for a new settlement: the configured percentages and diary note
                // template, with today's date as the launch date.
                var parametroPadraoContasAReceber = new BaixarContaAReceber()
                {
                    PercentualJuros = configuracaoGeral!.JurosPercentual,
                    PercentualDesconto = configuracaoGeral.DescontoPercentual,
                    PercentualMulta = configuracaoGeral.MultaPercentual,
                    TeplateObservacaoDiario = configuracaoGeral.ObservacaoDoDiario,
                    DataLancamento = DateTime.Today
                };

                var tiposDeBaixasDeContasAReceber = enumerador!.ObterTodos<TipoDeBaixarContaAReceberEnum>();
                // Maps each TipoDeBaixarContaAReceberEnum name, after PrimeiraLetraMiuscula, to
                // its integer value. Keys must stay distinct after that call, or ToDictionary
                // throws.
                var tiposDeBaixarContaAReceber = tiposDeBaixasDeContasAReceber.Select(t => new { Desricao = t.ID.ToString().PrimeiraLetraMiuscula(), t.ID })
                    .ToDictionary(t => t.Desricao ?? "", t => t.ID.To<int>());
                // BloqueadoParaEdicao applies the same lock flag to all six juros, multa and
                // desconto fields, while LiberarManualmenteCobranca carries
                // AtualizarValorJurosDataLancamento.
                return Ok(new
                {
                    ContasAReceberAuxiliaresFiltroDto = contasAReceberAuxiliaresFiltroDto,
                    ParametroPadraoContasAReceber = parametroPadraoContasAReceber,
                    TiposDeBaixarContaAReceber = tiposDeBaixarContaAReceber,
                    ConfiguracaoGeral = configuracaoGeral,
                    BloqueadoParaEdicao = new
                    {
                        LiberarManualmenteCobranca = configuracaoGeral.AtualizarValorJurosDataLancamento,
                        VrTotalJuros = bloquearCamposJurosMultaDesconto,
                        VrTotalMulta = bloquearCamposJurosMultaDesconto,
                        VrTotalDesconto = bloquearCamposJurosMultaDesconto,
                        PercentualJuroAoMes = bloquearCamposJurosMultaDesconto,
                        PercentualMulta = bloquearCamposJurosMultaDesconto,
                        PercentualDesconto = bloquearCamposJurosMultaDesconto
                    }

                });
            }
            catch (Exception ex)
            {
                return Conflict(new { ex.Message });
            }
        }
        /// <summary>
        /// Returns whatever the configuration service gives; the caller supplies the default when
        /// that is null.
        /// </summary>
        private ConfiguracaoGeral ObterConfiguracaoGeral()
        {
            var servico = _service.GetRequiredService<IServicoDeConfiguracoesGerais>();


            return servico.Obter();
        }

        private ContasAReceberAuxiliaresFiltroDto ObterDadosAuxiliares()
        {

            var empresaLocalLogada = ObterEmpresaLocalSelecionada();

            var enumerador = _service.GetRequiredService<ITodosOsEnumeradores>();
            var servicoDeFormaPagamento = _service.GetRequiredService<ITodasAsFormasDePagamento>();
            var servicoModeloDocumento = _service.GetRequiredService<ITodosOsModeloDeDocumentoDoSap>();
            var servicoDeEstado = _service.GetRequiredService<ITodosOsSboEstado>();
            var servicoDeProjeto = _service.GetRequiredService<ITodosOsSboProjeto>();
            var servicoDeEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();
            var servicoDeVendedor = _service.GetRequiredService<ITodosOsVendedoresSap>();
            var liStatusDeBoleto = enumerador?.ObterTodos<StatusDeBoletoEnum>();
            var servicoDeTemplatesEmails = _service.GetRequiredService<IServicoDeTemplateEmail>();
            var vendedores = servicoDeVendedor.ObterTodos(empresaLocalLogada).Where(c => c.Ativo && c.Codigo > 1).ToList();

            vendedores.Insert(0, new()
            {
                Nome = "Todos",
            });
            var empresasLocais = servicoDeEmpresaLocal?.ObterPor(empresaLocalLogada?.BancoDeDados);
            var filiaisUsuario = ObterFiliaisUsuario(empresaLocalLogada?.BancoDeDados ?? "");
            var tiposObjetos = ObterTiposObjetos(enumerador!);
            var formasPagamento = servicoDeFormaPagamento!.ObterPorTipo(TiposDaFormaDePagamento.Recebimento, MeiosDaFormaDePagamento.Nenhum, empresaLocalLogada?.BancoDeDados);
            var modelosDocumento = servicoModeloDocumento!.ObterTodosPor(empresaLocalLogada?.BancoDeDados);
            var estados = servicoDeEstado!.ObterTodosPor(empresaLocalLogada?.BancoDeDados);
            var projetos = servicoDeProjeto!.ObterTodosPor(empresaLocalLogada?.BancoDeDados);
            var filiais = filiaisUsuario.Select(x => new ViewModels.Auxiliares.DadosParaCombo() { Codigo = x.Codigo.ToString(), Descricao = x.NomeDaEmpresa }).ToList();
            // When this "0" arrives first in CodigosFilial, ObterEmpresaLocalSelecionada matches
            // no specific filial and picks the first company of the logged database.
            filiais.Insert(0, new ViewModels.Auxiliares.DadosParaCombo() { Codigo = "0", Descricao = "Todas as Filiais" });

            var formaPagamentos = formasPagamento.Select(x => new ViewModels.Auxiliares.DadosParaCombo() { Codigo = x.Codigo, Descricao = x.Descricao }).ToList();
            formaPagamentos.Insert(0, new ViewModels.Auxiliares.DadosParaCombo() { Codigo = "", Descricao = "Não informada" });

            var projetos_ = projetos.Select(x => new ViewModels.Auxiliares.DadosParaCombo() { Codigo = x.PrjCode, Descricao = x.PrjName }).ToList();
            projetos_.Insert(0, new ViewModels.Auxiliares.DadosParaCombo() { Codigo = "", Descricao = "Não informado" });

            var estados_ = estados.Select(x => new ViewModels.Auxiliares.DadosParaCombo() { Codigo = x.Codigo, Descricao = x.Nome }).ToList();
            estados_.Insert(0, new ViewModels.Auxiliares.DadosParaCombo() { Codigo = "", Descricao = "Não informada" });

            var comboAbertoFechado = new List<ViewModels.Auxiliares.DadosParaCombo>()
                    {
                        new ViewModels.Auxiliares.DadosParaCombo() { Codigo = 0.ToString(), Descricao = $"Não Definido" },
                        new ViewModels.Auxiliares.DadosParaCombo() { Codigo = 1.ToString(), Descricao = $"Gerados" },
                        new ViewModels.Auxiliares.DadosParaCombo() { Codigo = 2.ToString(), Descricao = $"Não Gerados" },
                    };
            var modelos = modelosDocumento.Select(x => new ViewModels.Auxiliares.DadosParaCombo() { Codigo = x.Codigo.ToString(), Descricao = x.Nome }).ToList();

            // Status codes are the enum's integer values as text, labelled with the enum
            // description.
            var statusDeBoleto = liStatusDeBoleto!.Select(x => new ViewModels.Auxiliares.DadosParaCombo() { Codigo = ((int)x.ID).ToString(), Descricao = x.Description }).ToList();

            var codigosFiliais = filiaisUsuario.Select(c => c.Codigo).ToList();
            // Email templates are limited to the ContasAReceber type and to those linked to the
            // user's filials.
            var templateEmails = servicoDeTemplatesEmails.ObterTodosVinculoEmpresa(codigosFiliais, TemplateEmailTipoEnum.ContasAReceber);

            var retorno = new ContasAReceberAuxiliaresFiltroDto()
            {
                Filiais = filiais,
                Modelos = modelos,
                Ufs = estados_,
                FormasPagamento = formaPagamentos,
                Projetos = projetos_,
                EmpresasLocais = empresasLocais!.Select(x => new ViewModels.Auxiliares.DadosParaCombo() { Codigo = x.Codigo.To<string>(), Descricao = x.NomeDaEmpresa }).ToList(),
                Vendedores = vendedores!.Select(v => new ViewModels.Auxiliares.DadosParaCombo() { Codigo = v.Codigo.To<string>(), Descricao = v.Nome }).ToList(),
                TemplatesEmail = templateEmails.Select(t => new ViewModels.Auxiliares.DadosParaCombo() { Codigo = t.Codigo.ToString(), Descricao = t.Descricao }).ToList(),
                StatusDeBoleto = statusDeBoleto,
            };

            return retorno;
        }
        /// <summary>
        /// Loads the companies of the logged database. A positive filial also requires
        /// CodigoDaFilial to match, while 0 takes the first company of that database.
        /// </summary>
        private EmpresaLocal ObterEmpresaLocalSelecionada(int filial = 0)
        {
            var empresaLocalLogada = _service.GetRequiredService<IEmpresaLocalLogada>();
            var empresaLocalSistema = _service.GetRequiredService<IServicoDeEmpresaLocal>();
            var empresasLocais = empresaLocalSistema!.ObterPor(empresaLocalLogada!.BancoDeDados);
            EmpresaLocal? empresaLogada = filial > 0
                ? empresasLocais.FirstOrDefault(e => e.BancoDeDados == empresaLocalLogada.BancoDeDados && e.CodigoDaFilial == filial)
                : empresasLocais.FirstOrDefault(e => e.BancoDeDados == empresaLocalLogada.BancoDeDados);
            return empresaLogada;
        }

        /// <summary>
        /// Returns an empty list when no IServicoDeFilial is registered. The user name passed on is
        /// null when no connected user is available.
        /// </summary>
        private List<Filial> ObterFiliaisUsuario(string? bancoDeDados)
        {
            var usuarioConectado = _service.GetService<IUsuarioConectado>();
            var servicoDeFilia = _service.GetService<IServicoDeFilial>();
            if (servicoDeFilia == null)
                return new();

            var filiaisUsuario = servicoDeFilia.ObterPorUsuario(usuarioConectado?.UserName, bancoDeDados);
            return filiaisUsuario;

        }

        /// <summary>
        /// Keeps only three TipoDeDocumentoDeBoletoEnum values (future delivery note, outgoing
        /// invoice and manual journal entry) in the order the enumerator yields them. Each is
        /// mapped to its integer ID as Codigo and its description.
        /// </summary>
        private static List<ObjetoDeDocumento> ObterTiposObjetos(ITodosOsEnumeradores todosOsEnumeradores)
        {

            var tiposObjetosDisponiveis = new List<TipoDeDocumentoDeBoletoEnum>
                {TipoDeDocumentoDeBoletoEnum.NotaDeEntregaFutura, TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida, TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual};

            var listaDeObjetos = new List<ObjetoDeDocumento>();
            var objetos = todosOsEnumeradores.ObterTodos<TipoDeDocumentoDeBoletoEnum>().Where(x => tiposObjetosDisponiveis.Contains(x.ID)).ToList();
            objetos.ForEach(t =>
            {
                var objetoDeDocumento = new ObjetoDeDocumento
                {
                    Codigo = (int)t.ID,
                    Descricao = t.Description,
                };
                listaDeObjetos.Add(objetoDeDocumento);
            });

            return listaDeObjetos;
        }
    }
}
