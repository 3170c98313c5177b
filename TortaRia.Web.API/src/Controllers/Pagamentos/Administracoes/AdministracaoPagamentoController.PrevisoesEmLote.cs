/*
 * Serves three POST endpoints for batches of payment forecasts: one loads defaults and combo data
 * for a batch of tax payments without barcode, one checks a single transfer line after filling in
 * its bank details from the supplier account, and one saves the checked lines of a batch. Each
 * action first resolves IPermissao from _service into the shared _permissao field and checks a
 * permission, then resolves its other services from the same provider. The save and validate
 * actions both turn DTOs into Boleto objects through ConveterBoletosDtoEmBoletos and
 * ObterBoletoDe. Any exception that escapes an action becomes a 409 Conflict carrying only the
 * exception message.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using TortaRia.Web.API.ViewModels.Auxiliares;
using FluentValidation;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using static MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.OrdensDePagamentoADisposicao;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Infra.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes;

public partial class AdministracaoPagamentoController : AppController
{
    /// <summary>
    /// Builds the starting state for a batch of tax payments without barcode: the preselected form
    /// values, the two combo lists and the total of the incoming installments.
    /// </summary>
    [Route("obterDadosAuxiliaresParametroTributoSemBarrasEmLote")]
    [HttpPost]
    public IActionResult ObterDadosAuxiliaresParametroTributoSemBarrasEmLote([FromBody] AdministracaoPagamentoMeioPagamentoDto meioPagamentoDto)
    {
        try
        {
            _permissao = _service.GetRequiredService<IPermissao>();
            // The permission check runs before any service lookup or data read in this action.
            _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddDarfSb, TipoDePermissaoEnum.Completa);

            var enumeradores = _service.GetRequiredService<ITodosOsEnumeradores>();
            var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();
            var servicoDeParcela = _service.GetRequiredService<IServicoDeParcela>();
            var todasFormasPagamentoBanco = _service.GetRequiredService<ITodosOsTiposDeFormasDePagamentoBanco>();
            // This one parameter record feeds the default contract, the form items, the
            // PagarNoContratoPadraoDaFilial flag and the Parametro returned twice in the response.
            var parametro = todosOsParametros.Obter();

            var contratoPadrao = ObterContratoPadrao(meioPagamentoDto, parametro);

            var itemDeFormulario = 0;
            // Returns the form item combo list and, through the out argument, the item number
            // preselected as ItemDeFormulario in the response.
            var itensFormularios = ObterItensDeFormulario(parametro, meioPagamentoDto.Parcelas, contratoPadrao, out itemDeFormulario);

            // Only bank payment form types whose key is in this list reach the combo; 16 is also
            // the preselected TiposDeFormaDePagamentoId, so it has to stay in the list for the
            // default to appear among the options.
            List<int> tributosPadrao = [16, 17, 22];
            var doisTributosPadrao = todasFormasPagamentoBanco.ObterTodos().Where(c => tributosPadrao.Contains(c.Key)).ToList();
            var tipoFormaPagamentoBancoId = 16;

            // The first installment's due date is the reference date. With an empty list it falls
            // back to today, and FirstOrDefault then hands null as the installment to the
            // suggestion call on the next line.
            var dataPagamento = meioPagamentoDto.Parcelas.FirstOrDefault()?.DataVencimento ?? DateTime.Today;
            var codigoBarraDueDate = servicoDeParcela.ObterDataSugestaoPagamentoDescontoCondicaoPagamento(meioPagamentoDto.Parcelas.FirstOrDefault(), dataPagamento);
            // Sums TotalDoPagamento over every installment, so an empty list gives 0; installments
            // of 100.00 and 250.50 give 350.50.
            var totalPedido = meioPagamentoDto.Parcelas.Sum(c => c.TotalDoPagamento);


            var auxiliares = new AdministracaoPagamentoAuxiliaresMeioPagamento
            {
                Parametro = parametro,
                ItensDeFormularios = [.. itensFormularios.Select(f => new DadosParaCombo
                    {
                        Codigo = f.Codigo.ToString(),
                        Descricao = f.Descricao
                    })],
                FormaDePagamentoBancos = [.. doisTributosPadrao.Select(t => new DadosParaCombo
                    {
                        Codigo = t.Key.ToString(),
                        Descricao = t.Value
                    })]
            };

            // Without a default contract the response still carries values: ContratoCodigo 0, an
            // empty ContratoCombo and RestringirProjeto false.
            return Ok(new
            {
                Auxiliares = auxiliares,
                Parametro = parametro,
                MeioPagamentoDarf = new ParametroDaTributoSemCodigoDeBarraEmLote
                {
                    ContratoCodigo = contratoPadrao?.Codigo ?? 0,
                    ContratoCombo = contratoPadrao is not null ? $"{contratoPadrao.Codigo} - {contratoPadrao.DescricaoComContaEBanco}" : string.Empty,
                    DataDoPagamento = codigoBarraDueDate,
                    ItemDeFormulario = itemDeFormulario,
                    Projeto = meioPagamentoDto.Projeto,
                    RestringirProjeto = contratoPadrao?.RestringirProjeto ?? false,
                    PagarNoContratoPadraoDaFilial = parametro.PagarContratoPadraoFilial,
                    TiposDeFormaDePagamentoId = tipoFormaPagamentoBancoId,
                },
                SomaDasParcelas = totalPedido,
            });
        }
        catch (Exception ex)
        {
            // Only the message is returned, with status 409, whatever the exception type.
            return Conflict(new { message = ex.Message });
        }
    }

    /// <summary>
    /// Saves a batch. Only lines whose EhValidado flag is set are converted; the rest of the
    /// request is dropped before any grouping.
    /// </summary>
    [Route("salvarPrevisoesEmLote")]
    [HttpPost]
    public IActionResult SalvarPrevisoesEmLote([FromBody] List<AdministracaoPagamentoBoletoDto> previsoesDto)
    {
        try
        {
            _permissao = _service.GetRequiredService<IPermissao>();
            _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisao, TipoDePermissaoEnum.Completa);
            var servicoDePagamento = _service.GetRequiredService<IServicoDePagamento>();
            var servicoDeParcela = _service.GetRequiredService<IServicoDeParcela>();

            var boletosParaInserir = ConveterBoletosDtoEmBoletos([.. previsoesDto.Where(p => p.EhValidado)]);

            var parcelasLancadas = new List<Parcela>();
            // Each group compares the exact runtime type, so an instance of a subclass of these
            // payment types lands in no group.
            var boletoSelecionados = boletosParaInserir.Where(c => c.MeioDePagamento.GetType() == typeof(MeioDePagamentoTransferencia)).ToList();
            var tributoSemBarraSelecionados = boletosParaInserir.Where(c => c.MeioDePagamento.GetType() == typeof(MeioDePagamentoTributoSemCodigoDeBarra)).ToList();
            var boletoComCodigoDeBarraSelecionados = boletosParaInserir.Where(c => c.MeioDePagamento.GetType() == typeof(MeioDePagamentoBoleto)).ToList();
            var ordemDePagamentoDisponsicaoSelecionados = boletosParaInserir.Where(c => c.MeioDePagamento.GetType() == typeof(MeioDePagamentoOrdemDePagamentoADisposicao)).ToList();
            var pixQrCodeSelecionados = boletosParaInserir.Where(c => c.MeioDePagamento.GetType() == typeof(MeioDePagamentoPixQrCode)).ToList();

            // Only the first non-empty group in this order is generated per call. Example: 2
            // transfers and 1 Pix QR code in one batch send only the 2 transfers, and the Pix line
            // is not passed to any generator. If no group has lines, parcelasLancadas stays the
            // empty list created above.
            if (boletoSelecionados.Any())
                parcelasLancadas = servicoDePagamento.GeraTransferenciaEmLote(boletoSelecionados);
            else if (tributoSemBarraSelecionados.Any())
                parcelasLancadas = servicoDePagamento.GeraTributosSemCodigoDeBarrasEmEmLote(tributoSemBarraSelecionados);
            else if (boletoComCodigoDeBarraSelecionados.Any())
                parcelasLancadas = servicoDePagamento.GeraBoletoEmLote(boletoComCodigoDeBarraSelecionados);
            else if (ordemDePagamentoDisponsicaoSelecionados.Any())
                parcelasLancadas = servicoDePagamento.GeraOrdemDePagamentoADisposicaoEmLote(ordemDePagamentoDisponsicaoSelecionados);
            else if (pixQrCodeSelecionados.Any())
                parcelasLancadas = servicoDePagamento.GeraPixQrCodeEmLote(pixQrCodeSelecionados);

            servicoDeParcela.PreencherComboParcela(parcelasLancadas, true);

            // sucesso is the negation of Any(): an empty list gives true, one or more returned
            // installments give false.
            return Ok(new { sucesso = !parcelasLancadas.Any(), parcelasLancadas });
        }
        catch (Exception ex)
        {
            return Conflict(new { message = ex.Message });
        }
    }

    /// <summary>
    /// Checks one transfer line and returns it as a Boleto whose MeioDePagamento is the checked
    /// object, with the outcome in BoletoEhValido and LogValidacao.
    /// </summary>
    [Route("validarTransferenciaLote")]
    [HttpPost]
    public IActionResult ValidarTransferenciaLote([FromBody] AdministracaoPagamentoBoletoDto boletoSelecionado)
    {
        try
        {
            _permissao = _service.GetRequiredService<IPermissao>();
            _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTrans, TipoDePermissaoEnum.Completa);

            var servicoDeContaBancaria = _service.GetRequiredService<ITodasAsContasBancariasDoParceiro>();
            var tiposDeFormasDePagamentosBanco = _service.GetRequiredService<ITodosOsTiposDeFormasDePagamentoBanco>();
            var tiposDeFormasDePagamentosBancoComMeioDePagamento = _service.GetRequiredService<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>();
            var servicoDeContrato = _service.GetRequiredService<IServicoDoContrato>();
            var servicoDePagamento = _service.GetRequiredService<IServicoDePagamento>();

            // The DTO is filled from the supplier's registered account, so both the checked object
            // and the Boleto built later carry these bank and Pix values rather than the ones sent
            // by the client.
            var contaDoFornecedor = servicoDeContaBancaria.ObterPor(boletoSelecionado.CodigoContaDoForn);
            boletoSelecionado.CodigoBanco = contaDoFornecedor.CodigoDoBanco;
            boletoSelecionado.NumeroDaAgencia = contaDoFornecedor.NumeroDaAgencia;
            boletoSelecionado.NumeroDaConta = contaDoFornecedor.NumeroDaConta;
            // A missing account type or Pix key type becomes NaoDefinido before the conversion to
            // int.
            boletoSelecionado.TipoConta = (contaDoFornecedor?.TipoConta ?? TipoContaBancariaEnum.NaoDefinido).To<int>();
            boletoSelecionado.TipoChavePixId = (contaDoFornecedor?.TipoChavePix ?? TipoChavePixEnum.NaoDefinido).To<int>();
            boletoSelecionado.ChavePix = contaDoFornecedor.ChavePix;

            var validator = _service.GetRequiredService<IValidator<MeioDePagamentoTransferencia>>();

            // The DTO's int fields are cast straight to enums; a C# cast of an int outside the
            // enum's members gives an unnamed value rather than an error at this point.
            var validacao = new MeioDePagamentoTransferencia(validator)
            {
                CodigoDoBanco = boletoSelecionado.CodigoBanco,
                NumeroDaAgencia = boletoSelecionado.NumeroDaAgencia,
                NumeroDaConta = boletoSelecionado.NumeroDaConta,
                CodigoDaContaDoFornecedor = boletoSelecionado.CodigoContaDoForn,
                TipoDeTransferencia = (TiposDeTransferenciaEnum)boletoSelecionado.TipoTransf,
                FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)boletoSelecionado.FormaDePagamentoBanco,
                BeneficiarioDePagamento = boletoSelecionado.BeneficiarioDePagamento,
                TipoContaFornecedor = (TipoContaBancariaEnum)boletoSelecionado.TipoContaFornecedor,
                TipoChavePix = (TipoChavePixEnum)boletoSelecionado.TipoChavePixId,
                ChavePix = boletoSelecionado.ChavePix,
                IdentificacaoJudicial = boletoSelecionado.IdentificacaoJudicial,
                CodigoDoContrato = boletoSelecionado.CodigoDoContrato,
                Contrato = boletoSelecionado.Contrato ?? new ContratoBancarioDePagamento(),
                ConfiguracaoDeBanco = boletoSelecionado.ConfiguracaoDeBanco,
                TotalDoPagamento = boletoSelecionado.meioDePagamento?.TotalDoPagamento ?? boletoSelecionado.TotalMoedaEstrangeira,
                DataDePagamento = boletoSelecionado.DueDate,
                NaoValidarCredito = boletoSelecionado.NaoValidarCredito,
                Vencimento = boletoSelecionado.DataVencimento,
                TaxaAntecipacao = boletoSelecionado.TaxaAntecipacao,
            };
            // Reads through Contrato, which the fallback to a new ContratoBancarioDePagamento
            // above keeps from being null.
            validacao.RestrigirProjeto = validacao.Contrato.RestringirProjeto;
            validacao.Projeto = validacao.Contrato.Projeto;

            // The Salario and Boleto transfer types map to the Salario payment kind and every
            // other type to Transferencia. The DTO's TipoMeioPagamento takes the same value as an
            // int, so the DTO converted below matches the checked object.
            if (validacao.TipoDeTransferencia == TiposDeTransferenciaEnum.Salario || validacao.TipoDeTransferencia == TiposDeTransferenciaEnum.Boleto)
            {
                validacao.AtualizarMeioDePagamento(TiposDeMeioPagamento.Salario);
                boletoSelecionado.TipoMeioPagamento = TiposDeMeioPagamento.Salario.To<int>();
            }
            else
            {
                validacao.AtualizarMeioDePagamento(TiposDeMeioPagamento.Transferencia);
                boletoSelecionado.TipoMeioPagamento = TiposDeMeioPagamento.Transferencia.To<int>();
            }

            // This inner try keeps validation failures out of the outer catch: they come back with
            // status 200, BoletoEhValido false and the reason in LogValidacao.
            try
            {
                validacao.ValidateAndThrow();
                boletoSelecionado.BoletoEhValido = true;
                boletoSelecionado.LogValidacao = string.Empty;

                // A partner with credit marks the line invalid even when validation passes, unless
                // NaoValidarCredito is set.
                if (boletoSelecionado.ParceiroTemCredito && !boletoSelecionado.NaoValidarCredito)
                {
                    boletoSelecionado.BoletoEhValido = false;
                    boletoSelecionado.LogValidacao = boletoSelecionado.ParceiroTemCreditoMensagem;
                }
            }
            catch (Exception ex)
            {
                boletoSelecionado.BoletoEhValido = false;
                // Strips the FluentValidation prefix and turns line breaks into spaces so the log
                // fits on one line; "Validation failed: X\r\nY" becomes "X  Y", with two spaces
                // because \r and \n are each replaced.
                boletoSelecionado.LogValidacao = ex.Message.Replace("Validation failed: ", "").Replace("\n", " ").Replace("\r", " ");

                // When validation fails and the credit rule also applies, both reasons are kept,
                // joined by a comma.
                if (boletoSelecionado.ParceiroTemCredito && !boletoSelecionado.NaoValidarCredito)
                    boletoSelecionado.LogValidacao = boletoSelecionado.LogValidacao + ", " + boletoSelecionado.ParceiroTemCreditoMensagem;
            }

            // Converts the DTO after it was enriched above, so the Boleto carries the supplier
            // account's bank data and the chosen TipoMeioPagamento.
            var boletoGerado = ConveterBoletosDtoEmBoletos(new List<AdministracaoPagamentoBoletoDto>() { boletoSelecionado });
            servicoDePagamento.PreencherCombosPrevisoes(boletoGerado, true);
            var boleto = boletoGerado.FirstOrDefault();
            // The payment object built during conversion is replaced by the checked one;
            // FirstOrDefault on this one-element list always yields the converted line.
            boleto.MeioDePagamento = validacao;

            return Ok(new { meioDePagamento = boleto });
        }
        catch (Exception ex)
        {
            return Conflict(new { message = ex.Message });
        }
    }

    #region Metodos

    /// <summary>
    /// Produces one Boleto per DTO in the same order; an empty list gives an empty list.
    /// </summary>
    private List<Boleto> ConveterBoletosDtoEmBoletos(List<AdministracaoPagamentoBoletoDto> boletosDto) =>
        [.. boletosDto.Select(b => ObterBoletoDe(b))];

    private Boleto ObterBoletoDe(AdministracaoPagamentoBoletoDto boletoDto)
    {
        var boleto = new Boleto();
        boleto.CopyPropertiesFrom(boletoDto);
        // Set after CopyPropertiesFrom, so the value from ObterMeioPagamentoDe is the one that
        // remains on the Boleto.
        boleto.MeioDePagamento = this.ObterMeioPagamentoDe(boletoDto);

        return boleto;
    }

    #endregion
}
