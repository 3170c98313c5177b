/*
 * Handles two POST endpoints for payment administration. One recalculates an installment after a
 * single field changes. The other saves a payment forecast, a Boleto built from the selected
 * installments and either a barcode or a transfer payment means. Each endpoint resolves its
 * services from _service on every call and runs the permission check before working. Any
 * exception, including validation and lookup failures, is turned into a 409 Conflict carrying the
 * exception message. The save path builds the payment means, attaches the contract, copies fields
 * onto the forecast, and runs the payment service conversion and validations. It then adds the
 * installments and an inclusion occurrence and hands the forecast to Incluir.
 */
using TortaRia.Web.API.Models;
using B1SLayer;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using FluentValidation;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.Tipos.Extensoes;
using InventApp.Client;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes;

public partial class AdministracaoPagamentoController : Apps.AppController
{
    /// <summary>
    /// Keeps only the segment entries whose key equals the enum's numeric value, so the returned
    /// list holds at most one pair. If ObterTodos yields that key more than once, ToDictionary
    /// throws instead of returning.
    /// </summary>
    private List<KeyValuePair<int, string>> ObterSegmentoDoBoleto(TipoSegmentoDeBoletoEnum segmentoDeBoleto)
    {
        var servicoDeSegmentoDeBoleto = _service.GetRequiredService<ITodosTipoSegmentoDeBoleto>();
        var retorno = servicoDeSegmentoDeBoleto.ObterTodos().Where(x => x.Key == (int)segmentoDeBoleto).ToDictionary(c => c.Key, c => c.Value).ToList();
        return retorno;
    }

    /// <summary>
    /// Recomputes one installment from the field named in NomeDaColuna, using exchange rates for
    /// that installment's currency on the server's current date.
    /// </summary>
    [Route("calcularValoresParcela")]
    [HttpPost]
    public IActionResult CalcularValoresParcela([FromBody] AdministracaoPagamentoCalcularParcelaDto calcularParcelaDto)
    {
        try
        {
            _permissao = _service.GetRequiredService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.PagamentoAdmPagamento, TipoDePermissaoEnum.Completa);
            var servicoParcela = _service.GetRequiredService<IServicoDeParcela>();
            var todasTaxasDeCambio = _service.GetRequiredService<ITodasAsTaxaDeCambio>();
            var dataDoServidor = _service.GetRequiredService<IDataDoServidor>();

            // A missing currency becomes an empty code, so the rate lookup still receives a
            // one-element list rather than null.
            var codigosDasMoedas = new List<string>()
            {
                calcularParcelaDto?.Parcela?.Moeda ?? string.Empty
            };
            var taxasFiltradas = todasTaxasDeCambio.ObterPor(codigosDasMoedas, dataDoServidor.DataAgora().Date);
            // The null-conditional on the line above does not protect this call, so a null body or
            // a null Parcela ends up in the catch and returns 409.
            var parcelaAtualizada = servicoParcela.ObtemNovaParcelaPeloCampo(calcularParcelaDto.Parcela, calcularParcelaDto.NomeDaColuna, taxasFiltradas, 0, false);

            // Math.Round defaults to round-half-to-even. For example, an exact 1.125 becomes 1.12
            // and 1.135 becomes 1.14, so the three percentages come back with at most two
            // decimals.
            parcelaAtualizada.PorcentagemJurosMora = Math.Round(parcelaAtualizada.PorcentagemJurosMora, 2);
            parcelaAtualizada.PorcentagemDesconto = Math.Round(parcelaAtualizada.PorcentagemDesconto, 2);
            parcelaAtualizada.PorcentagemMulta = Math.Round(parcelaAtualizada.PorcentagemMulta, 2);
            return Ok(new TodasMensagensRetorno<Parcela>(parcelaAtualizada));
        }
        catch (Exception erro)
        {
            // Permission, lookup and calculation failures all produce the same 409 with the
            // exception text, and there is no separate status for each cause.
            return Conflict(new MensagemErro<string>(erro.Message));
        }
    }

    /// <summary>
    /// Builds and saves a payment forecast. Steps run in this order: permission check, installment
    /// validation and rounding, then the branch for the payment means. That branch maps the DTO,
    /// attaches the contract, copies fields to the forecast and runs the service checks. The shared
    /// tail then attaches the installments, the date and the occurrence, and persists. The barcode
    /// flag is tested first, so if both flags are set the boleto branch wins. If neither is set,
    /// the request fails with "Meio de pagamento não definido".
    /// </summary>
    [Route("salvarPrevisaoPagamento")]
    [HttpPost]
    public IActionResult SalvarPrevisaoPagamento([FromBody] AdministracaoPagamentoPrevisaoDto previsaoDto)
    {
        IServicoDePagamento servicoDePagamento;
        IDataDoServidor dataDoServidor;
        IUsuarioConectado user;
        ITodasAsContasBancariasDoParceiro contasBancariasDoParceiro;
        ITodosOsBancos todosOsBancos;
        IServicoDoContrato servicoDoContrato;
        List<Parcela> parcelasSelecionada;
        Parametro? parametro;
        List<Parcela> parcelasAtualizadas;
        Boleto previsao;
        MeioPagamentoBoleto meioPagamentoBoletoDto;
        IValidator<MeioDePagamentoBoleto> validatorMeioDePagamentoBoleto;
        MeioDePagamentoBoleto meioDePagamentoBoletoDto;
        string codigoDoBancoNoMeioPagamento;
        ContratoBancarioDePagamento contratoPagamentoBoleto;
        string? codigoBancoDoContrato;

        MeioPagamentoTransferenciaDto meioPagamentoTransferenciaDto;
        ContaBancariaDoParceiro contaBancariaDoParceiro;
        IValidator<MeioDePagamentoTransferencia> validatorMeioDePagamentoTransferencia;
        MeioDePagamentoTransferencia meioDePagamentoTransferenciaDto;
        ContratoBancarioDePagamento contratoPagamentoTransferencia;
        string? codigoBancoDoContratoTransferencia;
        try
        {
            _permissao = _service.GetRequiredService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.PagamentoAdmPagamento, TipoDePermissaoEnum.Completa);

            servicoDePagamento = _service.GetRequiredService<IServicoDePagamento>();
            dataDoServidor = _service.GetRequiredService<IDataDoServidor>();
            user = _service.GetRequiredService<IUsuarioConectado>();
            // Unlike GetRequiredService, GetService returns null when the account service is not
            // registered. Only the transfer branch uses it, and a null there fails as an exception
            // caught below.
            contasBancariasDoParceiro = _service.GetService<ITodasAsContasBancariasDoParceiro>();
            todosOsBancos = _service.GetRequiredService<ITodosOsBancos>();
            var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();
            servicoDoContrato = _service.GetRequiredService<IServicoDoContrato>();

            // A null installment list is treated as empty, so the client gets the "Nenhuma parcela
            // selecionada" message instead of a null-reference failure.
            parcelasSelecionada = previsaoDto.Parcelas ?? new List<Parcela>();
            parametro = todosOsParametros.Obter();

            if (!parcelasSelecionada.Any())
                throw new Exception($"Nenhuma parcela selecionada!");

            parcelasAtualizadas = new List<Parcela>();

            // Rounds each installment total to two places in place, with half-to-even rounding.
            // The same objects go into parcelasAtualizadas, so every later sum uses the rounded
            // values. For example, 10.125 and 5.555 become 10.12 and 5.56, which sum to 15.68.
            foreach (var parcelaItem in parcelasSelecionada)
            {
                parcelaItem.TotalDoPagamento = Decimal.Round(parcelaItem.TotalDoPagamento, 2);
                parcelasAtualizadas.Add(parcelaItem);
            }

            previsao = new Boleto();
            if (previsaoDto.EhPagamentoCodigoDeBarras)
            {
                // Barcode forecasts need an extra permission on top of the general one checked
                // above.
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddBarra, TipoDePermissaoEnum.Completa);
                meioPagamentoBoletoDto = previsaoDto.MeioPagamentoBoleto ?? throw new Exception($"Meio pagamento boleto não informado");

                validatorMeioDePagamentoBoleto = _service.GetRequiredService<IValidator<MeioDePagamentoBoleto>>();

                // Numeric DTO fields are converted with To<int>() and then cast to their enums.
                // ValorDoBoleto and TotalDoPagamento both take valorPagamento.
                meioDePagamentoBoletoDto = new MeioDePagamentoBoleto(validatorMeioDePagamentoBoleto)
                {
                    CodigoDoContrato = meioPagamentoBoletoDto.contratoCodigo,
                    BeneficiarioDePagamento = meioPagamentoBoletoDto.beneficiario,
                    BoletoSemValor = meioPagamentoBoletoDto.boletoSemValor,
                    CodigoBarras = meioPagamentoBoletoDto.codigoDeBarras,
                    CodigoDaReceita = meioPagamentoBoletoDto.codigoDaReceita,
                    CodigoDoBanco = meioPagamentoBoletoDto.codigoDoBanco,
                    DataDePagamento = meioPagamentoBoletoDto.dataPagamento,
                    DescontoPorInstrucao = meioPagamentoBoletoDto.descontoPorInstrucao,
                    FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)meioPagamentoBoletoDto.formaDePagamentoBanco.To<int>(),
                    SegmentoDoBoleto = (TipoSegmentoDeBoletoEnum)meioPagamentoBoletoDto.segmentoBoleto.To<int>(),
                    IdentificadorFgts = meioPagamentoBoletoDto.identificacaoDoFgts,
                    PermitirPagaBoletoMultaJuros = meioPagamentoBoletoDto.boletoPossuiMultaJuros,
                    LinhaDigitavel = meioPagamentoBoletoDto.linhaDigitavel,
                    TotalDoPagamento = meioPagamentoBoletoDto.valorPagamento,
                    Vencimento = meioPagamentoBoletoDto.dataDeVencimento,
                    Observacao = meioPagamentoBoletoDto.observacao,
                    NaoValidarCredito = meioPagamentoBoletoDto.naoValidarCredito,
                    ValorDoBoleto = meioPagamentoBoletoDto.valorPagamento,
                    ItemDeFormulario = meioPagamentoBoletoDto.itemDeFormulario.To<int>()
                };

                meioDePagamentoBoletoDto.TiposDeMeioDePagamentoBoleto = (TiposDeMeioDePagamentoBoleto)meioPagamentoBoletoDto.tipoDeBoleto.To<int>();

                codigoDoBancoNoMeioPagamento = meioDePagamentoBoletoDto.CodigoDoBanco;

                // The contract is loaded with its layout. It is then fetched again by its own
                // code, and only the bank code is read from the second result.
                contratoPagamentoBoleto = servicoDoContrato.ObterPorCodigo(meioDePagamentoBoletoDto.CodigoDoContrato, comLayout: true);
                codigoBancoDoContrato = servicoDoContrato.ObterPorCodigo(contratoPagamentoBoleto.Codigo)?.CodigoDoBanco;
                meioDePagamentoBoletoDto.Contrato = contratoPagamentoBoleto;
                // A bank boleto whose means bank code differs from the contract's bank is forced
                // to TedOutraTitularidade. For example, means bank "001" with contract bank "237"
                // switches it, while equal codes keep the requested form. A null bank code from
                // the second lookup never matches a non-null means code, so it also triggers the
                // switch.
                meioDePagamentoBoletoDto.FormaDePagamentoBanco = codigoDoBancoNoMeioPagamento != codigoBancoDoContrato && meioDePagamentoBoletoDto.TiposDeMeioDePagamentoBoleto == TiposDeMeioDePagamentoBoleto.BoletoBancario ? TiposDeFormaDePagamentoBancoEnum.TedOutraTitularidade : meioDePagamentoBoletoDto.FormaDePagamentoBanco;
                
                // This check runs after the contract lookups above, so it only rejects a
                // non-positive code once those lookups have returned.
                if (meioDePagamentoBoletoDto.CodigoDoContrato <= 0)
                    throw new Exception($"Contrato não informado");

                previsao.CodigoDoContrato = meioDePagamentoBoletoDto.CodigoDoContrato;
                // TipoDoBoleto holds a numeric code, and this stores its decimal text. For
                // example, 1 is stored as "1".
                previsao.TipoBoleto = meioDePagamentoBoletoDto.TipoDoBoleto.ToString();
                previsao.FormaDePagamentoBanco = meioDePagamentoBoletoDto.FormaDePagamentoBanco.To<int>();
                previsao.SegmentoDoBoleto = meioDePagamentoBoletoDto.SegmentoDoBoleto.To<int>();
               
                meioDePagamentoBoletoDto.TipoDePagamento = TiposDeMeioPagamento.Boleto;

                // The forecast total is the sum of the rounded installment totals, not
                // valorPagamento from the request.
                previsao.BoeSum = parcelasAtualizadas.Sum(x => x.TotalDoPagamento);
                previsao.CodigoDaReceita = meioDePagamentoBoletoDto.CodigoDaReceita;
                previsao.IdentificadorFgts = meioDePagamentoBoletoDto.IdentificadorFgts;
                previsao.ItemDeFormulario = meioDePagamentoBoletoDto.ItemDeFormulario;
                previsao.BeneficiarioDePagamento = meioDePagamentoBoletoDto.BeneficiarioDePagamento;
                previsao.LinhaDigitavel = meioDePagamentoBoletoDto.LinhaDigitavel;
                previsao.CodigoBarras = meioDePagamentoBoletoDto.CodigoBarras;
                previsao.Observacao = meioDePagamentoBoletoDto.Observacao;

                // The notice data comes from the first installment that has a note number and is
                // not an order. When none qualifies, the note date, number, installment number and
                // series keep their defaults.
                var parcelaPreAviso = parcelasAtualizadas.FirstOrDefault(x => x.NumeroNota > 0 && x.TipoDeDocumento != TiposDeDocumentosDaParcelaEnum.Pedido);
                if (parcelaPreAviso != null)
                {
                    previsao.DataReferenciaNota = parcelaPreAviso.DataDocumento;
                    previsao.NumeroDaNota = parcelaPreAviso.NumeroNota.ToString();
                    previsao.NumeroParcelaNotificacao = parcelaPreAviso.NumeroDaParcela.ToString();
                    previsao.SerieStr = parcelaPreAviso.SerieStr;
                }

                // Conversion runs before the two validations, so those checks see the forecast
                // already shaped for this payment means.
                servicoDePagamento.ConverteParaTipoDePagamento(previsao, meioDePagamentoBoletoDto);
                // Valida se o MP com o valor fracionado possui no máximo 2 casas decimais
                servicoDePagamento.ValidarValorDasParcelasDoBoleto(parcelasAtualizadas, meioDePagamentoBoletoDto);
                // Valida crédito do fornecedor em outro MP
                servicoDePagamento.ValidaCreditoFornecedorNoMeioDePagamento(parcelasAtualizadas, meioDePagamentoBoletoDto, parametro);
                // TipoDoBoleto is compared with the enum value cast to int because it holds the
                // numeric code rather than the enum.
                if(meioDePagamentoBoletoDto.TipoDoBoleto == (int)TiposDeMeioDePagamentoBoleto.BoletoBancario)
                {
                    meioDePagamentoBoletoDto.TipoDePagamento = TiposDeMeioPagamento.Boleto;                  
                }
                previsao.VinculeMeioDePagamento(meioDePagamentoBoletoDto);
            }
            else if (previsaoDto.EhPagamentoTransferencia)
            {
                // Transfer forecasts need their own extra permission, separate from the barcode
                // one.
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTrans, TipoDePermissaoEnum.Completa);

                meioPagamentoTransferenciaDto = previsaoDto.MeioPagamentoTransferencia ?? throw new Exception($"Meio pagamento transferencia não informado");

                // The partner account is looked up before the means is built. Its agency, account
                // number, PIX key, key type and account type are copied into the means as they
                // stand at this moment.
                contaBancariaDoParceiro = contasBancariasDoParceiro.ObterPor(meioPagamentoTransferenciaDto.CodigoDaConta);

                validatorMeioDePagamentoTransferencia = _service.GetRequiredService<IValidator<MeioDePagamentoTransferencia>>();

                // DataDaTransferencia is a nullable value read with .Value, so a missing transfer
                // date throws InvalidOperationException and returns 409.
                meioDePagamentoTransferenciaDto = new MeioDePagamentoTransferencia(validatorMeioDePagamentoTransferencia)
                {
                    CodigoDoContrato = meioPagamentoTransferenciaDto.ContratoCodigo,
                    TipoDeTransferencia = ObterTipoDeTransferencia
                        (
                            meioPagamentoTransferenciaDto.EhCreditoEmConta,
                            meioPagamentoTransferenciaDto.EhDoc,
                            meioPagamentoTransferenciaDto.EhTed,
                            meioPagamentoTransferenciaDto.EhPix,
                            meioPagamentoTransferenciaDto.EhPixOutroBanco
                        ),
                    TipoDoBoleto = TiposDeMeioDePagamentoBoleto.NaoDefinido.To<int>(),
                    SegmentoDoBoleto = TipoSegmentoDeBoletoEnum.NaoDefinido,
                    FormaDePagamentoBanco = ((TiposDeFormaDePagamentoBancoEnum)meioPagamentoTransferenciaDto.FormaDePagamentoBanco != TiposDeFormaDePagamentoBancoEnum.NaoConfigurada) ? (TiposDeFormaDePagamentoBancoEnum)meioPagamentoTransferenciaDto.FormaDePagamentoBanco : TiposDeFormaDePagamentoBancoEnum.NaoConfigurada,
                    BeneficiarioDePagamento = meioPagamentoTransferenciaDto.BeneficiarioDePagamento,
                    ItemDeFormulario = meioPagamentoTransferenciaDto.ItemDeFormulario,
                    Observacoes = meioPagamentoTransferenciaDto.Observacao,
                    TotalDoPagamento = meioPagamentoTransferenciaDto.ValorDaTransferencia,
                    IdentificacaoJudicial = meioPagamentoTransferenciaDto.IdentificacaoJudicial,
                    PermitirRiscoSacado = meioPagamentoTransferenciaDto.PermitirRiscoSacado,
                    TaxaAntecipacao = meioPagamentoTransferenciaDto.TaxaAntecipacao,
                    NaoValidarCredito = meioPagamentoTransferenciaDto.NaoValidaCredito,
                    DataDePagamento = meioPagamentoTransferenciaDto.DataDaTransferencia!.Value,
                    FinalidadeDoDocOuTed = meioPagamentoTransferenciaDto.Finalidade,
                    CodigoDoBanco = meioPagamentoTransferenciaDto.CodigoDoBanco,
                    CodigoDaContaDoFornecedor = meioPagamentoTransferenciaDto.CodigoDaConta,
                    TotalDescontos = meioPagamentoTransferenciaDto.ValorDoDesconto,
                    NumeroDaAgencia = contaBancariaDoParceiro.NumeroDaAgencia,
                    NumeroDaConta = contaBancariaDoParceiro.NumeroDaConta,
                    ChavePix = contaBancariaDoParceiro.ChavePix,
                    TipoChavePix = contaBancariaDoParceiro.TipoChavePix,
                    TipoContaFornecedor = contaBancariaDoParceiro.TipoConta // Gravação do tipo de conta do fornecedor no ato da transferência.
                };

                // As in the boleto branch, the contract is loaded twice. The second result's bank
                // code is stored in codigoBancoDoContratoTransferencia.
                contratoPagamentoTransferencia = servicoDoContrato.ObterPorCodigo(meioDePagamentoTransferenciaDto.CodigoDoContrato, comLayout: true);
                codigoBancoDoContratoTransferencia = servicoDoContrato.ObterPorCodigo(contratoPagamentoTransferencia.Codigo)?.CodigoDoBanco;
                meioDePagamentoTransferenciaDto.Contrato = contratoPagamentoTransferencia;

                // Atribui valores restrição de projeto
                meioDePagamentoTransferenciaDto.RestrigirProjeto = contratoPagamentoTransferencia.RestringirProjeto;
                // The project is copied only when the contract restricts projects, so an
                // unrestricted contract leaves Projeto as the means already had it.
                if (meioDePagamentoTransferenciaDto.RestrigirProjeto)
                {
                    meioDePagamentoTransferenciaDto.Projeto = contratoPagamentoTransferencia.Projeto;
                }

                if (meioDePagamentoTransferenciaDto.CodigoDoContrato <= 0)
                    throw new Exception($"Contrato não informado");

                var tiposDeTransferenciaComCreditoEmContaOuPixOutroBanco =
                    new List<TiposDeTransferenciaEnum>()
                        {TiposDeTransferenciaEnum.CreditoEmConta, TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco};

                // Crédito em conta pode ser feito tanto no mesmo banco quanto em outro banco, porém ambos são a mesma transferência para o sap, portanto deve-se verificar isso.
                // Mesma coisa para PIX dentro do mesmo banco e PIX em outros bancos.
                if (tiposDeTransferenciaComCreditoEmContaOuPixOutroBanco.Contains(meioDePagamentoTransferenciaDto.TipoDeTransferencia))
                {
                    // Only credit-in-account and PIX-to-another-bank types are switched to the
                    // general transfer means.
                    meioDePagamentoTransferenciaDto.AtualizarMeioDePagamento(TiposDeMeioPagamento.Transferencia);
                }

                // Valida crédito do fornecedor em outro MP
                servicoDePagamento.ValidaCreditoFornecedorNoMeioDePagamento(parcelasAtualizadas, meioDePagamentoTransferenciaDto, parametro);

                // The transfer branch writes NaoDefinido as the boleto type and segment, so the
                // forecast carries no boleto classification.
                previsao.CodigoDoContrato = meioDePagamentoTransferenciaDto.CodigoDoContrato;
                previsao.TipoBoleto = meioDePagamentoTransferenciaDto.TipoDoBoleto.To<string>();
                previsao.FormaDePagamentoBanco = meioDePagamentoTransferenciaDto.FormaDePagamentoBanco.To<int>();
                previsao.SegmentoDoBoleto = meioDePagamentoTransferenciaDto.SegmentoDoBoleto.To<short>();
                previsao.BoeSum = parcelasAtualizadas.Sum(x => x.TotalDoPagamento);

                // Overwrites the requested ValorDaTransferencia with the installment sum. For
                // example, installments of 100.00 and 50.25 give 150.25 whatever value was sent.
                // The credit validation above ran before this, so it saw the requested value.
                meioDePagamentoTransferenciaDto.TotalDoPagamento = parcelasAtualizadas.Sum(x => x.TotalDoPagamento);
                previsao.TipoTransf = meioDePagamentoTransferenciaDto.TipoDeTransferencia.To<int>();
                previsao.ItemDeFormulario = meioDePagamentoTransferenciaDto.ItemDeFormulario;
                previsao.BeneficiarioDePagamento = meioDePagamentoTransferenciaDto.BeneficiarioDePagamento;
                previsao.Observacao = meioDePagamentoTransferenciaDto.Observacoes;
                previsao.IdentificacaoJudicial = meioDePagamentoTransferenciaDto.IdentificacaoJudicial;
                previsao.PermitirRiscoSacado = meioDePagamentoTransferenciaDto.PermitirRiscoSacado;
                previsao.TaxaAntecipacao = meioDePagamentoTransferenciaDto.TaxaAntecipacao;
                // The non-empty check at the start guarantees a first installment, so the
                // null-forgiving access holds. Currency and foreign-currency total come from that
                // installment only.
                previsao.Moeda = parcelasAtualizadas.FirstOrDefault()!.Moeda;
                previsao.TotalMoedaEstrangeira = parcelasAtualizadas.FirstOrDefault()!.TotalMoedaEstrangeira;

                var parcelaPreAviso = parcelasAtualizadas.FirstOrDefault(x => x.NumeroNota > 0 && x.TipoDeDocumento != TiposDeDocumentosDaParcelaEnum.Pedido);
                if (parcelaPreAviso != null)
                {
                    previsao.DataReferenciaNota = parcelaPreAviso.DataDocumento;
                    previsao.NumeroDaNota = parcelaPreAviso.NumeroNota.ToString();
                    previsao.NumeroParcelaNotificacao = parcelaPreAviso.NumeroDaParcela.ToString();
                    previsao.SerieStr = parcelaPreAviso.SerieStr;
                }

                servicoDePagamento.ConverteParaTipoDePagamento(previsao, meioDePagamentoTransferenciaDto);

                previsao.VinculeMeioDePagamento(meioDePagamentoTransferenciaDto);

            }else throw new Exception($"Meio de pagamento não definido");

            // Common tail for both branches. The installments are attached, and CreateDate takes
            // the server date with the time stripped. The inclusion occurrence is added, and
            // Incluir receives the completed forecast.
            previsao.IncluirParcela(parcelasAtualizadas.ToArray());
            previsao.CreateDate = dataDoServidor.DataAgora().Date;
            // The occurrence reads previsao.BoeKey at this point, before Incluir runs, and records
            // the connected user's name.
            VinculaOcorrenciaDeInclusaoDePagamento(previsao, user.UserName);
            servicoDePagamento.Incluir(previsao);

            // Success returns true with a fixed message and does not return the saved forecast or
            // its key.
            return Ok(new RetornoDadosViewModel<bool, string>(true, $"Previsão gerada com Sucesso!"));
        }
        catch (Exception erro)
        {
            return Conflict(new MensagemErro<string>(erro.Message));
        }
    }

    /// <summary>
    /// Appends one "Inclusão de Pagamento no SAP" occurrence to the forecast, with origin
    /// PrevisaoPortalDeApp stored as an int. Its time comes from DateTime.Now on the local clock,
    /// not from IDataDoServidor as CreateDate does.
    /// </summary>
    private void VinculaOcorrenciaDeInclusaoDePagamento(Boleto previsao, string usuario)
    {
        var ocorrencia = new OcorrenciasDoPagamento()
        {
            Ocorrencia = "Inclusão de Pagamento no SAP",
            ChaveBoleto = previsao.BoeKey,
            UsuarioProcesso = usuario,
            Origem = EnumOrigemOcorrenciaDoPagamento.PrevisaoPortalDeApp.To<int>(),
            DataProcesso = DateTime.Now
        };

        previsao.ListaDeOcorrenciasDoPagamento.Add(ocorrencia);
    }
}
