/*
 * Builds payment-method objects from the payment administration DTO, and serves an endpoint that
 * works out which transfer types and bank payment forms are allowed for a supplier account and
 * contract. ObterMeioPagamentoDe picks a concrete IMeioDePagamento by the DTO's TipoMeioPagamento.
 * It fetches the matching FluentValidation validator and, when needed, the contract through
 * _service. ObterTiposTransferenciaEmLote reads the supplier account and contract, corrects
 * TipoTransf, TipoMeioPagamento and FormaDePagamentoBanco on the incoming DTO, and returns that
 * DTO together with combo-box lists. Services are looked up on demand rather than injected, so a
 * missing registration shows up only when the branch that needs it runs.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using TortaRia.Web.API.ViewModels.Auxiliares;
using FluentValidation;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.OrdensDePagamentoADisposicao;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes;

public partial class AdministracaoPagamentoController : AppController
{
    /// <summary>
    /// Returns a new payment-method object built from the DTO; the DTO itself is only read. Every
    /// case returns directly, so control reaches the throw at the end only when TipoMeioPagamento
    /// matches none of the seven handled types.
    /// </summary>
    private IMeioDePagamento ObterMeioPagamentoDe(AdministracaoPagamentoBoletoDto boletoDto)
    {
        // Resolved with GetRequiredService, so an unregistered IServicoDoContrato throws here even
        // when the DTO already carries a usable contract.
        var contratoService = _service.GetRequiredService<IServicoDoContrato>();

        // The client's contract is used only when its Codigo is positive. A missing contract, or a
        // Codigo of 0 or less, triggers a lookup by CodigoDoContrato with layout. Example:
        // Contrato null gives 0 <= 0 and a lookup; Contrato.Codigo 12 skips the lookup and uses
        // the client's object as sent.
        var contrato = (boletoDto.Contrato?.Codigo ?? 0) <= 0
            ? contratoService.ObterPorCodigo(boletoDto.CodigoDoContrato, comLayout: true)
            : boletoDto.Contrato; //eutilizo o contrato q veio do front

        // Each case compares the enum member cast to int, because the DTO carries
        // TipoMeioPagamento as a number.
        switch (boletoDto.TipoMeioPagamento)
        {
            // Plain transfers and Pix transfers produce the same object type. No TipoDePagamento
            // is set here, so the difference is carried only by fields such as ChavePix,
            // TipoChavePix and TipoTransf.
            case (int)TiposDeMeioPagamento.Transferencia:
            case (int)TiposDeMeioPagamento.PixTransferencia:
            {
                // GetService returns null when no validator of this type is registered, and that
                // null is passed to the constructor unchanged.
                var validator = _service.GetService<IValidator<MeioDePagamentoTransferencia>>();
                // The int-to-enum casts below do not check range, so an undefined number from the
                // client becomes an enum value with no named member. Amounts, dates, bank and
                // payment form come from the nested meioDePagamento, which must be non-null in
                // this case and the next three.
                return new MeioDePagamentoTransferencia(validator)
                {
                    BeneficiarioDePagamento = boletoDto.BeneficiarioDePagamento,
                    ChavePix = boletoDto.ChavePix,
                    CodigoDoBanco = boletoDto.meioDePagamento.CodigoDoBanco,
                    CodigoDaContaDoFornecedor = boletoDto.CodigoContaDoForn,
                    CodigoDaReceita = boletoDto.CodigoDaReceita,
                    CodigoDoContrato = boletoDto.meioDePagamento.CodigoDoContrato,
                    CodigoDoTipoDeTransferencia = boletoDto.TipoTransf,
                    ConfiguracaoDeBanco = boletoDto.ConfiguracaoDeBanco,
                    FinalidadeDoDocOuTed = boletoDto.Finalidade,
                    Contrato = contrato,
                    DataDePagamento = boletoDto.meioDePagamento.DataDePagamento,
                    FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)boletoDto.meioDePagamento.FormaDePagamentoBanco,
                    IdentificacaoJudicial = boletoDto.IdentificacaoJudicial,
                    ItemDeFormulario = boletoDto.ItemDeFormulario,
                    NaoValidarCredito = boletoDto.NaoValidarCredito,
                    TotalDoPagamento = boletoDto.meioDePagamento.TotalDoPagamento,
                    TipoChavePix = (TipoChavePixEnum)boletoDto.TipoChavePixId,
                    TipoContaFornecedor = (TipoContaBancariaEnum)boletoDto.TipoContaFornecedor,
                    Observacoes = boletoDto.Observacao,
                    PermitirRiscoSacado = boletoDto.PermitirRiscoSacado,
                    TaxaAntecipacao = boletoDto.TaxaAntecipacao,
                    TipoDePagamentoBanco = boletoDto.TipoDePagamentoBanco,
                    Projeto = contrato?.Projeto ?? boletoDto.meioDePagamento.Projeto,
                    RestrigirProjeto = contrato?.RestringirProjeto ?? boletoDto.meioDePagamento.RestrigirProjeto,
                    SegmentoDoBoleto = (TipoSegmentoDeBoletoEnum)boletoDto.SegmentoDoBoleto,
                    TipoDoBoleto = boletoDto.TipoBoleto.To<int>(),
                    TotalDescontos = boletoDto.TotalDesconto,
                    NumeroDaAgencia = boletoDto.NumeroDaAgencia,
                    NumeroDaConta = boletoDto.NumeroDaConta,
                };
            }
            // Vencimento and DataVencimento on the result are both filled from the DTO's
            // DataVencimento. Juros, multa and principal come from top-level DTO fields.
            case (int)TiposDeMeioPagamento.OrdemDePagamentoADisposicao:
            {
                var validator = _service.GetService<IValidator<MeioDePagamentoOrdemDePagamentoADisposicao>>();
                // Projeto and RestrigirProjeto prefer the contract's values. They fall back to
                // meioDePagamento only when the contract, or its value, evaluates to null.
                return new MeioDePagamentoOrdemDePagamentoADisposicao(validator)
                {
                    BeneficiarioDePagamento = boletoDto.BeneficiarioDePagamento,
                    CodigoDoBanco = boletoDto.meioDePagamento.CodigoDoBanco,
                    CodigoDaContaDoFornecedor = boletoDto.CodigoContaDoForn,
                    CodigoDaReceita = boletoDto.CodigoDaReceita,
                    CodigoDoContrato = boletoDto.meioDePagamento.CodigoDoContrato,
                    ConfiguracaoDeBanco = boletoDto.ConfiguracaoDeBanco,
                    Contrato = contrato,
                    DataDePagamento = boletoDto.meioDePagamento.DataDePagamento,
                    FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)boletoDto.meioDePagamento.FormaDePagamentoBanco,
                    ItemDeFormulario = boletoDto.ItemDeFormulario,
                    TotalDoPagamento = boletoDto.meioDePagamento.TotalDoPagamento,
                    TipoDePagamentoBanco = boletoDto.TipoDePagamentoBanco,
                    Projeto = contrato?.Projeto ?? boletoDto.meioDePagamento.Projeto,
                    RestrigirProjeto = contrato?.RestringirProjeto ?? boletoDto.meioDePagamento.RestrigirProjeto,
                    SegmentoDoBoleto = (TipoSegmentoDeBoletoEnum)boletoDto.SegmentoDoBoleto,
                    NumeroDaAgencia = boletoDto.NumeroDaAgencia,
                    NumeroDaConta = boletoDto.NumeroDaConta,
                    DataReferencia = boletoDto.DataReferencia,
                    DataVencimento = boletoDto.DataVencimento,
                    NumeroDoDocumento = boletoDto.NumeroDoDocumento,
                    ValorJuro = boletoDto.ValorDeJuros,
                    ValorMulta = boletoDto.ValorDeMulta,
                    ValorPrincipal = boletoDto.ValorPrincipal,
                    Vencimento = boletoDto.DataVencimento
                };
            }
            // Bank slips and collection slips share MeioDePagamentoBoleto. Unlike the transfer
            // case, the original type is kept in TipoDePagamento, so the two can still be told
            // apart.
            case (int)TiposDeMeioPagamento.Boleto:
            case (int)TiposDeMeioPagamento.BoletoDeArrecadacao:
            {
                var validator = _service.GetService<IValidator<MeioDePagamentoBoleto>>();

                // Vencimento takes DueDate unless it equals DateTime.MinValue, the value of an
                // unset DateTime, and then falls back to DataVencimento. ValorDoBoleto comes from
                // BoeSum while TotalDoPagamento comes from meioDePagamento, so the two amounts can
                // differ.
                return new MeioDePagamentoBoleto(validator)
                {
                    BeneficiarioDePagamento = boletoDto.BeneficiarioDePagamento,
                    CodigoDoBanco = boletoDto.meioDePagamento.CodigoDoBanco,
                    CodigoDaReceita = boletoDto.CodigoDaReceita,
                    CodigoDoContrato = boletoDto.meioDePagamento.CodigoDoContrato,
                    Contrato = contrato,
                    DataDePagamento = boletoDto.meioDePagamento.DataDePagamento,
                    FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)boletoDto.meioDePagamento.FormaDePagamentoBanco,
                    ItemDeFormulario = boletoDto.ItemDeFormulario,
                    TotalDoPagamento = boletoDto.meioDePagamento.TotalDoPagamento,
                    TipoDePagamentoBanco = boletoDto.TipoDePagamentoBanco,
                    Projeto = contrato?.Projeto ?? boletoDto.meioDePagamento.Projeto,
                    RestrigirProjeto = contrato?.RestringirProjeto ?? boletoDto.meioDePagamento.RestrigirProjeto,
                    SegmentoDoBoleto = (TipoSegmentoDeBoletoEnum)boletoDto.SegmentoDoBoleto,
                    NumeroDoDocumento = boletoDto.NumeroDoDocumento,
                    Vencimento = boletoDto.DueDate != DateTime.MinValue ? boletoDto.DueDate : boletoDto.DataVencimento,
                    CnpjContribuinte = boletoDto.CnpjContribuinte,
                    CodigoBarras = boletoDto.CodigoBarras,
                    DescontoPorInstrucao = boletoDto.DescontoPorInstrucao,
                    IdentificadorFgts = boletoDto.IdentificadorFgts,
                    LinhaDigitavel = boletoDto.LinhaDigitavel,
                    MesReferencia = boletoDto.DataReferencia,
                    NaoValidarCredito = boletoDto.NaoValidarCredito,
                    PermitirPagaBoletoMultaJuros = boletoDto.PermitirPagaBoletoMultaJuros,
                    Observacao = boletoDto.Observacao,
                    PorcentagemDescontoPorAntecipacao1 = boletoDto.PrcDescAntecip1,
                    PorcentagemDescontoPorAntecipacao2 = boletoDto.PrcDescAntecip2,
                    TipoDePagamento = (TiposDeMeioPagamento)boletoDto.TipoMeioPagamento,
                    TipoDoBoleto = boletoDto.TipoBoleto.To<int>(),
                    ValorDoBoleto = boletoDto.BoeSum,
                    ValorDescontoPorAntecipacao1 = boletoDto.VlDescAntecip1,
                    ValorDescontoPorAntecipacao2 = boletoDto.VlDescAntecip2,
                    BoletoSemValor = boletoDto.meioDePagamento.BoletoSemValor
                };
            }
            // This case does not set Contrato on the result, although the resolved contract still
            // supplies Projeto and RestrigirProjeto.
            case (int)TiposDeMeioPagamento.TributoSemCodigoDeBarras:
            {
                var validator = _service.GetService<IValidator<MeioDePagamentoTributoSemCodigoDeBarra>>();

                return new MeioDePagamentoTributoSemCodigoDeBarra(validator)
                {
                    BeneficiarioDePagamento = boletoDto.BeneficiarioDePagamento,
                    CodigoDoBanco = boletoDto.meioDePagamento.CodigoDoBanco,
                    CodigoDaReceita = boletoDto.CodigoDaReceita,
                    CodigoDoContrato = boletoDto.meioDePagamento.CodigoDoContrato,
                    DataDePagamento = boletoDto.meioDePagamento.DataDePagamento,
                    FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)boletoDto.meioDePagamento.FormaDePagamentoBanco,
                    ItemDeFormulario = boletoDto.ItemDeFormulario,
                    TotalDoPagamento = boletoDto.meioDePagamento.TotalDoPagamento,
                    TipoDePagamentoBanco = boletoDto.TipoDePagamentoBanco,
                    Projeto = contrato?.Projeto ?? boletoDto.meioDePagamento.Projeto,
                    RestrigirProjeto = contrato?.RestringirProjeto ?? boletoDto.meioDePagamento.RestrigirProjeto,
                    SegmentoDoBoleto = (TipoSegmentoDeBoletoEnum)boletoDto.SegmentoDoBoleto,
                    NumeroDoDocumento = boletoDto.NumeroDoDocumento,
                    Vencimento = boletoDto.DataVencimento,
                    CnpjContribuinte = boletoDto.CnpjContribuinte,
                    DataReferencia = boletoDto.DataReferencia,
                    DataVencimento = boletoDto.DataVencimento,
                    DividaAtivaEtiqueta = boletoDto.DividaAtivaEtiqueta,
                    NumeroParcelaNotificacao = boletoDto.NumeroParcelaNotificacao,
                    TipoDeIdentificacaoContribuite = boletoDto.TipoIdentificacaoContribuite,
                    ValorJuro = boletoDto.ValorDeJuros,
                    ValorMulta = boletoDto.ValorDeMulta,
                    ValorOutraEntidade = boletoDto.ValorOutraEntidade,
                    ValorPrincipal = boletoDto.ValorPrincipal,
                };
            }
            // Unlike the other cases, bank, contract code, payment form, date and total come from
            // top-level DTO fields such as CodigoBanco, PmntDate and BoeSum. A null
            // meioDePagamento is tolerated, and RestrigirProjeto then defaults to false. A null
            // QrCodePix becomes an empty string, while LinkUrlPix and TxIdPix pass through as they
            // are.
            case (int)TiposDeMeioPagamento.PixQrCode:
            {
                var validator = _service.GetService<IValidator<MeioDePagamentoPixQrCode>>();

                return new MeioDePagamentoPixQrCode(validator)
                {
                    CodigoDoBanco = boletoDto.CodigoBanco,
                    CodigoDoContrato = boletoDto.CodigoDoContrato,
                    FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)boletoDto.FormaDePagamentoBanco,
                    DataDePagamento = boletoDto.PmntDate,
                    TotalDoPagamento = boletoDto.BoeSum,
                    TipoDePagamentoBanco = boletoDto.TipoDePagamentoBanco,
                    RestrigirProjeto = contrato?.RestringirProjeto ?? boletoDto.meioDePagamento?.RestrigirProjeto ?? false,
                    Projeto = contrato?.Projeto ?? boletoDto.meioDePagamento?.Projeto,
                    ItemDeFormulario = boletoDto.ItemDeFormulario,
                    QrCodePix = boletoDto.QrCodePix ?? "",
                    LinkUrlPix = boletoDto.LinkUrlPix,
                    TxId = boletoDto.TxIdPix,
                    Vencimento = boletoDto.DueDate,
                    TipoDePagamento = (TiposDeMeioPagamento)boletoDto.TipoMeioPagamento,
                    BeneficiarioDePagamento = boletoDto.BeneficiarioDePagamento,
                    CnpjContribuinte = boletoDto.CnpjContribuinte,
                    Contrato = contrato,
                    PermitirPagaBoletoMultaJuros = boletoDto.PermitirPagaBoletoMultaJuros,
                    DescontoPorInstrucao = boletoDto.DescontoPorInstrucao,
                    Observacao = boletoDto.Observacao,
                };
            }
        }
        // Reached for any TipoMeioPagamento outside the handled cases, including 0.
        throw new Exception("Meio Pagamento não implementado");
    }

    /// <summary>
    /// POST endpoint that binds the request body into the DTO, adjusts several of its fields and
    /// echoes it back.
    /// </summary>
    [Route("obterTiposTransferenciaEmLote")]
    [HttpPost]
    public IActionResult ObterTiposTransferenciaEmLote([FromBody] AdministracaoPagamentoBoletoDto previsao)
    {
        // Every failure inside the block becomes a 409 Conflict. That includes any exception from
        // the permission check, a failed service resolution or a duplicate key while building the
        // link dictionary.
        try
        {
            // Stored in the controller field rather than a local, so the permission service stays
            // set on this controller instance after the call.
            _permissao = _service.GetRequiredService<IPermissao>();
            
            _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTrans, TipoDePermissaoEnum.SomenteLeitura, true);

            var contaService = _service.GetRequiredService<ITodasAsContasBancariasDoParceiro>();
            var meioService = _service.GetRequiredService<ITodosOsTiposDeFormasDePagamentoBanco>();
            var vinculoFormaPagtoBancoMeioPagtoService = _service.GetRequiredService<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>();
            var contratoService = _service.GetRequiredService<IServicoDoContrato>();

            // A null supplier account is tolerated further down, where it produces an empty set of
            // bank links instead of a query.
            var apagarContaCliDoForn = contaService.ObterPor(previsao.CodigoContaDoForn); // banco do fornecedor
            var apagarContrato = contratoService.ObterPor(previsao.CodigoDoContrato, comLinha: true);

            // The allowed transfer types depend on both the supplier account and the contract.
            // List order matters, because the first entry becomes the default.
            var tiposDeTransferencias = ObterTiposDeTransferencia(apagarContaCliDoForn, apagarContrato);
            // An empty list gives 0 through the null-conditional fallback.
            var primeiroTipoDeTransferencia = tiposDeTransferencias.FirstOrDefault()?.Codigo ?? 0;

            //garantir que o tipo de transferência seja o 1º elemento da lista
            var contemTipoTransferencia = tiposDeTransferencias.Exists(t => t.Codigo == previsao.TipoTransf);
            // The client's transfer type is kept only if it is in the allowed list; otherwise the
            // first allowed one replaces it. Example: allowed codes 2 and 5 with TipoTransf 9
            // gives 2; TipoTransf 5 stays 5; an empty list gives 0.
            if (!contemTipoTransferencia)
                previsao.TipoTransf = primeiroTipoDeTransferencia.To<int>();

            // Transfer codes 5 and 6 are treated as Pix; every other code, including the 0
            // fallback, maps to plain Transferencia. Example: TipoTransf 6 gives PixTransferencia,
            // and TipoTransf 2 gives Transferencia.
            const int codTransfPixTed = 5;
            const int codTransfPixDoc = 6;
            
            var codTipoDeTransferenciasPixTed = new List<int>() { codTransfPixTed, codTransfPixDoc };
            //verifica se o tipo de transferência pertence ao PixTed/ou PixDoc para continuar o calculo do meio de pagamento
            if (codTipoDeTransferenciasPixTed.Contains(previsao.TipoTransf) && previsao.TipoTransf != 4)
                previsao.TipoMeioPagamento = TiposDeMeioPagamento.PixTransferencia.To<int>();
            else
                previsao.TipoMeioPagamento = TiposDeMeioPagamento.Transferencia.To<int>();

            //lista de filtros a serem passados para filtrar os campos de lançamentos
            var filtros = ContruaListaDeFiltro((TiposDeMeioPagamento)previsao.TipoMeioPagamento, 0, (TiposDeTransferenciaEnum)previsao.TipoTransf);

            //todos os vinculos de um banco especifico
            var vinculoFormaPagtoBancoMeioPagto = apagarContaCliDoForn is null ? new() : vinculoFormaPagtoBancoMeioPagtoService
                .ObterPor(filtros)
                .ToDictionary(c => (int)c.FormaDePagamentoBanco,
                              c => c.Codigo);

            //todos os campos de forma de pagamento e banco
            var todosOsCamposDaFormaDePagamentoBancoComMeioPagamento = meioService.ObterTodos();

            //lista de campos filtrados com base nos vinculos do banco
            var camposFormaDePagamentoBancoComMeioPagamento = todosOsCamposDaFormaDePagamentoBancoComMeioPagamento
                .Where(c => vinculoFormaPagtoBancoMeioPagto.Keys
                .Contains(c.Key))
                .ToList();

            // The link dictionary above is keyed by FormaDePagamentoBanco, so only payment forms
            // linked for the filters survive. With no supplier account it is empty and nothing
            // survives. The first surviving entry, in the order ObterTodos yields them, becomes
            // the default.
            int primeiroMeioDePagamento = camposFormaDePagamentoBancoComMeioPagamento.FirstOrDefault().Key;

            // This overwrites whatever payment form the client sent. TipoTransf, by contrast, is
            // kept while it is still allowed.
            previsao.FormaDePagamentoBanco = primeiroMeioDePagamento;

            // Codes become strings for the combo lists. Payment-form descriptions are the values
            // returned by ObterTodos, and transfer-type descriptions come from Descricao.
            var auxiliares = new AdministracaoPagamentoAuxiliaresMeioPagamento()
            {
                FormaDePagamentoBancos = camposFormaDePagamentoBancoComMeioPagamento
                .Select(f => new DadosParaCombo
                {
                    Codigo = f.Key.ToString(),
                    Descricao = f.Value,
                })
                .ToList(),

                TiposDeTransferencias = tiposDeTransferencias
                .Select(tf => new DadosParaCombo
                {
                    Codigo = tf.Codigo.ToString(),
                    Descricao = tf.Descricao,
                })
                .ToList()
            };
            // The corrected DTO goes back as Extras, so the client receives the adjusted
            // TipoTransf, TipoMeioPagamento and FormaDePagamentoBanco alongside the option lists.
            return Ok(new
            {
                Auxiliares = auxiliares,
                Extras = previsao
            });
        }
        catch (Exception ex)
        {
            // Only the message reaches the client; the exception type and stack trace are dropped.
            return Conflict(new { Mensagem = ex.Message });
        }
    }
}
