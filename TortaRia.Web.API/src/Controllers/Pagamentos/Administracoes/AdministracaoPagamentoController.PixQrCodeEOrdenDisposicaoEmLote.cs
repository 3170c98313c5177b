/*
 * Serves the HTTP endpoints that prepare batch payment forecasts for two payment means: Pix QR
 * code and payment orders held at disposal. Each action resolves its services from `_service` on
 * every call, runs a permission check through the shared `_permissao` field, and turns any
 * exception into a 409 Conflict carrying only the exception message. The auxiliary-data actions
 * return combo lists and default parameters for a form. The forecast-list actions take the parcels
 * and those parameters and get `Boleto` objects from `IServicoDePagamento`.
 * `PreencherCombosPrevisoes` then fills each `Boleto` with its combos before the response is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.OrdensDePagamentoADisposicao;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using TortaRia.Web.API.ViewModels.Auxiliares;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using static MeldeVel.Dominio.AutorizacoesDeUsuario.TipoDePermissaoEnum;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoController : AppController
    {
        /// <summary>
        /// Builds the Pix QR code forecast for a batch of parcels, plus the bank and form-item
        /// combos the screen needs to edit the result.
        /// </summary>
        [Route("obterListaDePrevisaoPorPixQrCodeEmLote")]
        [HttpPost]
        public IActionResult ObterListaDePrevisaoPorPixQrCodeEmLote([FromBody] AdministracaoPagamentoPrevisaoLoteDto previsaoLoteDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                // Runs before any data is read, so a caller without full rights gets no forecast;
                // an exception thrown here ends in the Conflict response below.
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTransL, TipoDePermissaoEnum.Completa, true);

                var servicoDoContrato = _service.GetRequiredService<IServicoDoContrato>();
                var todasAsFinalidadesDeTedOuDoc = _service.GetRequiredService<ITodasAsFinalidadesDeTedOuDoc>();
                var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();
                var todasAsConfiguracaoesDeBancos = _service.GetService<ITodasAsConfiguracaoesDeBancos>();
                var servicoDePagamento = _service.GetService<IServicoDePagamento>();
                var todosOsBancos = _service.GetRequiredService<ITodosOsBancos>();

                ParametroParaPixQrCodeEmLote parametroParaPixQrCodeEmLote = previsaoLoteDto.ParametroParaPixQrCodeEmLote;
                Parametro parametro = todosOsParametros.Obter();

                // When the branch's default contract is to be used, an empty contract object
                // stands in and `ContratoCodigo` is ignored; otherwise the contract is loaded by
                // that code.
                ContratoBancarioDePagamento contrato = parametroParaPixQrCodeEmLote.PagarNoContratoPadraoDaFilial ? new
                    ContratoBancarioDePagamento() : servicoDoContrato.ObterPorCodigo(parametroParaPixQrCodeEmLote.ContratoCodigo, true);

                // The contract is attached to the parameter object because the payment service
                // receives only the parcels and this parameter.
                parametroParaPixQrCodeEmLote.Contrato = contrato;

                List<Boleto> boletosPreenchidos = servicoDePagamento.ObterListaDePrevisaoPorPixQrCodeEmLote(previsaoLoteDto.Parcelas, parametroParaPixQrCodeEmLote);

                // Only the first boleto gets the chosen form item. An empty result gives null
                // here, so the assignment is skipped and null is returned as `boleto`.
                Boleto? primeiroBoleto = boletosPreenchidos.FirstOrDefault();

                if (primeiroBoleto != null)
                {
                    primeiroBoleto.ItemDeFormulario = parametroParaPixQrCodeEmLote.ItemDeFormulario;
                }

                List<Banco> bancos = todosOsBancos.ObterTodos();
                // Adds a placeholder at index 0 with code "0" so a boleto whose bank is not
                // registered still has a combo entry. The order-at-disposal auxiliary action uses
                // an empty-string code for the same entry.
                bancos.Insert(0, new Banco
                {
                    Codigo = "0",
                    Nome = "Banco não cadastrado"
                });

                string nomeDoContrato = ObterNomeDoContrato(contrato, bancos);
                int formularioPagamentoSelecionado = 0;
                // Passes null parcels when no boleto was produced. The selected form item from the
                // out parameter is not used by this action.
                List<SboItensDeFormulario> itensDeFormularios = ObterItensDeFormulario(parametro, primeiroBoleto?.Parcelas, contrato, out formularioPagamentoSelecionado);

                var auxiliaresMeioPagamento = new AdministracaoPagamentoAuxiliaresMeioPagamento
                {
                    Bancos = bancos.Select(b => new DadosParaCombo
                    {
                        Codigo = b.Codigo,
                        Descricao = b.Nome
                    }).ToList(),
                    ItensDeFormularios = itensDeFormularios.Select(i => new DadosParaCombo
                    {
                        Codigo = i.Codigo.ToString(),
                        Descricao = i.Descricao
                    }).ToList(),
                };

                // Runs after the auxiliary combos are built; it works on the same boleto instances
                // that go into the response.
                servicoDePagamento.PreencherCombosPrevisoes(boletosPreenchidos, true);

                // `boleto` is the same object as the first element of `boletos`, so the form-item
                // change above shows up in both.
                return Ok(new
                {
                    boletos = boletosPreenchidos,
                    boleto = primeiroBoleto,
                    contrato = new
                    {
                        nome = nomeDoContrato
                    },
                    dadosAuxiliares = auxiliaresMeioPagamento
                });
            }
            catch (Exception oex)
            {
                return Conflict(new { message = oex.Message });
            }
        }


        /// <summary>
        /// Reports whether a contract's remittance layout supports Pix. There is no permission
        /// check here, and `contratoId` comes from the query string.
        /// </summary>
        [Route("validaContratoTemPixImplementado")]
        [HttpGet]
        public IActionResult ValidaContratoTemPixImplementado(int contratoId)
        {
            try
            {
                var servicoDoContrato = _service.GetRequiredService<IServicoDoContrato>();
                var contrato = servicoDoContrato.ObterPorCodigo(contratoId, true);

                // A missing contract or a missing layout both yield false instead of an error.
                return Ok(new
                {
                    pixImplementado = contrato?.LayoutDaRemessa?.PixImplementado ?? false
                });
            }
            catch (Exception oex)
            {
                return Conflict(new { message = oex.Message });
            }
        }


        /// <summary>
        /// Returns the default Pix batch parameters and form-item combo, seeded from the general
        /// parameters and the default contract chosen for the given parcels.
        /// </summary>
        [Route("obterDadosAuxiliaresParametroPixQrCodeEmLote")]
        [HttpPost]
        public IActionResult ObterDadosAuxiliaresParametroPixQrCodeEmLote([FromBody] AdministracaoPagamentoMeioPagamentoDto meioPagamentoDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTransL, TipoDePermissaoEnum.Completa, true);

                var todosOsEnumeradores = _service.GetRequiredService<ITodosOsEnumeradores>();
                var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();
                var todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento = _service.GetRequiredService<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>();

                var parametro = todosOsParametros.Obter();

                // May yield null; every later use of `contratoPadrao` goes through
                // null-conditional access for that reason.
                ContratoBancarioDePagamento contratoPadrao = ObterContratoPadrao(meioPagamentoDto, parametro);

                DetalheDaEmpresa detalheDaEmpresa = _service.GetRequiredService<IDetalhesDaEmpresa>().Obter();

                int formularioPagamentoSelecionado = 0;
                // The out value becomes the preselected `ItemDeFormulario` in the returned
                // parameter object.
                var itensDeFormularios = ObterItensDeFormulario(parametro, meioPagamentoDto.Parcelas, contratoPadrao, out formularioPagamentoSelecionado);

                // With no suggested date in the request, today's date (no time part) is proposed.
                DateTime dataDoPagamentoSugestao = meioPagamentoDto.DataPagamentoSugestao ?? (DateTime.Today);
                // Sums the parcels' payment totals: parcels of 100.00 and 50.50 give 150.50, and
                // an empty list gives 0.
                decimal valorSomaTotalDoPagamento = meioPagamentoDto.Parcelas.Sum(c => c.TotalDoPagamento);
                var auxiliaresMeioPagamento = new AdministracaoPagamentoAuxiliaresMeioPagamento
                {
                    Parametro = parametro,
                    ItensDeFormularios = itensDeFormularios.Select(f => new DadosParaCombo
                    {
                        Codigo = f.Codigo.ToString(),
                        Descricao = f.Descricao
                    }).ToList()
                };

                // Without a default contract, the response carries code 0 and an empty combo text;
                // otherwise the combo reads like "12 - " followed by the contract description with
                // account and bank.
                return Ok(new
                {
                    dadosAuxiliares = auxiliaresMeioPagamento,
                    parametro,
                    parametroParaPixQrCodeEmLote = new ParametroParaPixQrCodeEmLote
                    {
                        ContratoCodigo = contratoPadrao?.Codigo ?? 0,
                        ContratoCombo = contratoPadrao != null ? $"{contratoPadrao.Codigo} - {contratoPadrao.DescricaoComContaEBanco}" : string.Empty,
                        DataDoPagamento = dataDoPagamentoSugestao,
                        ItemDeFormulario = formularioPagamentoSelecionado,
                        Projeto = meioPagamentoDto.Projeto,
                        RestringirProjeto = contratoPadrao?.RestringirProjeto ?? false,
                        PagarNoContratoPadraoDaFilial = parametro?.PagarContratoPadraoFilial ?? false,
                        SugerirVencimentoComoDataDePagamento = parametro?.PagarDataVencimentoParcela ?? false
                    },
                    guardaDados = new
                    {
                        detalheDaEmpresa.MultiplasFiliaisAtivada,
                        usaFormaDePagamentoBancarioEPixImplementado = !(contratoPadrao?.LayoutDaRemessa?.PixImplementado ?? false),
                        defineFormularioNoBoleto = parametro?.DefinirItemDeFormulario ?? false,
                        valorSomaTotalDoPagamento
                    }
                });
            }
            catch (Exception oex)
            {
                return Conflict(new { message = oex.Message });
            }
        }


        /// <summary>
        /// Checks one payment-order boleto against the partner's bank accounts and copies the
        /// matching account's bank data into it.
        /// </summary>
        [Route("validarOrdenDisposicaoEmLote")]
        [HttpPost]
        public IActionResult ValidarOrdenDisposicaoEmLote([FromBody] AdministracaoPagamentoBoletoDto previsao)
        {
            try 
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                // Uses the order-at-disposal permission, not the Pix one used by the Pix actions.
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddOrdemPagDisp, TipoDePermissaoEnum.Completa, true);

                var contasBancariasDoParceiro = _service.GetRequiredService<ITodasAsContasBancariasDoParceiro>();
                var servicoDePagamento = _service.GetService<IServicoDePagamento>();
                Boleto boleto = ObterBoletoDe(previsao);

                // The lookup uses the boleto's supplier account code alone.
                var parceiro = contasBancariasDoParceiro.ObterPor(boleto.CodigoContaDoForn);

                // When an account is found, its bank, branch and account number replace whatever
                // the request carried.
                if (parceiro != null)
                {
                    boleto.CodigoContaDoForn = parceiro.Codigo;
                    boleto.CodigoBanco = parceiro.CodigoDoBanco;
                    boleto.NumeroDaAgencia= parceiro.NumeroDaAgencia;
                    boleto.NumeroDaConta = parceiro.NumeroDaConta;
                }

                // Runs after the copy so the payment-order means mirrors the refreshed values.
                // With no account found, it mirrors the boleto's own values.
                if (boleto.MeioDePagamento is MeioDePagamentoOrdemDePagamentoADisposicao meioDePagamentoOrdemDePagamentoADisposicao)
                {
                    meioDePagamentoOrdemDePagamentoADisposicao.CodigoDoBanco = boleto.CodigoBanco;
                    meioDePagamentoOrdemDePagamentoADisposicao.NumeroDaAgencia = boleto.NumeroDaAgencia;
                    meioDePagamentoOrdemDePagamentoADisposicao.NumeroDaConta = boleto.NumeroDaConta;
                    meioDePagamentoOrdemDePagamentoADisposicao.CodigoDaContaDoFornecedor = boleto.CodigoContaDoForn;
                }

                // The boleto counts as valid exactly when the account lookup found an account; no
                // other field is checked.
                boleto.BoletoEhValido = parceiro != null;

                // Wrapped in a one-item list because the service takes a list.
                servicoDePagamento.PreencherCombosPrevisoes(new List<Boleto> { boleto }, true);

                return Ok(new
                {
                    boleto
                });
            }
            catch (Exception oex)
            {
                return Conflict(new { message = oex.Message });
            }
        }



        /// <summary>
        /// Builds the payment-order-at-disposal forecast for a batch. It checks
        /// `PagamentoAdmPagamentoPrevisaoAddTrans`, while the Pix list action checks
        /// `PagamentoAdmPagamentoPrevisaoAddTransL`.
        /// </summary>
        [Route("obterListaDePrevisaoPorOrdenDisposicaoEmLote")]
        [HttpPost]
        public IActionResult ObterListaDePrevisaoPorOrdenDisposicaoEmLote([FromBody] AdministracaoPagamentoPrevisaoLoteDto previsaoLoteDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTrans, TipoDePermissaoEnum.Completa, true);

                var servicoDoContrato = _service.GetRequiredService<IServicoDoContrato>();
                var todasAsFinalidadesDeTedOuDoc = _service.GetRequiredService<ITodasAsFinalidadesDeTedOuDoc>();
                var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();
                var todasAsConfiguracaoesDeBancos = _service.GetService<ITodasAsConfiguracaoesDeBancos>();
                ParametroDaOrdemDePagamentoADisposicao parametroDaOrdemDePagamentoADisposicao = previsaoLoteDto.ParametroDaOrdemDePagamentoADisposicao;
                Parametro parametro = todosOsParametros.Obter();

                // Same choice as in the Pix action, but the contract is loaded with `ObterPor`
                // instead of `ObterPorCodigo`.
                ContratoBancarioDePagamento contrato = parametroDaOrdemDePagamentoADisposicao.PagarNoContratoPadraoDaFilial ? new
                    ContratoBancarioDePagamento() : servicoDoContrato.ObterPor(parametroDaOrdemDePagamentoADisposicao.ContratoCodigo, true);

                parametroDaOrdemDePagamentoADisposicao.Contrato = contrato;

                var servicoDePagamento = _service.GetService<IServicoDePagamento>();
                // The contract set on the parameter above must be in place before this call, which
                // receives only the parcels and the parameter.
                List<Boleto> boletosPreenchidos = servicoDePagamento.ObterListaDePrevisaoPorOrdemDePagamentoADisposicaoEmLote(previsaoLoteDto.Parcelas, parametroDaOrdemDePagamentoADisposicao);

                servicoDePagamento.PreencherCombosPrevisoes(boletosPreenchidos, true);

                // No auxiliary combos are returned here, unlike the Pix list action.
                return Ok(new
                {
                    boletos = boletosPreenchidos,
                    boleto = boletosPreenchidos.FirstOrDefault()
                });
            }
            catch (Exception oex)
            {
                return Conflict(new { message = oex.Message });
            }
        }


        /// <summary>
        /// Prepares the partner-account combo for one payment order, with the account already on
        /// the boleto placed first.
        /// </summary>
        [Route("obterDadosAuxiliaresPagamentoOrdenDisposicaoLote")]
        [HttpPost]
        public IActionResult ObterDadosAuxiliaresPagamentoOrdenDisposicaoLote([FromBody] AdministracaoPagamentoBoletoDto previsao)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddOrdemPagDisp, TipoDePermissaoEnum.Completa, true);

                var todosOsBancos = _service.GetRequiredService<ITodosOsBancos>();
                var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();
                var contasBancariasDoParceiro = _service.GetRequiredService<ITodasAsContasBancariasDoParceiro>();
                var servicoDoContrato = _service.GetRequiredService<IServicoDoContrato>();

                List<Banco> bancos = todosOsBancos.ObterTodos();
                // Placeholder for unregistered banks, keyed by an empty string rather than "0".
                bancos.Insert(0, new Banco
                {
                    Codigo = string.Empty,
                    Nome = "Banco não cadastrado"
                });

                Parametro parametro = todosOsParametros.Obter();
                ContratoBancarioDePagamento contratoDoBanco = servicoDoContrato.ObterPorCodigo(previsao.CodigoDoContrato, false);

                var model = new AdministracaoPagamentoMeioPagamentoDto
                {
                    Parcelas = previsao.Parcelas
                };

                var cardCode = previsao.CardCode;

                // Accounts of the partner for the boleto's bank, sorted with `ContaPadrao` true
                // before false, because descending order puts true first.
                var contasDoParceiro = contasBancariasDoParceiro.ObterPor(cardCode, previsao.CodigoBanco).OrderByDescending(c => c.ContaPadrao).ToList();

                // Despite its name, this is the account matching the boleto's current supplier
                // account code, not the partner's default account.
                var contaPadraoDoParceiro = contasDoParceiro.FirstOrDefault(c => c.Codigo == previsao.CodigoContaDoForn);

                // Removes that account so it can be reinserted at the front. Example: accounts 5
                // (default), 7 and 9 with code 9 on the boleto end up ordered 9, 5, 7. With no
                // match, the list stays unchanged.
                contasDoParceiro = contasDoParceiro.Where(c => c.Codigo != contaPadraoDoParceiro?.Codigo).ToList();

                if (contaPadraoDoParceiro is not null)
                    contasDoParceiro.Insert(0, contaPadraoDoParceiro);

                // A code that matches none of the partner's accounts is reset to 0, so the
                // returned boleto never points at an account missing from the combo.
                previsao.CodigoContaDoForn = contaPadraoDoParceiro?.Codigo ?? 0;

                var auxiliaresMeioPagamento = new AdministracaoPagamentoAuxiliaresMeioPagamento
                {
                    Parametro = parametro,
                    ContasDoParceiro = contasDoParceiro.Select(c => new DadosParaCombo
                    {
                        Codigo = c.Codigo.ToString(),
                        Descricao = ObterDescricaoDaConta(c, bancos)
                    }).ToList()
                };

                return Ok(new
                {
                    dadosAuxiliares = auxiliaresMeioPagamento,
                    boleto = previsao,
                    guardaDados = new
                    {
                        anyContasDoParceiro = !contasDoParceiro.Any()
                    }
                });
            }
            catch (Exception oex)
            {
                // Like every action here, the client gets only the exception message, with status
                // 409.
                return Conflict(new { message = oex.Message });
            }
        }
    }
}
