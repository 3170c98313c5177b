/*
 * Serves three POST endpoints used to plan batch transfers and register supplier bank accounts.
 * The first builds combo lists for one transfer forecast: beneficiaries, form items, the partner's
 * accounts with a chosen default first, linked bank payment forms and allowed transfer types. It
 * also returns the request with suggested defaults filled in. The second maps batch parameters
 * into a ParametroDaTransferenciaEmLote and asks the payment service for the forecast list. The
 * third validates and inserts a supplier account, then returns the partner's refreshed accounts.
 * Each endpoint resolves services from _service on demand, stores the permission checker in the
 * shared _permissao field, and turns any exception into a 409 Conflict carrying its message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using TortaRia.Web.API.ViewModels.Auxiliares;
using FluentValidation;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoController : AppController
    {
        [Route("obterDadosAuxiliaresTransferenciaLote")]
        [HttpPost]
        public IActionResult ObterDadosAuxiliaresPagamentoTransferenciaLote([FromBody] AdministracaoPagamentoBoletoDto previsao)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                // Runs inside the try, so an exception from the permission check is reported as a
                // 409 like any other failure.
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTrans, TipoDePermissaoEnum.SomenteLeitura);

                var todosOsBancos = _service.GetRequiredService<ITodosOsBancos>();
                var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();
                var todasContasDoParceiro = _service.GetRequiredService<ITodasAsContasBancariasDoParceiro>();
                var servicoDeParcela = _service.GetRequiredService<IServicoDeParcela>();
                var todasFormasDePagamento = _service.GetRequiredService<ITodosOsTiposDeFormasDePagamentoBanco>();
                var todosOsVinculosDoMeioComAFormaPagamentoBanco = _service.GetRequiredService<MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>();
                var servicoDoContrato = _service.GetRequiredService<MeldeVel.Dominio.Pagamentos.Contratos.IServicoDoContrato>();

                var bancos = todosOsBancos.ObterTodos();
                // Prepends a placeholder with an empty code to the bank list that
                // ObterDescricaoDaConta later receives when describing each account.
                bancos.Insert(0, new Banco { Codigo = string.Empty, Nome = "Banco não cadastrado" });

                var parametro = todosOsParametros.Obter();
                var contratoPadrao = servicoDoContrato.ObterPorCodigo(previsao.CodigoDoContrato, false);

                var MeioPagamentoDto = new AdministracaoPagamentoMeioPagamentoDto
                {
                    Parcelas = previsao.Parcelas
                };

                var itemDeFormulario = previsao.ItemDeFormulario;
                // The value read from the request on the previous line is overwritten by the out
                // argument, so itemDeFormulario always ends up holding the suggestion computed
                // here.
                var itemDeFormularios = ObterItensDeFormulario(parametro, MeioPagamentoDto.Parcelas, contratoPadrao, out itemDeFormulario);
                // The client's form item is kept only when it is positive; zero or a negative
                // value is replaced by the suggestion.
                if (previsao.ItemDeFormulario <= 0)
                    previsao.ItemDeFormulario = itemDeFormulario; 

                var credor = 0;
                // credor comes back through the out argument and is written to
                // BeneficiarioDePagamento unconditionally, unlike the form item.
                var beneficiarios = ObterBeneficiarioPagamento(MeioPagamentoDto.Parcelas, parametro, out credor);

                var observacoesDoPagamento = string.Empty;

                // Comparing with true also covers a null parametro, which skips the block.
                if (parametro?.SugerirObservacaoDoumentoNaPrevisao == true)
                {
                    // Keeps each distinct non-empty observation once; parcels with "A", "", "A",
                    // "B" give "A, B".
                    observacoesDoPagamento = string.Join(", ", MeioPagamentoDto.Parcelas.Where(x => !string.IsNullOrEmpty(x.Observacao)).GroupBy(x => x.Observacao).Select(x => x.Key).ToList());
                }

                previsao.BeneficiarioDePagamento = credor;
                var cardcode = previsao.CardCode;
                // Sorting descending on ContaPadrao decides which account the FirstOrDefault
                // fallback below picks.
                var contasDoParceiro = todasContasDoParceiro.ObterPor(cardcode).OrderByDescending(c => c.ContaPadrao).ToList();

                // First choice is the account whose code the client sent in CodigoContaDoForn.
                var contaPadraoDoParceiro = contasDoParceiro.FirstOrDefault(c => c.Codigo == previsao.CodigoContaDoForn);

                if (contaPadraoDoParceiro == null && parametro?.PermitirInformarContaPagamentoDocumento == true)
                {
                    // Only a parcel with bank, agency and account all non-empty can identify an
                    // account.
                    var parcelaComConta = MeioPagamentoDto.Parcelas.FirstOrDefault(x => !string.IsNullOrEmpty(x.BancoPagamento) && !string.IsNullOrEmpty(x.AgenciaPagamento) && !string.IsNullOrEmpty(x.ContaPagamento));

                    if (parcelaComConta != null)
                    {
                        // Agency and account are compared only on the text before the first '-',
                        // so "1234-5" matches "1234"; an account with a null agency or number
                        // never matches, because its side becomes null.
                        contaPadraoDoParceiro = contasDoParceiro.FirstOrDefault(p => p.CodigoDoBanco == (parcelaComConta.BancoPagamento ?? "") &&
                            p.NumeroDaAgencia?.Split('-')[0] == parcelaComConta.AgenciaPagamento?.Split('-')[0] &&
                            p.NumeroDaConta?.Split('-')[0] == parcelaComConta.ContaPagamento?.Split('-')[0]);
                    }
                }

                if (contaPadraoDoParceiro == null)
                {
                    // Last fallback: the first account in the sorted list, or null when the
                    // partner has none.
                    contaPadraoDoParceiro = contasDoParceiro.FirstOrDefault();
                }

                // Removing the chosen account and reinserting it at index 0 makes it the first
                // combo entry without listing it twice.
                contasDoParceiro = contasDoParceiro.Where(c => c.Codigo != contaPadraoDoParceiro?.Codigo).ToList();

                if (contaPadraoDoParceiro != null)
                    contasDoParceiro.Insert(0, contaPadraoDoParceiro);

                // Casts the client's numeric meio and transfer type to enums; the boleto segment
                // is fixed to NaoDefinido because this is a transfer.
                var filtros = ContruaListaDeFiltro((TiposDeMeioPagamento)previsao.TipoMeioPagamento, TipoSegmentoDeBoletoEnum.NaoDefinido, (TiposDeTransferenciaEnum)previsao.TipoTransf);

                // Without a partner account the dictionary is empty, so no bank payment form is
                // offered. ToDictionary throws on a repeated FormaDePagamentoBanco, which ends as
                // a 409.
                var vinculoFormaPagtoBancoMeioPagto = contaPadraoDoParceiro == null ? [] : todosOsVinculosDoMeioComAFormaPagamentoBanco.ObterPor(filtros).ToDictionary(
                        c => (int)c.FormaDePagamentoBanco,
                        c => c.Codigo);

                // Only payment forms linked to the filtered meio are kept, matched by their Key.
                var todasAsFormasDePagamento = todasFormasDePagamento.ObterTodos().Where(c => vinculoFormaPagtoBancoMeioPagto.Keys.Contains(c.Key)).ToList();
                var formaDePagamentoBancoP = todasAsFormasDePagamento.FirstOrDefault();

                var formaDePagamentoBanco = formaDePagamentoBancoP.Key;

                // The first remaining form is written back to the request as the suggested
                // default.
                previsao.FormaDePagamentoBanco = formaDePagamentoBanco;

                // The allowed transfer types depend on whether the chosen account's bank matches
                // the contract's bank.
                var tiposDeTransferencias = ObterTiposDeTransferencia(contaPadraoDoParceiro, contratoPadrao);

                var administracaoPagamentoAuxiliaresMeioPagamentoDto = new AdministracaoPagamentoAuxiliaresMeioPagamento
                {
                    Parametro = parametro,
                    Beneficiarios = beneficiarios.Select(bf => new DadosParaCombo { Codigo = bf.Codigo.ToString(), Descricao = bf.NomeDoContato }).ToList(),
                    ItensDeFormularios = itemDeFormularios.Select(f => new DadosParaCombo { Codigo = f.Codigo.ToString(), Descricao = f.Descricao }).ToList(),
                    ContasDoParceiro = contasDoParceiro.Select(c => new DadosParaCombo { Codigo = c.Codigo.ToString(), Descricao = ObterDescricaoDaConta(c, bancos) }).ToList(),
                    FormaDePagamentoBancos = todasAsFormasDePagamento.Select(f => new DadosParaCombo { Codigo = f.Key.ToString(), Descricao = f.Value }).ToList(),
                    TiposDeTransferencias = tiposDeTransferencias.Select(tf => new DadosParaCombo { Codigo = tf.Codigo.ToString(), Descricao = tf.Descricao }).ToList()
                };

                // The mutated request is returned so the client can pick up the filled-in form
                // item, beneficiary and payment form.
                return Ok(new
                {
                    AdministracaoPagamentoAuxiliaresMeioPagamentoDto = administracaoPagamentoAuxiliaresMeioPagamentoDto,
                    ParametroDoPagamento = parametro,
                    AdministracaoPagamentoBoletoDtoNovasInformacoes = previsao
                });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message });
            }
        }


        /// <summary>
        /// Returns the transfer types to offer for one partner account, drawn from the full
        /// catalogue.
        /// </summary>
        private List<TipoDeTransferencia> ObterTiposDeTransferencia(ContaBancariaDoParceiro contaPadraoDoParceiro, MeldeVel.Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento contratoPadrao)
        {
            // With no partner account there is nothing to transfer to, so no types are offered.
            if (contaPadraoDoParceiro == null) return [];

            var todosTiposDeTransferencia = _service.GetRequiredService<ITodosTipoDeTransferencia>();

            // Default set for an account at another bank.
            var listaDeTiposDeTransf = new List<TiposDeTransferenciaEnum>
                {
                    TiposDeTransferenciaEnum.TED_CIP,
                    TiposDeTransferenciaEnum.DOC
                };

            // Ted and Doc are offered only when the account's bank differs from the contract's bank. For
            // the same bank the list is replaced by transfer between accounts, TED and Pix, and
            // Pix. When both sides are null the codes compare as equal, so the list is replaced.
            if (contaPadraoDoParceiro?.CodigoDoBanco == contratoPadrao?.CodigoDoBanco)
            {
                listaDeTiposDeTransf.Clear();

                listaDeTiposDeTransf.Add(TiposDeTransferenciaEnum.CreditoEmConta);

                listaDeTiposDeTransf.Add(TiposDeTransferenciaEnum.TED_CIP);

                listaDeTiposDeTransf.Add(TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco);
            }

            // The result keeps the catalogue's order, not the order of listaDeTiposDeTransf, and
            // only includes codes present in the catalogue.
            return todosTiposDeTransferencia.ObterTodos().Where(tipoDeTransferencia => listaDeTiposDeTransf.Contains((TiposDeTransferenciaEnum)tipoDeTransferencia.Codigo)).ToList();
        }

        /// <summary>
        /// Builds the forecast list for a batch of parcels from the batch settings chosen on
        /// screen.
        /// </summary>
        [Route("obterListaDePrevisaoPorTransferenciaEmLote")]
        [HttpPost]
        public IActionResult ObterListaDePrevisaoPorTransferenciaEmLote(
            [FromBody] AdministracaoPagamentoPrevisaoLoteDto previsaoLoteDto
            )
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();

                _ = _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTrans, TipoDePermissaoEnum.SomenteLeitura);

                var todosOsContratos = _service.GetRequiredService<MeldeVel.Dominio.Pagamentos.Contratos.IServicoDoContrato>();

                var todasAsFinalidadesDeTedOuDoc = _service.GetRequiredService<ITodasAsFinalidadesDeTedOuDoc>();

                var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();

                // GetService returns null instead of throwing when the service is not registered,
                // unlike GetRequiredService.
                var todosAsConfiguracaoDoBanco = _service.GetService<ITodasAsConfiguracaoesDeBancos>();

                var parametroDaTransferenciaEmLoteDto = previsaoLoteDto.ParametroDaTransferenciaEmLote;

                var parametro = todosOsParametros.Obter();

                // When paying on the branch's default contract, no lookup is made and an empty
                // contract object stands in. Otherwise the contract is fetched by code with true
                // as the second argument.
                var contratoPadrao = parametroDaTransferenciaEmLoteDto.PagaNoContratoPadraoFilial ? new MeldeVel.Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento() : todosOsContratos.ObterPorCodigo(parametroDaTransferenciaEmLoteDto.ContratoCodigo, true);

                // A contract lookup uses the contract's bank code plus the requested purpose. The
                // branch-default path uses a fixed entry whose code is a single space.
                var finalidadeDocOuTed = !parametroDaTransferenciaEmLoteDto.PagaNoContratoPadraoFilial ? todasAsFinalidadesDeTedOuDoc.ObterPor(contratoPadrao?.CodigoDoBanco, parametroDaTransferenciaEmLoteDto.Finalidade) : new FinalidadeDocOuTed { Codigo = " ", Descricao = "Usar a finalidade padrão do Banco" };


                var servicoDePagamento = _service.GetService<IServicoDePagamento>();


                // Some names differ between DTO and domain: AgrupaParcelas feeds
                // AgrupaPorParceiro, and the transfer type is converted with To<int>(). A null
                // contract yields RestringirProjeto false and a null Projeto.
                var parametroDaTransferenciaEmLote = new ParametroDaTransferenciaEmLote
                {
                    AgrupaPorParceiro = parametroDaTransferenciaEmLoteDto.AgrupaParcelas,
                    DataDaTransferencia = parametroDaTransferenciaEmLoteDto.DataDaTransferencia,
                    ItemDeFormulario = parametroDaTransferenciaEmLoteDto.ItemDeFormulario,
                    TipoDeTransferencia = parametroDaTransferenciaEmLoteDto.TipoDeTransferencia.To<int>(),
                    PagarNoContratoPadraoDaFilial = parametroDaTransferenciaEmLoteDto.PagaNoContratoPadraoFilial,
                    PermitirRiscoSacado = parametroDaTransferenciaEmLoteDto.PermitirRiscoSacado,
                    TaxaAntecipacao = parametroDaTransferenciaEmLoteDto.TaxaAntecipacao,
                    PagarNaDataVencimentoDaPacela = parametroDaTransferenciaEmLoteDto.PagarNaDataVencimentoParcela,
                    Contrato = contratoPadrao,
                    RestringirProjeto = contratoPadrao?.RestringirProjeto ?? false,
                    Projeto = contratoPadrao?.Projeto,
                    FinalidadeDocOuTed = finalidadeDocOuTed,
                };

                string codPagTedInterbanMesmaInst = "12";

                // The flag is true only when the purpose code equals "12"; on the branch-default
                // path the code is a single space, so it is false.
                bool isTedInterbanMesmaInstituicao = parametroDaTransferenciaEmLote.FinalidadeDocOuTed.Codigo == codPagTedInterbanMesmaInst;

                var previsoes = servicoDePagamento.ObterListaDePrevisaoPorTransferenciaEmLote(previsaoLoteDto.Parcelas, parametroDaTransferenciaEmLote);

                // The anonymous Parametros object takes its property names from the variables and
                // properties listed.
                return Ok(new { Previsoes = previsoes, Parametros = new { isTedInterbanMesmaInstituicao, parametro.NaoGerarPagamentoParaFornecedorComCredito, parametro.DefinirItemDeFormulario, parametroDaTransferenciaEmLote.PermitirRiscoSacado } });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message });
            }
        }

        /// <summary>
        /// Registers a new bank account for a partner and returns that partner's account combo
        /// list.
        /// </summary>
        [Route("cadastroContaFornecedor")]
        [HttpPost]
        public IActionResult CadastroContaFornecedor([FromBody] AdministracaoPagamentoContaFornecedorDto contaFornecedorDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();

                // Checks a different permission from the forecast endpoints: the one for adding a
                // new account.
                _ = _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoNovaConta, TipoDePermissaoEnum.SomenteLeitura);

                var todosOsBancos = _service.GetRequiredService<ITodosOsBancos>();

                // The integer pix key type and account type are cast straight to enums; a cast
                // does not reject numbers outside the enum's defined values.
                var conta = new ContaBancariaDoParceiro
                {
                    CodigoDoBanco = contaFornecedorDto.CodigoBanco,
                    CodigoDoParceiro = contaFornecedorDto.ParceiroCodigo,
                    NumeroDaAgencia = contaFornecedorDto.Agencia,
                    NumeroDaConta = contaFornecedorDto.Conta,
                    TipoChavePix = (MeldeVel.Infra.Arquivos.Bancos.TipoChavePixEnum)contaFornecedorDto.TipoDeChavePix,
                    TipoConta = (MeldeVel.Infra.Arquivos.Bancos.TipoContaBancariaEnum)contaFornecedorDto.TipoDeConta,
                    ChavePix = contaFornecedorDto.ChavePix
                };

                var todasContasDoParceiro = _service.GetService<ITodasAsContasBancariasDoParceiro>();

                var validador = _service.GetRequiredService<IValidator<ContaBancariaDoParceiro>>();

                // ValidateAndThrow raises a ValidationException before anything is stored, and the
                // catch reports its message as a 409.
                validador.ValidateAndThrow(conta);

                // Incluir returns the new account's code, which is sent back as ContaCodigo so the
                // client can select it.
                var codigoConta = todasContasDoParceiro.Incluir(conta);

                // The list is re-read after the insert and is not reordered, unlike in the
                // forecast endpoint.
                var contasDoParceiro = todasContasDoParceiro.ObterPor(contaFornecedorDto.ParceiroCodigo);

                // No "Banco não cadastrado" placeholder is prepended here, unlike in
                // ObterDadosAuxiliaresPagamentoTransferenciaLote.
                var bancos = todosOsBancos.ObterTodos();

                return Ok(new { ContasDoParceiro = contasDoParceiro.Select(c => new DadosParaCombo { Codigo = c.Codigo.ToString(), Descricao = ObterDescricaoDaConta(c, bancos) }).ToList(), ContaCodigo = codigoConta });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message });
            }
        }
    }       
}
