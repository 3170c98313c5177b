/*
 * Three POST endpoints for payment administration, each resolving its services from _service per
 * request, checking a permission first and turning any uncaught exception into a 409 Conflict
 * carrying the message. One prepares a manual-payment form from the selected installments. The
 * other two work on a single forecast (Boleto) that carries a Pix QR code.
 * ValidarEPreencherDadosPixQrCode parses the QR code and fills the forecast's bank code, dates,
 * TxId, link and amount. ValidarPixQrCodeEmLote copies those same forecast fields into the Pix
 * payment means, validates it and records the outcome on the forecast. Both Pix endpoints build
 * the payment means through ObterMeioPagamentoDe and finish with PreencherCombosPrevisoes on a
 * one-item list.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Pagamentos;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.PagamentosManual;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Tipos;
using log4net;
using log4net.Core;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.WebSockets;
using System.Transactions;
using TortaRia.Web.API.ViewModels;


namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoController : AppController
    {
        /// <summary>
        /// Returns a PagamentoManual preset to EfetuarPagamento with a suggested payment date,
        /// together with combo data for company accounts, form items and banks, and the three
        /// manual payment types the client can choose from.
        /// </summary>
        [Route("obterDadosAuxiliaresPagamentoManual")]
        [HttpPost]
        public IActionResult ObterDadosAuxiliaresPagamentoManual([FromBody] List<Parcela> parcelas)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                // The result of TemPermisssao is not read here, so a denied permission only stops
                // the request if the call throws, which then ends in the Conflict below.
                _permissao?.TemPermisssao(Seguranca.PagamentoAdmPagamentoBaixarPagamentoManual, TipoDePermissaoEnum.Completa);

                ITodosOsBancos todosOsBancos = _service.GetRequiredService<ITodosOsBancos>();
                ITodasAsContasBancariasDaEmpresa iTodasAsContasBancariasDaEmpresa = _service.GetRequiredService<ITodasAsContasBancariasDaEmpresa>();

                // Null repository results become empty lists, so the Insert and Select calls
                // further down always have a list to work on.
                List<Banco> listaDeBancos = todosOsBancos?.ObterTodos() ?? new List<Banco>();
                List<ContaBancariaDaEmpresa> listaDeContasBancarias = iTodasAsContasBancariasDaEmpresa?.ObterTodas() ?? new List<ContaBancariaDaEmpresa>();

                var empresaConectada = _service.GetRequiredService<IEmpresaDoSapConectada>();
                var servicoDePagamento = _service.GetRequiredService<IServicoDePagamento>();

                //Itens do Formulario
                var listaItensFormulario = _service.GetRequiredService<ITodosOsSboItensDeFormulario>().ObterTodos();
                if (listaItensFormulario == null) listaItensFormulario = new List<SboItensDeFormulario>();

                // A "Não Informado" entry with a default Codigo is put at index 0, so the
                // form-item combo offers a no-selection option first.
                listaItensFormulario.Insert(0, new SboItensDeFormulario()
                {
                    Descricao = "Não Informado",
                });


                //Verificar a última data de pagamento da parcela mais atual
                var parcelaMaisRecente = parcelas?.OrderByDescending(c => c.DataVencimento)?.FirstOrDefault();
                DateTime dataDoPagamento = DateTime.Today;

                if (parcelaMaisRecente != null)
                {
                    // A payment date counts only when it is not MinValue. Example: newest
                    // installment due on the 10th with DataPagamento MinValue gives the 10th; with
                    // DataPagamento on the 8th it gives the 8th.
                    dataDoPagamento = (parcelaMaisRecente?.DataPagamento != null && parcelaMaisRecente?.DataPagamento != DateTime.MinValue) ? parcelaMaisRecente.DataPagamento : parcelaMaisRecente.DataVencimento;
                }

                // Blank bank entry at the top of the bank combo, acting as the empty choice.
                listaDeBancos.Insert(0, new Banco()
                {
                    Codigo = string.Empty,
                    Nome = string.Empty

                });

                // A null request body is replaced by an empty installment list, so the client
                // always receives a list.
                PagamentoManual pagamentoManual = new PagamentoManual()
                {
                    Parcelas = parcelas ?? new List<Parcela>(),
                    TipoDePagamentoManualEnum = TipoDePagamentoManualEnum.EfetuarPagamento,
                    DataPagamento = dataDoPagamento,
                };

                // Account entries carry the account number twice, as a string Key and as the raw
                // Value, plus the bank code so the client can match accounts to banks.
                var dadosAuxiliares = new
                {
                    ListaDeContasBancarias = listaDeContasBancarias.Select(c => new { Key = c.NumeroDaConta.ToString(), Value = c.NumeroDaConta, codigoDoBanco = c.CodigoDoBanco })?.ToList(),
                    ListaDeItensFormulario = listaItensFormulario.Select(c => new DadosParaCombo() { Codigo = c.Codigo.ToString(), Descricao = c.Descricao })?.ToList(),
                    ListaDeBancos = listaDeBancos.Select(b => new DadosParaCombo() { Codigo = b.Codigo, Descricao = b.Nome })?.ToList()
                };

                // dataDoVencimento is sent with the same value as dataDoPagamento.
                return Ok(new
                {
                    PagamentoManual = pagamentoManual,
                    DadosAuxiliares = dadosAuxiliares,
                    Avisos = new
                    {
                        dataDoPagamento = dataDoPagamento,
                        dataDoVencimento = dataDoPagamento,
                        TiposDePagamentoManual = new
                        {
                            EfetuarPagamento = TipoDePagamentoManualEnum.EfetuarPagamento,
                            EstornarPagamento = TipoDePagamentoManualEnum.EstornarPagamento,
                            CancelarPagamento = TipoDePagamentoManualEnum.CancelarPagamento,
                        },
                        Mensagem = string.Empty,
                    }
                });
            }
            catch (Exception exc)
            {
                // Unlike the two Pix endpoints, this Conflict response also includes the stack
                // trace.
                return Conflict(new { Mensagem = exc.Message, StackTrace = exc.StackTrace });
            }
        }
    
        /// <summary>
        /// Validates one forecast of a Pix QR code batch. Validation failures do not produce a
        /// Conflict; they are written to BoletoEhValido and LogValidacao and returned with 200.
        /// </summary>
        [Route("validarPixQrCodeEmLote")]
        [HttpPost]
        public IActionResult ValidarPixQrCodeEmLote([FromBody] AdministracaoPagamentoPrevisaoLoteDto previsaoLoteDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTransL, TipoDePermissaoEnum.Completa);

                var servicoDoContrato = _service.GetRequiredService<IServicoDoContrato>();
                var servicoDePagamento = _service.GetService<IServicoDePagamento>();

                //Boleto - Meio de Pagamento
                var previsao = previsaoLoteDto.Previsao;
                // The payment means is built from a fresh AdministracaoPagamentoBoletoDto copied
                // from the forecast; its runtime type decides whether the Pix branch below runs at
                // all.
                previsao.MeioDePagamento = ObterMeioPagamentoDe(new AdministracaoPagamentoBoletoDto().CopyPropertiesFrom(previsao));

                //Parametros informados pelo usuário para a validação
                var parametroParaPixQrCodeEmLote = previsaoLoteDto.ParametroParaPixQrCodeEmLote;

                // Inner try: anything thrown while validating is turned into a validation log on
                // the forecast instead of leaving the endpoint.
                try
                {
                    // An empty QR code is reported through the inner catch, so LogValidacao reads
                    // "QrCode do Pix Inválido!".
                    if (string.IsNullOrEmpty(previsao.QrCodePix))
                        throw new Exception("QrCode do Pix Inválido!");

                    // When the payment means is not a MeioDePagamentoPixQrCode, nothing is
                    // validated and BoletoEhValido keeps the value sent by the client.
                    if (previsao.MeioDePagamento is MeioDePagamentoPixQrCode meioDePagamentoPix)
                    {
                        previsao.Contrato = meioDePagamentoPix.Contrato;
                        // When fines and interest may be paid, the total is recomputed from the
                        // installments, e.g. 100.00 + 50.25 gives BoeSum 150.25, which is then
                        // copied into TotalDoPagamento.
                        if (previsao.PermitirPagaBoletoMultaJuros)
                            previsao.BoeSum = previsao.Parcelas.Sum(c => c.TotalDoPagamento);
                        meioDePagamentoPix.CodigoDoBanco = previsao.BPBankCod;
                        meioDePagamentoPix.Vencimento = previsao.DueDate;
                        meioDePagamentoPix.DataDePagamento = previsao.PmntDate;
                        meioDePagamentoPix.SegmentoDoBoleto = (TipoSegmentoDeBoletoEnum)previsao.SegmentoDoBoleto;
                        meioDePagamentoPix.FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)previsao.FormaDePagamentoBanco;
                        meioDePagamentoPix.CodigoDoContrato = previsao.CodigoDoContrato;
                        meioDePagamentoPix.CodigoDaReceita = previsao.CodigoDaReceita;
                        meioDePagamentoPix.DescontoPorInstrucao = previsao.DescontoPorInstrucao;
                        meioDePagamentoPix.QrCodePix = previsao.QrCodePix;
                        // Falls back to the Pix key when the QR code carried no link URL.
                        meioDePagamentoPix.LinkUrlPix = !string.IsNullOrEmpty(previsao.LinkUrlPix) ? previsao.LinkUrlPix : previsao.ChavePix;
                        meioDePagamentoPix.TxId = previsao.TxIdPix;
                        meioDePagamentoPix.ItemDeFormulario = previsao.ItemDeFormulario;
                        meioDePagamentoPix.Observacao = previsao.Observacao;
                        meioDePagamentoPix.TipoDePagamento = previsao.TipoMeioPagamentoEnum;
                        meioDePagamentoPix.TotalDoPagamento = previsao.BoeSum;
                        meioDePagamentoPix.BeneficiarioDePagamento = previsao.BeneficiarioDePagamento;
                        meioDePagamentoPix.PermitirPagaBoletoMultaJuros = previsao.PermitirPagaBoletoMultaJuros;

                        // Installment values are checked against the Pix first, then the payment
                        // means' own validation runs; an exception from either goes to the catch.
                        servicoDePagamento.ValidarValorDasParcelasDoPixQrCode(previsao.Parcelas, meioDePagamentoPix);
                        meioDePagamentoPix.ValidateAndThrow();

                        // The forecast is marked valid by default, and a partner credit overrides
                        // that unless the client chose not to validate credit.
                        previsao.BoletoEhValido = true;
                        previsao.LogValidacao = "";
                        if (previsao.ParceiroTemCredito && !previsao.NaoValidarCredito)
                        {
                            previsao.BoletoEhValido = false;
                            previsao.LogValidacao = previsao.ParceiroTemCreditoMensagem;
                        }

                        // The branch default contract is applied only when the batch parameter
                        // asks for it and the forecast has no contract code (0).
                        if (parametroParaPixQrCodeEmLote.PagarNoContratoPadraoDaFilial && previsao.CodigoDoContrato == 0)
                        {
                            servicoDePagamento.ValidarEPreencherLogParaContratoPadraoFilial(parametroParaPixQrCodeEmLote.PagarNoContratoPadraoDaFilial, previsao); 
                        }

                        previsao.MeioDePagamento = meioDePagamentoPix;
                    }
                }
                catch (Exception ex)
                {
                    previsao.BoletoEhValido = false;
                    // The "Validation failed: " prefix and line breaks are removed so the log fits
                    // on one line.
                    previsao.LogValidacao = ex.Message.Replace("Validation failed: ", "").Replace("\n", " ").Replace("\r", " ");
                    if (previsao.ParceiroTemCredito && !previsao.NaoValidarCredito)
                    {
                        // The credit message is appended after a comma to the validation error
                        // instead of replacing it.
                        previsao.LogValidacao += ", " + previsao.ParceiroTemCreditoMensagem;
                    }

                    // Same default-contract handling as in the success path, so the contract log
                    // is filled whether or not validation passed.
                    if (parametroParaPixQrCodeEmLote.PagarNoContratoPadraoDaFilial && previsao.CodigoDoContrato == 0)
                    {
                        servicoDePagamento.ValidarEPreencherLogParaContratoPadraoFilial(parametroParaPixQrCodeEmLote.PagarNoContratoPadraoDaFilial, previsao); 
                    }
                }

                // Combos are filled for valid and invalid forecasts alike before the forecast is
                // returned.
                servicoDePagamento.PreencherCombosPrevisoes(new List<Boleto>() { previsao }, true);
                return Ok(new
                {
                    PrevisaoLote = previsao,
                });
            }
            catch (Exception exc)
            {
                // Reached only for errors outside the inner try, such as service resolution, the
                // permission check or a missing forecast in the body.
                return Conflict(new { Mensagem = exc.Message });
            }
        }

        /// <summary>
        /// Parses the forecast's Pix QR code and fills the forecast from it: contract, beneficiary,
        /// bank, link, TxId, dates, amount and bank payment form. It returns the forecast with
        /// combo data and flags that tell the client what the QR code lacked.
        /// </summary>
        [Route("validarEPreencherDadosPixQrCode")]
        [HttpPost]
        public IActionResult ValidarEPreencherDadosPixQrCode([FromBody] AdministracaoPagamentoPrevisaoLoteDto previsaoLoteDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTransL, TipoDePermissaoEnum.Completa);

                var servicoDoContrato = _service.GetRequiredService<IServicoDoContrato>();
                var servicoDeFormasDePagamentoBanco = _service.GetRequiredService<ITodosOsTiposDeFormasDePagamentoBanco>();
                var todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento = _service.GetRequiredService<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>();
                DetalheDaEmpresa detalheDaEmpresa = _service.GetRequiredService<IDetalhesDaEmpresa>().Obter();
                ITodosOsEnumeradores todosOsEnumeradores = _service.GetRequiredService<ITodosOsEnumeradores>();
                var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();
                var todosOsBancos = _service.GetRequiredService<ITodosOsBancos>();
                var servicoDePagamento = _service.GetService<IServicoDePagamento>();

                Parametro parametroDoSistema = todosOsParametros.Obter();

                var previsao = previsaoLoteDto.Previsao;
                var parametroParaPixQrCodeEmLote = previsaoLoteDto.ParametroParaPixQrCodeEmLote;

                // The contract code defaults to 0 when no batch parameter is sent, and a lookup
                // that finds nothing yields an empty contract instead of null.
                ContratoBancarioDePagamento contrato = servicoDoContrato.ObterPor(parametroParaPixQrCodeEmLote?.ContratoCodigo ?? 0) ?? new ContratoBancarioDePagamento();
                parametroParaPixQrCodeEmLote.Contrato = contrato;
                previsao.Contrato = contrato;

                var beneficiarioPagamento = 0;
                // The chosen beneficiary comes back through the out parameter, and the full list
                // feeds the beneficiary combo.
                var beneficiarios = ObterBeneficiarioPagamento(previsao.Parcelas, parametroDoSistema, out beneficiarioPagamento);
                previsao.BeneficiarioDePagamento = beneficiarioPagamento;

                // Line breaks are stripped before parsing, so a QR code pasted over several lines
                // is read as one string.
                var qrCodePix = previsao.QrCodePix.Replace("\r\n", "")
                                                   .Replace("\n", "");

                var pixQrCode = new PixQrCode(qrCodePix);
                // PreencherPix fills the bank code, link, key, TxId, due date and amount read
                // below; the constructor alone leaves them unset.
                pixQrCode.PreencherPix();
                previsao.CodigoBanco = pixQrCode.CodigoDoBanco;
                previsao.LinkUrlPix = !string.IsNullOrEmpty(pixQrCode.LinkUrlPix) ? pixQrCode.LinkUrlPix : pixQrCode.RecebedorChavePix;
                previsao.TxIdPix = pixQrCode.TxId;
                previsao.QrCodePix = pixQrCode.QrCode;

                // Dates change only when the QR code has a due date; otherwise the forecast keeps
                // the DueDate and PmntDate it arrived with.
                if (pixQrCode.TemVencimento)
                {
                    previsao.DueDate = pixQrCode.DataDeVencimento;
                    // The payment date is either the QR due date or the date given in the batch
                    // parameter, depending on SugerirVencimentoComoDataDePagamento.
                    previsao.PmntDate = parametroParaPixQrCodeEmLote.SugerirVencimentoComoDataDePagamento ? pixQrCode.DataDeVencimento : parametroParaPixQrCodeEmLote.DataDoPagamento;
                }

                previsao.ItemDeFormulario = parametroParaPixQrCodeEmLote.ItemDeFormulario;

                //Preenche o valor do pix no BoeSum
                if (pixQrCode.PixTemValor)
                {
                    previsao.BoeSum = pixQrCode.Valor;
                }

                //MeioDePagamento
                previsao.MeioDePagamento = ObterMeioPagamentoDe(new AdministracaoPagamentoBoletoDto().CopyPropertiesFrom(previsao));

                //Forma de Pagamento Banco
                previsao.FormaDePagamentoBanco = (int)TiposDeFormaDePagamentoBancoEnum.DocTed;
                // The payment means starts as own-bank Pix and becomes DocTed when the QR bank
                // differs from the contract's bank.
                previsao.MeioDePagamento.FormaDePagamentoBanco = TiposDeFormaDePagamentoBancoEnum.PixQrCodeProprioBanco;

                if (pixQrCode.CodigoDoBanco != parametroParaPixQrCodeEmLote.Contrato.CodigoDoBanco)
                {
                    previsao.FormaDePagamentoBanco = (int)TiposDeFormaDePagamentoBancoEnum.DocTed;
                    previsao.MeioDePagamento.FormaDePagamentoBanco = TiposDeFormaDePagamentoBancoEnum.DocTed;
                }

                //Lista de Combo de Forma de Pagamento Banco
                var filtros = ContruaListaDeFiltro(TiposDeMeioPagamento.PixQrCode, TipoSegmentoDeBoletoEnum.NaoDefinido, TiposDeTransferenciaEnum.Nenhum);
                // Keys are the bank payment forms linked to the PixQrCode payment means;
                // ToDictionary throws on a repeated form, which ends in the Conflict response.
                var vinculoFormaPagtoBancoMeioPagto = todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento.ObterPor(filtros)?.ToDictionary(v => v.FormaDePagamentoBanco.To<int>(), c => c.Codigo);
                // The bank payment form combo is limited to the forms that have such a link.
                var formaPagtoBancoCobranca = servicoDeFormasDePagamentoBanco.ObterTodos().Where(c => vinculoFormaPagtoBancoMeioPagto.Keys.Contains(c.Key))?.ToList();

                //Definir a forma de pagamento banco
                bool valorPagamentoSelecionar = true;
                if (previsao != null && previsao.BPBankCod == (pixQrCode?.CodigoDoBanco ?? previsao.BPBankCod))
                {
                    previsao.FormaDePagamentoBanco = ((int)TiposDeFormaDePagamentoBancoEnum.PixQrCodeProprioBanco).To<int>();
                }

                // Final forecast form: DocTed when the QR code has a bank code that differs from
                // BPBankCod, otherwise the first linked form in the combo. Example: BPBankCod
                // "001" with QR bank "237" gives DocTed; an equal or empty QR bank gives the first
                // linked form.
                if (previsao != null && (!string.IsNullOrEmpty(pixQrCode?.CodigoDoBanco) && previsao.BPBankCod != pixQrCode.CodigoDoBanco))
                {
                    previsao.FormaDePagamentoBanco = ((int)TiposDeFormaDePagamentoBancoEnum.DocTed).To<int>();
                }
                else
                {
                    previsao.FormaDePagamentoBanco = formaPagtoBancoCobranca.FirstOrDefault().Key;
                }

                var listaDeBancos = todosOsBancos.ObterTodos();
                listaDeBancos.Insert(0, new Banco()
                {
                    Codigo = "0",
                    Nome = "Banco não cadastrado"
                });

                // Combo data returned alongside the forecast, with codes converted to strings for
                // DadosParaCombo.
                var dadosAuxiliaresMeioPagamento = new AdministracaoPagamentoAuxiliaresMeioPagamento()
                {
                    Parametro = parametroDoSistema,
                    FormaDePagamentoBancos = formaPagtoBancoCobranca.Select(f => new DadosParaCombo() { Codigo = f.Key.ToString(), Descricao = f.Value })?.ToList(),
                    Beneficiarios = beneficiarios.Select(bf => new DadosParaCombo() { Codigo = bf.Codigo.ToString(), Descricao = bf.NomeDoContato })?.ToList(),
                };

                // Same combo filling as the batch validation, applied to the forecast before it is
                // returned as BoletoPrincipal.
                servicoDePagamento.PreencherCombosPrevisoes(new List<Boleto>() { previsao }, true);
                return Ok(new
                {
                    AdministracaoPagamentoAuxiliaresMeioPagamento = dadosAuxiliaresMeioPagamento,
                    Avisos = new
                    {
                        ValorInvalido = !pixQrCode.PixTemValor,
                        ComboDeFormaDePagamentoSelecionado = valorPagamentoSelecionar,
                        VencimentoInvalido = !pixQrCode.TemVencimento,
                        NaoGerarPagamentoParaFornecedorComCredito = parametroDoSistema.NaoGerarPagamentoParaFornecedorComCredito,
                        DefinirItemDeFormulario = parametroDoSistema.DefinirItemDeFormulario,
                        PermitirRiscoSacado = previsao.PermitirRiscoSacado
                    },
                    BoletoPrincipal = previsao,
                    PixQrCode = pixQrCode,
                });
            }
            catch (Exception exc)
            {
                // Any failure, including a null QrCodePix in the request or a QR code that cannot
                // be parsed, returns Conflict with only the message.
                return Conflict(new { Mensagem = exc.Message });
            }
        }
    }
}
