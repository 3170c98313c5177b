/*
 * Reconciles one local boleto with what a bank's online collection API returned for a consultation
 * or alteration. The main method switches on the status the bank reported and, for some statuses,
 * also on the boleto's current local status, then copies returned fields, runs settlement through
 * the return service, cancels the boleto, or records an error. Failures and refusals are appended
 * as BoletoExcecao entries to the caller's list rather than thrown, and most paths also write a
 * history entry. PreencherDadosBoletoCasoNecessario copies changed identifiers and reports whether
 * anything changed, so some branches persist only when needed.
 * AtualizarDocumentoDeOrigemSeNecessario pushes a due-date change to the origin installments only
 * after an accepted due-date alteration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;

public partial class ServicoDeBoletoDeCobranca
{
    /// <summary>
    /// Applies a single API result to a single boleto. processoRetorno only shapes history and
    /// error texts, for example "Boleto Consulta Online pela API" when boletoOuPix is "Boleto" and
    /// the default is kept. tipoAlteracao is read only in the Rejeitado or
    /// AguardandoAlteracaoVencimento branch.
    /// </summary>
    private void ProcessarRetornoConsultaOuAlteracaoCobrancaOnlineApi(
        IServicoDeRetornoDeCobranca servicoRetorno,
        List<BoletoExcecao> boletosComExcessao,
        DocumentoCobranca documentoCobranca,
        BoletoDeCobranca boleto,
        IRegistroOnlineCobrancaApi apiCobranca,
        string boletoOuPix,
        IContaCorrenteCobranca contaCorrente,
        ContratoBancario contrato,
        Action<int, int, string> barraProgresso,
        string processoRetorno = "Consulta",
        EnumTipoAlteracaoCobrancaOnline tipoAlteracao = EnumTipoAlteracaoCobrancaOnline.NaoInformado)
    {
        // Each Baixado case carries a guard on the local status. A Baixado result whose local
        // status matches none of the three guards does not throw; it falls through to default and
        // is handled as an error report.
        switch (documentoCobranca.StatusRegistro)
        {
            // The boleto had not been registered yet, so every returned field is copied as is,
            // even empty ones. PreencherDadosBoletoCasoNecessario is not used here because it
            // skips empty values. The local status becomes the bank's status.
            case StatusDeBoletoEnum.Baixado
                when boleto.StatusEnum == StatusDeBoletoEnum.AguardandoAprovacao ||
                     boleto.StatusEnum == StatusDeBoletoEnum.ProntoEnvio:
            {
                boleto.DataVencimento = documentoCobranca.DataVencimento;
                boleto.StatusEnum = documentoCobranca.StatusRegistro;
                boleto.NossoNumero = documentoCobranca.NossoNumero;
                boleto.QrCodePix = documentoCobranca.QrCodePix;
                boleto.LinkUrlPix = documentoCobranca.LinkUrlPix;
                boleto.TxIdPix = documentoCobranca.TxIdPix;
                boleto.ChaveBoletoApi = documentoCobranca.ChaveBoletoApi;

                // The digitable line is replaced only when the API is configured to allow barcode
                // updates; otherwise the locally generated one is kept.
                if (apiCobranca.HabilitaAtualizarCodigoDeBarras)
                    boleto.LinhaDigitavel = documentoCobranca.LinhaDigitavel;

                // Request and response JSON are overwritten only when the API returned them, so
                // earlier payloads survive a call that produced none.
                if (!string.IsNullOrEmpty(documentoCobranca.JsonEnviadoNaApi))
                    boleto.JsonEnviadoNaApi = documentoCobranca.JsonEnviadoNaApi;
                if (!string.IsNullOrEmpty(documentoCobranca.JsonRetornoApi))
                    boleto.JsonRetornoApi = documentoCobranca.JsonRetornoApi;

                GerarHistoricoBoleto(boleto.ParaLista(), false,
                    boletoOuPix + " " + processoRetorno + " Online pela API", null);

                // Passes the status that was just copied, so the stored status follows the bank's
                // Baixado.
                AtualizarStatusBoleto(boleto.ParaLista(), boleto.StatusEnum, false, "Atualização manual do Status da Cobrança");

                break;
            }
            // The boleto is already closed locally, so its status is left alone. Only identifiers
            // are refreshed, and the boleto is saved only when at least one of them changed. The
            // history entry is written on every call.
            case StatusDeBoletoEnum.Baixado
                when boleto.StatusEnum == StatusDeBoletoEnum.Baixado ||
                     boleto.StatusEnum == StatusDeBoletoEnum.BaixaEmCartorio:
            {
                var atualizadoSucesso = PreencherDadosBoletoCasoNecessario(documentoCobranca, boleto, apiCobranca);

                if (atualizadoSucesso)
                {
                    this.Atualizar(boleto.ParaLista());
                }
                GerarHistoricoBoleto(boleto.ParaLista(), false,
                    boletoOuPix + " " + processoRetorno + " Online pela API", null);

                break;
            }
            // The bank reports Baixado for a boleto that was rejected or waiting for a due-date
            // change. Its status is replaced, and the first bank error, or null if there is none,
            // becomes the history text.
            case StatusDeBoletoEnum.Baixado
                when boleto.StatusEnum == StatusDeBoletoEnum.Rejeitado ||
                     boleto.StatusEnum == StatusDeBoletoEnum.AguardandoAlteracaoVencimento:
            {
                // The prior status must be captured before it is overwritten, because
                // AtualizarDocumentoDeOrigemSeNecessario uses it to tell a rejection apart from a
                // pending due-date change.
                var statusAnterior = boleto.StatusEnum;

                boleto.StatusEnum = documentoCobranca.StatusRegistro;

                if (!string.IsNullOrEmpty(documentoCobranca.JsonEnviadoNaApi))
                    boleto.JsonEnviadoNaApi = documentoCobranca.JsonEnviadoNaApi;
                if (!string.IsNullOrEmpty(documentoCobranca.JsonRetornoApi))
                    boleto.JsonRetornoApi = documentoCobranca.JsonRetornoApi;
                GerarHistoricoBoleto(boleto.ParaLista(), false,
                    documentoCobranca.ErrosRegistro.FirstOrDefault(), null);

                AtualizarStatusBoleto(boleto.ParaLista(), boleto.StatusEnum, false, "Atualização manual do Status da Cobrança");

                AtualizarDocumentoDeOrigemSeNecessario(contrato, boleto, statusAnterior, tipoAlteracao);

                break;
            }
            // Scheduled settlement has its own handler and gets no status guard here.
            case StatusDeBoletoEnum.LiquidacaoAgendada:
            {
                ProcessarRetornoLiquidacaoAgendada(documentoCobranca, boleto, apiCobranca, boletoOuPix, processoRetorno);
                break;
            }
            case StatusDeBoletoEnum.Liquidado:
            {
                // Statuses that already close the boleto. A boleto in any of them is refused, not
                // settled a second time. The same list is repeated in the BaixaEmCartorio,
                // BaixaNoCartao and Cancelado branches.
                var validaStatusBoletoLiquidado = new List<StatusDeBoletoEnum>()
                {
                    StatusDeBoletoEnum.Liquidado,
                    StatusDeBoletoEnum.LiquidadoCompe,
                    StatusDeBoletoEnum.LancadoCartorio,
                    StatusDeBoletoEnum.BaixaEmCartorio,
                    StatusDeBoletoEnum.BaixaNoCartao,
                    StatusDeBoletoEnum.Cancelado
                };

                if (validaStatusBoletoLiquidado.Contains(boleto.StatusEnum))
                {
                    var erros = $"Erro: [{boletoOuPix} com status {boleto.StatusEnum.GetDescription()} não pode ser Liquidado] pela {processoRetorno} online do {boletoOuPix}".MaxLength(400);

                    // The refusal is only reported. The boleto is neither changed nor saved.
                    boletosComExcessao.AddRange(ObterBoletosExcecao([boleto], null, erros));
                    GerarHistoricoBoleto([boleto], false, erros);

                    break;
                }
                else
                {

                    // Clears any earlier error first, so that a successful run saves the boleto
                    // with no error text.
                    boleto.ErroProcessamentoOnLine = string.Empty;

                    var boletos = new List<BoletoDeCobranca>() { boleto };
                    // Keeps the status from before settlement so the catch block can put it back.
                    var statusBoleto = boleto.StatusEnum;

                    try
                    {
                        // The return value is ignored here because Atualizar runs at the end of
                        // this path whatever the outcome.
                        PreencherDadosBoletoCasoNecessario(documentoCobranca, boleto, apiCobranca);

                        if (!string.IsNullOrEmpty(documentoCobranca.JsonRetornoApi))
                        {
                            // Credit and occurrence dates are parsed from dd/MM/yyyy strings only
                            // when the API sent a response body.
                            boleto.DataCredito = documentoCobranca.OcorrenciaCobranca.DataCredito.ConverteStringParaData("dd/MM/yyyy");
                            boleto.DataOcorrencia = documentoCobranca.OcorrenciaCobranca.DataOcorrencia.ConverteStringParaData("dd/MM/yyyy");
                        }


                        // The return service settles the boleto against the account and contract.
                        // Any exception it throws sends control to the catch block, so the status
                        // below is set only after it finishes.
                        servicoRetorno.ProcessarBaixaBoleto(
                            conta: contaCorrente,
                            boletoDeCobrancas: boletos,
                            ocorrenciaCobranca: documentoCobranca.OcorrenciaCobranca,
                            contratoBancario: contrato,
                            barraDeProgresso: barraProgresso);

                        //se processados ok atualiza o status do boleto
                        boleto.StatusEnum = StatusDeBoletoEnum.Liquidado;

                        GerarHistoricoBoleto(boletos, false,
                            $"Liquidação de {boletoOuPix} pela {processoRetorno} Online da API");

                        Atualizar(boletos);
                    }
                    catch (Exception ex)
                    {
                        // The exception is reported to the caller and logged in history. The
                        // boleto is then saved with its previous status and the exception message,
                        // so it can be reprocessed later.
                        boletosComExcessao.AddRange(ObterBoletosExcecao([boleto], ex, null));

                        GerarHistoricoBoleto(boletos, false,
                            $"Erro [{ex.Message}] ao processar a liquidação do {boletoOuPix} pela {processoRetorno} Online da API");

                        boletos.ForEach(b =>
                        {
                            b.StatusEnum = statusBoleto;
                            b.ErroProcessamentoOnLine = ex.Message;
                        });

                        Atualizar(boletos);
                    }

                    break;
                }
            }
            // Same flow as the Liquidado branch, but no credit or occurrence dates are parsed, and
            // on success the final status is BaixaEmCartorio.
            case StatusDeBoletoEnum.BaixaEmCartorio:
            {
                var validaStatusBoletoLiquidado = new List<StatusDeBoletoEnum>()
                {
                    StatusDeBoletoEnum.Liquidado,
                    StatusDeBoletoEnum.LiquidadoCompe,
                    StatusDeBoletoEnum.LancadoCartorio,
                    StatusDeBoletoEnum.BaixaEmCartorio,
                    StatusDeBoletoEnum.BaixaNoCartao,
                    StatusDeBoletoEnum.Cancelado
                };

                if (validaStatusBoletoLiquidado.Contains(boleto.StatusEnum))
                {
                    var erros = $"Erro: [{boletoOuPix} com status {boleto.StatusEnum.GetDescription()} não pode ser Liquidado em cartório] pela {processoRetorno} online do {boletoOuPix}".MaxLength(400);

                    boletosComExcessao.AddRange(ObterBoletosExcecao([boleto], null, erros));
                    GerarHistoricoBoleto([boleto], false, erros);

                    break;
                }
                else
                {

                    boleto.ErroProcessamentoOnLine = string.Empty;

                    var boletos = new List<BoletoDeCobranca>() { boleto };
                    var statusBoleto = boleto.StatusEnum;

                    try
                    {
                        PreencherDadosBoletoCasoNecessario(documentoCobranca, boleto, apiCobranca);

                        servicoRetorno.ProcessarBaixaBoleto(
                            conta: contaCorrente,
                            boletoDeCobrancas: boletos,
                            ocorrenciaCobranca: documentoCobranca.OcorrenciaCobranca,
                            contratoBancario: contrato,
                            barraDeProgresso: barraProgresso);

                        //se processados ok atualiza o status do boleto
                        boleto.StatusEnum = StatusDeBoletoEnum.BaixaEmCartorio;

                        GerarHistoricoBoleto(boletos, false,
                            $"Liquidação de {boletoOuPix} pela {processoRetorno} Online da API");

                        Atualizar(boletos);
                    }
                    catch (Exception ex)
                    {
                        boletosComExcessao.AddRange(ObterBoletosExcecao([boleto], ex, null));

                        GerarHistoricoBoleto(boletos, false,
                            $"Erro [{ex.Message}] ao processar a liquidação do {boletoOuPix} pela {processoRetorno} Online da API");

                        boletos.ForEach(b =>
                        {
                            b.StatusEnum = statusBoleto;
                            b.ErroProcessamentoOnLine = ex.Message;
                        });

                        Atualizar(boletos);
                    }

                    break;
                }
            }
            // Same flow as the Liquidado branch, plus a required card number, and on success the
            // final status is BaixaNoCartao.
            case StatusDeBoletoEnum.BaixaNoCartao:
            {
                var validaStatusBoletoLiquidado = new List<StatusDeBoletoEnum>()
                {
                    StatusDeBoletoEnum.Liquidado,
                    StatusDeBoletoEnum.LiquidadoCompe,
                    StatusDeBoletoEnum.LancadoCartorio,
                    StatusDeBoletoEnum.BaixaEmCartorio,
                    StatusDeBoletoEnum.BaixaNoCartao,
                    StatusDeBoletoEnum.Cancelado
                };

                if (validaStatusBoletoLiquidado.Contains(boleto.StatusEnum))
                {
                    var erros = $"Erro: [{boletoOuPix} com status {boleto.StatusEnum.GetDescription()} não pode ser Liquidado] pela {processoRetorno} online do {boletoOuPix}".MaxLength(400);

                    boletosComExcessao.AddRange(ObterBoletosExcecao([boleto], null, erros));
                    GerarHistoricoBoleto([boleto], false, erros);

                    break;
                }
                else
                {

                    boleto.ErroProcessamentoOnLine = string.Empty;

                    var boletos = new List<BoletoDeCobranca>() { boleto };
                    var statusBoleto = boleto.StatusEnum;

                    try
                    {
                        PreencherDadosBoletoCasoNecessario(documentoCobranca, boleto, apiCobranca);


                        // With no card number the boleto cannot be settled by card. The return
                        // leaves the whole method, so neither the catch block nor Atualizar runs
                        // and nothing is saved on this path.
                        if (string.IsNullOrEmpty(documentoCobranca.OcorrenciaCobranca.OcorrenciaCobrancaCartao.NumeroDoCartao))
                        {
                            var erro = $"Erro: [O número do cartão do não pode ser em branco ou nulo] pela  {processoRetorno} online do {boletoOuPix}";
                            boletosComExcessao.AddRange(ObterBoletosExcecao([boleto], null, erro));
                            GerarHistoricoBoleto([boleto], false, erro);
                            return;
                        }


                        servicoRetorno.ProcessarBaixaBoleto(
                            conta: contaCorrente,
                            boletoDeCobrancas: boletos,
                            ocorrenciaCobranca: documentoCobranca.OcorrenciaCobranca,
                            contratoBancario: contrato,
                            barraDeProgresso: barraProgresso);

                        //se processados ok atualiza o status do boleto
                        boleto.StatusEnum = StatusDeBoletoEnum.BaixaNoCartao;

                        GerarHistoricoBoleto(boletos, false,
                            $"Liquidação de {boletoOuPix} pela {processoRetorno} Online da API");

                        Atualizar(boletos);
                    }
                    catch (Exception ex)
                    {
                        boletosComExcessao.AddRange(ObterBoletosExcecao([boleto], ex, null));

                        GerarHistoricoBoleto(boletos, false,
                            $"Erro [{ex.Message}] ao processar a liquidação do {boletoOuPix} pela {processoRetorno} Online da API");

                        boletos.ForEach(b =>
                        {
                            b.StatusEnum = statusBoleto;
                            b.ErroProcessamentoOnLine = ex.Message;
                        });

                        Atualizar(boletos);
                    }

                    break;
                }
            }
            // Método Cancelar
            case StatusDeBoletoEnum.Cancelado:
            {
                // Statuses that cannot be cancelled: settled, sent to the notary's office, or
                // already cancelled.
                var validaCancelamento = new List<StatusDeBoletoEnum>()
                {
                    StatusDeBoletoEnum.Liquidado,
                    StatusDeBoletoEnum.LiquidadoCompe,
                    StatusDeBoletoEnum.LancadoCartorio,
                    StatusDeBoletoEnum.BaixaEmCartorio,
                    StatusDeBoletoEnum.BaixaNoCartao,
                    StatusDeBoletoEnum.Cancelado
                };

                // The request JSON is copied before the status check, so it reaches the in-memory
                // boleto whether or not the cancellation is accepted.
                if (!string.IsNullOrEmpty(documentoCobranca.JsonEnviadoNaApi))
                    boleto.JsonEnviadoNaApi = documentoCobranca.JsonEnviadoNaApi;

                if (validaCancelamento.Contains(boleto.StatusEnum))
                {
                    var erros = $"Erro: [{boletoOuPix} com status {boleto.StatusEnum.GetDescription()} não pode ser cancelado] pela {processoRetorno} online do {boletoOuPix}".MaxLength(400);

                    boletosComExcessao.AddRange(ObterBoletosExcecao([boleto], null, erros));
                    GerarHistoricoBoleto([boleto], false, erros);

                    break;
                }
                else
                {
                    // Cancels through the boleto repository by code, using the first bank error,
                    // or null, as the reason. The in-memory status is then set to match.
                    _todosOsBoletosDeCobranca.Cancelar([boleto.Codigo], documentoCobranca.ErrosRegistro.FirstOrDefault());

                    boleto.StatusEnum = StatusDeBoletoEnum.Cancelado;

                    GerarHistoricoBoleto([boleto], false, documentoCobranca.ErrosRegistro.FirstOrDefault());
                }

                break;
            }

            // The bank rejected the request. Its status and both JSON payloads are copied
            // unconditionally, even when empty, and every error is joined with commas. For
            // example, errors A and B with "Consulta" and "Boleto" give "Erro: [A,B] no(a)
            // Consulta online do Boleto".
            case StatusDeBoletoEnum.Rejeitado:
            {
                boleto.StatusEnum = documentoCobranca.StatusRegistro;

                var erro = string.Join(",", documentoCobranca.ErrosRegistro.Select(x => x));

                var erros = $"Erro: [{erro}] no(a) {processoRetorno} online do {boletoOuPix}".MaxLength(400);

                boleto.JsonEnviadoNaApi = documentoCobranca.JsonEnviadoNaApi;
                boleto.JsonRetornoApi = documentoCobranca.JsonRetornoApi;

                GerarHistoricoBoleto([boleto], false, erros);

                //salva o documento para que proximo atualiza consiga pegar os campos atualizados
                AtualizarStatusBoleto([boleto], boleto.StatusEnum, false, "Atualização manual do Status da Cobrança");

                // Rejections are always reported to the caller, even when the bank sent no error
                // text.
                var boletosComEcessao = ObterBoletosExcecao([boleto], null, erros);
                boletosComExcessao.AddRange(boletosComEcessao);

                break;
            }

            // The registration was confirmed. Identifiers are refreshed, and the history always
            // gets a line: the success text, or the joined errors when the bank sent any alongside
            // the confirmation.
            case StatusDeBoletoEnum.Confirmado:
            {
                var atualizadoSucesso = PreencherDadosBoletoCasoNecessario(documentoCobranca, boleto, apiCobranca);

                var descricao = boletoOuPix + " " + processoRetorno + " Online pela API";

                if (documentoCobranca.ErrosRegistro.Any())
                {
                    var erro = string.Join(",", documentoCobranca.ErrosRegistro.Select(x => x));
                    descricao = $"Erro: [{erro}] no(a) {processoRetorno} online do {boletoOuPix}".MaxLength(400);

                    // Errors sent with a confirmation are still reported to the caller, but the
                    // boleto's status is not changed.
                    var boletosComEcessao = ObterBoletosExcecao([boleto], null, descricao);
                    boletosComExcessao.AddRange(boletosComEcessao);
                }
                GerarHistoricoBoleto([boleto], false, descricao);

                // Saved only when PreencherDadosBoletoCasoNecessario reported a change.
                if (atualizadoSucesso)
                    this.Atualizar(boleto.ParaLista());

                break;
            }
            // Handles every status not matched above, including Baixado with an unmatched local
            // status. JSON is copied unconditionally and history is written before the error
            // check.
            default:
            {
                var _erros = string.Join(",", documentoCobranca.ErrosRegistro.Select(x => x));
                var _errosFinal = $"Erro: [{_erros}] no(a) {processoRetorno} online do {boletoOuPix}".MaxLength(400);

                boleto.JsonEnviadoNaApi = documentoCobranca.JsonEnviadoNaApi;
                boleto.JsonRetornoApi = documentoCobranca.JsonRetornoApi;
                GerarHistoricoBoleto([boleto], false, _errosFinal);


                // _erros is the joined string, so Any() is true only when it has characters. With
                // no bank errors nothing is reported to the caller.
                if (!_erros.Any()) break;

                var boletosComEcessao = ObterBoletosExcecao([boleto], null, _errosFinal);
                boletosComExcessao.AddRange(boletosComEcessao);

                break;
            }
        }
    }

    /// <summary>
    /// Copies each identifier from the API result only when it differs and is not empty, so a blank
    /// field in the response never wipes a stored value. For example, an empty NossoNumero keeps
    /// the local one. Returns whether any copy happened.
    /// </summary>
    private bool PreencherDadosBoletoCasoNecessario(DocumentoCobranca documentoCobranca, BoletoDeCobranca boleto,
        IRegistroOnlineCobrancaApi apiCobranca)
    {
        bool atualizadoSucesso = false;

        if (boleto.NossoNumero != documentoCobranca.NossoNumero &&
            !string.IsNullOrEmpty(documentoCobranca.NossoNumero))
        {
            boleto.NossoNumero = documentoCobranca.NossoNumero;
            atualizadoSucesso = true;
        }

        if (boleto.QrCodePix != documentoCobranca.QrCodePix &&
            !string.IsNullOrEmpty(documentoCobranca.QrCodePix))
        {
            boleto.QrCodePix = documentoCobranca.QrCodePix;
            atualizadoSucesso = true;
        }

        if (boleto.LinkUrlPix != documentoCobranca.LinkUrlPix &&
            !string.IsNullOrEmpty(documentoCobranca.LinkUrlPix))
        {
            boleto.LinkUrlPix = documentoCobranca.LinkUrlPix;
            atualizadoSucesso = true;
        }

        if (boleto.TxIdPix != documentoCobranca.TxIdPix &&
            !string.IsNullOrEmpty(documentoCobranca.TxIdPix))
        {
            boleto.TxIdPix = documentoCobranca.TxIdPix;
            atualizadoSucesso = true;
        }

        if (boleto.ChaveBoletoApi != documentoCobranca.ChaveBoletoApi &&
            !string.IsNullOrEmpty(documentoCobranca.ChaveBoletoApi))
        {
            boleto.ChaveBoletoApi = documentoCobranca.ChaveBoletoApi;
            atualizadoSucesso = true;
        }

        // DateTime.MinValue is treated as "no due date returned".
        if (boleto.DataVencimento != documentoCobranca.DataVencimento &&
            documentoCobranca.DataVencimento != DateTime.MinValue)
        {
            boleto.DataVencimento = documentoCobranca.DataVencimento;
            atualizadoSucesso = true;
        }

        // While barcode updates are enabled, the digitable line is copied and counted as a change
        // even if it is identical, so the method then always returns true.
        if (apiCobranca.HabilitaAtualizarCodigoDeBarras)
        {
            boleto.LinhaDigitavel = documentoCobranca.LinhaDigitavel;
            atualizadoSucesso = true;
        }

        // JSON payloads are refreshed when present, but they do not count as a change and do not
        // make the method return true.
        if (!string.IsNullOrEmpty(documentoCobranca.JsonEnviadoNaApi))
            boleto.JsonEnviadoNaApi = documentoCobranca.JsonEnviadoNaApi;
        if (!string.IsNullOrEmpty(documentoCobranca.JsonRetornoApi))
            boleto.JsonRetornoApi = documentoCobranca.JsonRetornoApi;

        return atualizadoSucesso;
    }

    /// <summary>
    /// Propagates a new due date to the origin document or installments. This happens only when an
    /// accepted due-date alteration is being processed and the contract allows it.
    /// </summary>
    private void AtualizarDocumentoDeOrigemSeNecessario(ContratoBancario contrato,
                                                        BoletoDeCobranca boleto, StatusDeBoletoEnum boletoStatusOrigem,
                                                        EnumTipoAlteracaoCobrancaOnline tipoAlteracao)
    {

        // The caller passes either Rejeitado or AguardandoAlteracaoVencimento, so in practice only
        // a boleto that was waiting for a due-date change gets past this check.
        if (boletoStatusOrigem == StatusDeBoletoEnum.Rejeitado)
            return;

        if (tipoAlteracao != EnumTipoAlteracaoCobrancaOnline.AlteracaoVencimento)
            return;

        // Requires a contract remittance action whose status equals AguardandoAlteracaoVencimento,
        // compared as an int, and whose AlteraCampo flag is set.
        var contratoPermiteAlteracaoParaPendente =
                     contrato.AcoesDaRemessa.Any(x =>
                         x.Status == (int)StatusDeBoletoEnum.AguardandoAlteracaoVencimento
                         && x.AlteraCampo);

        if (!contratoPermiteAlteracaoParaPendente)
            return;

        var documentosOuParcelas = ObterDocumentoOuParcela(boleto);

        // Updates the installment due dates for the contract's local company with the documents
        // resolved from the boleto.
        _todasAsParcelasDosDocumentosDoSap.AtualizarVencimentoDasParcelas(contrato.EmpresaLocal,
            documentosOuParcelas, false);
    }
}
