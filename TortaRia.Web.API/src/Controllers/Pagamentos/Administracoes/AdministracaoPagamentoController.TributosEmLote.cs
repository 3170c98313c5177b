/*
 * Two POST endpoints back the batch entry of tax payments without a barcode, and both run the same
 * full-permission check first. Any exception in either one becomes a 409 Conflict that carries the
 * exception message. ValidarPrevisaoTributosLote takes a single forecast boleto from the client,
 * recomputes its total and copies its amounts into a cloned payment-means object, then runs the
 * payment service validations. ObterListaDePrevisaoPorTributosEmLote builds the forecast boletos
 * from parcels and a batch tax parameter, then adds combo lists, an edit copy of the first boleto
 * and display flags for the screen. Services are resolved from _service on each call, and both
 * methods assign the shared _permissao field.
 */
using TortaRia.Web.API.Models;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using TortaRia.Web.API.ViewModels.Auxiliares;
using FluentValidation;
using MeldeVel.Dominio;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoController : AppController
    {
        /// <summary>
        /// Validates one forecast boleto and returns it with its validity flag and log, even when
        /// building its payment means fails.
        /// </summary>
        [Route("validarPrevisaoTributosLote")]
        [HttpPost]
        public IActionResult ValidarPrevisaoTributosLote([FromBody] AdministracaoPagamentoTributosEmLoteDto tributosEmLoteDto)
        {
            // The outer try turns any failure into a Conflict response, including one thrown from
            // the inner catch.
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddDarfSb, TipoDePermissaoEnum.Completa);
                var servicoDePagamento = _service.GetRequiredService<IServicoDePagamento>();
                var boletoDto = tributosEmLoteDto.BoletoDto;
                // The single DTO goes through the list-based converter, and the first result is
                // taken.
                var boleto = ConveterBoletosDtoEmBoletos(new List<AdministracaoPagamentoBoletoDto> { boletoDto }).FirstOrDefault();

                // This is read before the inner try so that the inner catch can also use the
                // default-contract flag.
                var parametroTriButo = tributosEmLoteDto.ParametroTributoEmLoteDto;

                // If building the payment means fails, the inner catch only reruns the
                // validations, so the response still carries the boleto and its log.
                try
                {
                    var todasAsContasBancariasDoParceiro = _service.GetRequiredService<ITodasAsContasBancariasDoParceiro>();
                    var todosOsTiposDeFormasDePagamentoBanco = _service.GetRequiredService<ITodosOsTiposDeFormasDePagamentoBanco>();
                    var todosOsVinculosDeFormaDePagamentoBancoComMeiosDePagamentos = _service.GetRequiredService<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>();
                    var servicoDeContrato = _service.GetRequiredService<IServicoDoContrato>();
                    var servicoDeparcela = _service.GetRequiredService<IServicoDeParcela>();
                    var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();
                    // The flag ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto on this
                    // parameter decides where the total comes from and whether the parcel is
                    // overwritten.
                    var parametro = todosOsParametros.Obter();
                    var validadorMeioDePagamentoTributo = _service.GetRequiredService<IValidator<MeioDePagamentoTributoSemCodigoDeBarra>>();
                    // The clone starts from the DTO's payment means, and the amount and
                    // identification fields are then overwritten from the converted boleto.
                    var meioDePagamentoTributoSemCodigoDeBarraCloneted = new MeioDePagamentoTributoSemCodigoDeBarra(validadorMeioDePagamentoTributo).CopyPropertiesFrom(tributosEmLoteDto.BoletoDto.meioDePagamento);

                    // This clears the validity flag and the log so that nothing from the incoming
                    // DTO carries into this check.
                    boleto.BoletoEhValido = true;
                    boleto.LogValidacao = string.Empty;

                    var parcela = boleto.Parcelas.FirstOrDefault();
                    // By default the total is the sum of principal, fine and interest, for example
                    // 100 + 2 + 1.50 = 103.50; when the flag is set, the BoeSum sent by the client
                    // is kept instead.
                    decimal boeSum = boleto.ValorPrincipal + boleto.ValorDeMulta + boleto.ValorDeJuros;

                    if (parametro.ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto)
                    {
                        boeSum = boleto.BoeSum;
                    }

                    // This writes the total back so that the boleto and the clone carry the same
                    // TotalDoPagamento.
                    boleto.BoeSum = boeSum;

                    meioDePagamentoTributoSemCodigoDeBarraCloneted.CodigoDaReceita = boleto.CodigoDaReceita;
                    meioDePagamentoTributoSemCodigoDeBarraCloneted.ValorPrincipal = boleto.ValorPrincipal;
                    meioDePagamentoTributoSemCodigoDeBarraCloneted.ValorMulta = boleto.ValorDeMulta;
                    meioDePagamentoTributoSemCodigoDeBarraCloneted.ValorOutraEntidade = boleto.ValorOutraEntidade;
                    meioDePagamentoTributoSemCodigoDeBarraCloneted.ValorJuro = boleto.ValorDeJuros;
                    meioDePagamentoTributoSemCodigoDeBarraCloneted.TotalDoPagamento = boeSum;
                    // The stored integer is cast directly to the enum, with no range check here.
                    meioDePagamentoTributoSemCodigoDeBarraCloneted.FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)boleto.FormaDePagamentoBanco;
                    meioDePagamentoTributoSemCodigoDeBarraCloneted.TipoDePagamentoBancoEnum = TipoDePagamentoBancoEnum.TributoSemCodigoDeBarra;
                    meioDePagamentoTributoSemCodigoDeBarraCloneted.DataReferencia = boleto.DataReferencia;

                    meioDePagamentoTributoSemCodigoDeBarraCloneted.NumeroDoDocumento = boleto.NumeroDoDocumento;
                    meioDePagamentoTributoSemCodigoDeBarraCloneted.TipoDeIdentificacaoContribuite = boleto.TipoIdentificacaoContribuite;
                    meioDePagamentoTributoSemCodigoDeBarraCloneted.DividaAtivaEtiqueta = boleto.DividaAtivaEtiqueta;
                    meioDePagamentoTributoSemCodigoDeBarraCloneted.NumeroParcelaNotificacao = boleto.NumeroParcelaNotificacao;

                    // With no parcel on the boleto, the parcel adjustments are skipped, but the
                    // parcel service call below still receives the null.
                    if (parcela != null)
                    {
                        // When user-entered interest and fines are not honoured, the boleto's fine
                        // and interest overwrite the parcel's values so that the parcel matches
                        // the computed total; the discount is zeroed in both cases.
                        if (!parametro.ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto)
                        {
                            parcela.ValorMulta = boleto.ValorDeMulta;
                            parcela.ValorDoJurosMora = boleto.ValorDeJuros;
                            parcela.ValorTotalJurosMora = boleto.ValorDeJuros;
                        }

                        parcela.ValorDoDesconto = 0;
                    }

                    // This passes the parcel to the parcel service keyed on the "ValorMulta"
                    // field, with an empty exchange-rate list.
                    servicoDeparcela.ObtemNovaParcelaPeloCampo(parcela, "ValorMulta", new List<MeldeVel.Dominio.DetalhesDaEmpresas.TaxaDeCambio>());

                    servicoDePagamento.ValidarEPreencherLogParaTributoSemCodigoDeBarras(boleto);

                    // The default-contract validation runs only when the batch asks for the
                    // branch's default contract and the boleto has no contract code (0).
                    if (parametroTriButo.PagarNoContratoPadraoDaFilial && boleto.CodigoDoContrato == 0)
                    {
                        servicoDePagamento.ValidarEPreencherLogParaContratoPadraoFilial(parametroTriButo.PagarNoContratoPadraoDaFilial, boleto);
                    }

                    // This fills the combo data for this one boleto; the second argument is true,
                    // as in the list endpoint.
                    servicoDePagamento.PreencherCombosPrevisoes(new List<Boleto> { boleto }, true);

                    // The clone is attached only after every earlier step has succeeded; on the
                    // catch path the boleto keeps the payment means it got from conversion.
                    boleto.MeioDePagamento = meioDePagamentoTributoSemCodigoDeBarraCloneted;
                }
                catch (Exception)
                {
                    // This repeats the validations so that errors are recorded on the boleto
                    // rather than aborting the request; if these calls throw as well, the outer
                    // catch answers with Conflict.
                    servicoDePagamento.ValidarEPreencherLogParaTributoSemCodigoDeBarras(boleto);

                    if (parametroTriButo.PagarNoContratoPadraoDaFilial && boleto.CodigoDoContrato == 0)
                    {
                        servicoDePagamento.ValidarEPreencherLogParaContratoPadraoFilial(parametroTriButo.PagarNoContratoPadraoDaFilial, boleto);
                    }
                }

                return Ok(new TodasMensagensRetorno<Boleto>(boleto));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        /// <summary>
        /// Builds the forecast list for a batch of parcels, together with the data the edit screen
        /// needs.
        /// </summary>
        [Route("obterListaDePrevisaoPorTributosEmLote")]
        [HttpPost]
        public IActionResult ObterListaDePrevisaoPorTributosEmLote([FromBody] AdministracaoPagamentoPrevisaoLoteDto previsaoLoteDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddDarfSb, TipoDePermissaoEnum.Completa);

                var servicoDeContrato = _service.GetRequiredService<IServicoDoContrato>();
                var todasAsFinalidadesDeTedOuDoc = _service.GetRequiredService<ITodasAsFinalidadesDeTedOuDoc>();
                var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();
                var todasAsConfiguracoesDeBancos = _service.GetService<ITodasAsConfiguracaoesDeBancos>();
                var servicoDeFilial = _service.GetService<IServicoDeFilial>();
                var todosOsTiposDeFormasDePagamentoBanco = _service.GetRequiredService<ITodosOsTiposDeFormasDePagamentoBanco>();
                var todosOsVinculosDeFormaDePagamentoBancoComMeiosDePagamentos = _service.GetRequiredService<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>();
                var servicoDePagamento = _service.GetRequiredService<IServicoDePagamento>();

                var parametroTriButo = previsaoLoteDto.ParametroDeTributoSemCodigodeBarraEmLote;

                var parametro = todosOsParametros.Obter();

                // Paying on the branch's default contract uses a new, empty contract here;
                // otherwise the contract is looked up by its code.
                var contrato = parametroTriButo.PagarNoContratoPadraoDaFilial ?
                    new ContratoBancarioDePagamento() :
                    servicoDeContrato.ObterPor(parametroTriButo.ContratoCodigo);

                // The DTO is copied into the domain parameter, and the contract chosen above is
                // attached before the service builds the boletos.
                var parametroTributoEmLote = new ParametroDaTributoSemCodigoDeBarraEmLote().CopyPropertiesFrom(parametroTriButo);
                parametroTributoEmLote.Contrato = contrato;

                var boletos = servicoDePagamento.ObterListaDePrevisaoPorTributosSemCodigoDeBarrasEmLote(previsaoLoteDto.Parcelas, parametroTributoEmLote);
                servicoDePagamento.PreencherCombosPrevisoes(boletos, true);

                var boleto = boletos.FirstOrDefault();
                // The branch is taken from the first boleto's contract or, when no boletos came
                // back, from the parameter's contract, which on the default-contract path is the
                // empty one created above.
                var contratoSelecionado = boleto?.Contrato ?? parametroTributoEmLote.Contrato;

                var entidadeFilial = servicoDeFilial.ObterEntidadeFilial(contratoSelecionado.CodigoDaFilial, contratoSelecionado.CodigoCei);

                #region Obter dados do meio de pagamento

                var tipoGARE = false;
                var tipoGPS = false;
                var destino = false;

                // This maps each linked bank payment form (as an int) to its link code for
                // no-barcode taxes; ToDictionary throws on a repeated form, which ends in
                // Conflict.
                var finalidadeDocVinculoDeFormaDePagamentoBancoComMeioDePagamento = todosOsVinculosDeFormaDePagamentoBancoComMeiosDePagamentos
                    .ObterPor(
                        ContruaListaDeFiltro(
                            TiposDeMeioPagamento.TributoSemCodigoDeBarras,
                            TipoSegmentoDeBoletoEnum.NaoDefinido,
                            TiposDeTransferenciaEnum.Nenhum
                        )
                    )
                    .ToDictionary(c => (int)c.FormaDePagamentoBanco, c => c.Codigo);

                // This keeps only the bank payment forms that have a link in that dictionary.
                var formaDePagamentoListaDeBancos = todosOsTiposDeFormasDePagamentoBanco.ObterTodos()
                    .Where(c => finalidadeDocVinculoDeFormaDePagamentoBancoComMeioDePagamento.Keys.Contains(c.Key))
                    .ToList();

                // The selection is taken before narrowing to the requested type, so it is the
                // first linked form overall; an empty list gives the default key, 0.
                var itemSelecionado = formaDePagamentoListaDeBancos.FirstOrDefault().Key;

                string nomeAbaForm = "DARFs";

                // The requested form sets the screen flags and tab name. GPS gives "GPS";
                // DareSpIcms sets only tipoGARE and keeps "DARFs"; IPTU, DARJ and DareSpDr set
                // destino and use "GARE"; any other form keeps "DARFs" with no flags.
                switch (parametroTributoEmLote.TiposDeFormaDePagamentoBancoEnum)
                {
                    case TiposDeFormaDePagamentoBancoEnum.TributoGps:
                        {
                            tipoGPS = true;
                            nomeAbaForm = "GPS";
                            break;
                        }

                    case TiposDeFormaDePagamentoBancoEnum.TributoDareSpIcms:
                        {
                            tipoGARE = true;
                            break;
                        }

                    case TiposDeFormaDePagamentoBancoEnum.TributoIptUPrefeituras:
                    case TiposDeFormaDePagamentoBancoEnum.TributoDarj:
                    case TiposDeFormaDePagamentoBancoEnum.TributoDareSpDr:
                        {
                            destino = true;
                            nomeAbaForm = "GARE";
                            break;
                        }

                    default:
                        break;
                }

                // This narrows the combo to the requested form; the screen shows the combo only
                // when more than one entry remains.
                formaDePagamentoListaDeBancos = formaDePagamentoListaDeBancos
                    .Where(t => t.Key == parametroTributoEmLote.TiposDeFormaDePagamentoBancoEnum.To<int>())
                    .ToList();

                var todasAsInscricaoContribuinte = servicoDePagamento.ObterTodasAsInscricaoContribuinte();

                #endregion Obter dados do meio de pagamento

                #region ObterDadosDoItemDeFormulario

                var maximoItemDeFormulario = 0;
                // The method fills maximoItemDeFormulario through its out parameter, and that
                // value becomes the fallback form item below.
                var itensDeFormularios = ObterItensDeFormulario(parametro, previsaoLoteDto.Parcelas, contrato, out maximoItemDeFormulario);

                #endregion ObterDadosDoItemDeFormulario

                // The edit form gets its own copy of the first boleto; it is null when the list is
                // empty, and the null-conditional uses below allow for that.
                var boletoEdit = boleto?.Copy();

                // A form item of zero or less is replaced by the highest item found, for example 0
                // becomes 5 when the items go up to 5.
                if (boletoEdit != null && boletoEdit.ItemDeFormulario <= 0) boletoEdit.ItemDeFormulario = maximoItemDeFormulario;

                // Combo codes are sent as strings, whether they come from enum keys or from
                // numeric codes.
                var auxiliaresDadosDoMeioPagamento = new AdministracaoPagamentoAuxiliaresMeioPagamento
                {
                    Parametro = parametro,
                    FormaDePagamentoBancos = formaDePagamentoListaDeBancos.Select(f => new DadosParaCombo { Codigo = f.Key.ToString(), Descricao = f.Value }).ToList(),
                    TiposDeIdentificacoesContribuite = todasAsInscricaoContribuinte.Select(t => new DadosParaCombo { Codigo = t.Key.ToString(), Descricao = t.Value }).ToList(),
                    ItensDeFormularios = itensDeFormularios.Select(t => new DadosParaCombo { Codigo = t.Codigo.ToString(), Descricao = t.Descricao }).ToList()
                };

                // The edit copy is forced to the first linked payment form and to the first
                // contributor-identification key, replacing the values from the service.
                if (boletoEdit != null)
                {
                    boletoEdit.FormaDePagamentoBanco = itemSelecionado;
                    boletoEdit.TipoIdentificacaoContribuite = todasAsInscricaoContribuinte.FirstOrDefault().Key;
                }

                // The response holds the list, the edit copy, the display flags, and the branch's
                // state registration and CNPJ/CPF. For destino types, ValorOutraEntidade is taken
                // from ValorDeMulta. BloquearCamposSomenteLeitura and ExibirJurosMultaSoletura are
                // both true when the parameter is null or does not honour user-entered interest
                // and fines.
                return Ok(new RetornoDadosViewModel<List<Boleto>, Boleto, dynamic, dynamic, AdministracaoPagamentoAuxiliaresMeioPagamento>(
                    boletos,
                    boletoEdit,
                    new
                    {
                        ValorOutraEntidade = destino ? boletoEdit?.ValorDeMulta : boletoEdit?.ValorOutraEntidade,
                        TipoGARE = tipoGARE,
                        TipoGPS = tipoGPS,
                        Destino = destino,
                        NomeAbaForm = nomeAbaForm,
                        ExibirItemDeFormulario = parametro?.DefinirItemDeFormulario ?? false,
                        MostrarComboMeioDePagamento = formaDePagamentoListaDeBancos.Count > 1,
                        BloquearCamposSomenteLeitura = !(parametro?.ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto ?? false),
                        ExibirJurosMultaSoletura = !(parametro?.ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto ?? false)
                    },
                    new
                    {
                        entidadeFilial.InscricaoEstadual,
                        entidadeFilial.CnpjCpf
                    },
                    auxiliaresDadosDoMeioPagamento
                ));
            }
            catch (Exception ex)
            {
                // Any failure, including a missing branch service or a duplicate form key, returns
                // Conflict with the exception message.
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }
    }
}
