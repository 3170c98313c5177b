/*
 * Builds, in one POST call, everything a screen needs to set up a bank transfer for a set of
 * installments: lists for combo boxes and a set of suggested values. The partner is taken from the
 * first installment, and its bank accounts plus the default contract decide which transfer kinds
 * are offered. Availability flags come from ObterTiposTransacoesDisponiveis. Suggested flags start
 * from them and can then be overridden by the lot default in the parameters. Every exception is
 * returned as a 409 Conflict carrying its message.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Parceiros;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoController : AppController
    {
        /// <summary>
        /// Returns an anonymous JSON object whose fields are read by name on the client. Renaming a
        /// property, including the short ted/pix/doc flags, changes the response contract.
        /// </summary>
        [Route("obterDadosAuxiliaresPagamentoTransferencia")]
        [HttpPost]
        public IActionResult ObterDadosAuxiliaresPagamentoTransferencia([FromBody] AdministracaoPagamentoMeioPagamentoDto meioPagamentoDto)
        {
            // Everything below, including the permission check and the service lookups, is inside
            // this try. So any exception comes back as a Conflict rather than a server error.
            try
            {
                // The permission service is stored in the controller field _permissao, not in a
                // local, so the instance is shared with the other members of this partial class.
                // The check runs before any data is read.
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTrans, TipoDePermissaoEnum.SomenteLeitura);

                // GetRequiredService throws when a registration is missing. That throw lands in
                // the catch below.
                var todosOsEnum = _service.GetRequiredService<ITodosOsEnumeradores>();
                var todosOsBancos = _service.GetRequiredService<ITodosOsBancos>();
                var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();
                var todasAsContasBancariasDoParceiro = _service.GetRequiredService<ITodasAsContasBancariasDoParceiro>();
                var servicoDeParcela = _service.GetRequiredService<IServicoDeParcela>();
                var todasAsFinalidadesDeTedOuDoc = _service.GetRequiredService<ITodasAsFinalidadesDeTedOuDoc>();
                // This is the only lookup that uses GetService, so todasAsConfiguracaoesDeBancos
                // is null when nothing is registered.
                var todasAsConfiguracaoesDeBancos = _service.GetService<ITodasAsConfiguracaoesDeBancos>();
                var todosOsTiposDeFormasDePagamentoBancos = _service.GetRequiredService<ITodosOsTiposDeFormasDePagamentoBanco>();
                var todosOsVinculoDeFormaDePagamentoBancoComMeioDePagamento =
                    _service.GetRequiredService<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>();

                // The result is changed in place by the Insert below, so ObterTodos must return a
                // mutable list.
                var bancos = todosOsBancos.ObterTodos();

                // The placeholder with an empty code goes to index 0, so it is the first combo
                // entry. It is also part of the list passed to ObterDescricaoDaConta further down.
                bancos.Insert(0, new Banco
                {
                    Codigo = string.Empty,
                    Nome = "Banco não cadastrado"
                });
                
                var parametro = todosOsParametros.Obter();

                // The default contract can be null. Every later use reads it through ?. and falls
                // back to 0, an empty string or false.
                var contratoPadrao = ObterContratoPadrao(meioPagamentoDto, parametro);
                var qtdDeDocumentosConsiderados = 0;
                // The count of documents considered is sent back as
                // quantidadeDocumentosConsiderados.
                var itensDeFormulario = ObterItensDeFormulario(parametro, meioPagamentoDto.Parcelas, contratoPadrao, out qtdDeDocumentosConsiderados);
                var qtdDeTitulossConsiderados = 0;
                var beneficiarios = ObterBeneficiarioPagamento(meioPagamentoDto.Parcelas, parametro, out qtdDeTitulossConsiderados);

                string observacao = string.Empty;

                if (parametro != null && parametro.SugerirObservacaoDoumentoNaPrevisao)
                {
                    // Joins the distinct non-empty observations in first-seen order. For example,
                    // installments with "A", "", "B", "A" give "A, B".
                    observacao = string.Join(", ", meioPagamentoDto.Parcelas.Where(x => !string.IsNullOrEmpty(x.Observacao)).GroupBy(x => x.Observacao).Select(x => x.Key));
                }

                // The partner comes only from the first installment. With an empty list,
                // FirstOrDefault yields null, the ! access throws, and the request ends in
                // Conflict.
                var codigoFornecedor = meioPagamentoDto.Parcelas.FirstOrDefault()!.CodigoFornecedor;

                // Accounts are sorted descending on ContaPadrao, so the fallback below, which
                // takes the first element, follows that order.
                var contasBancarias = todasAsContasBancariasDoParceiro.ObterPor(codigoFornecedor).OrderByDescending(c => c.ContaPadrao).ToList();

                ContaBancariaDoParceiro? conta = null;

                if (parametro != null && parametro.PermitirInformarContaPagamentoDocumento)
                {
                    // Only an installment that has bank, agency and account all filled is used to
                    // pick a specific account.
                    var parcelaComConta = meioPagamentoDto.Parcelas.FirstOrDefault(x => !string.IsNullOrEmpty(x.BancoPagamento) && !string.IsNullOrEmpty(x.AgenciaPagamento) && !string.IsNullOrEmpty(x.ContaPagamento));

                    if (parcelaComConta is not null)
                    {
                        // Agency and account are compared only on the part before the first '-',
                        // which ignores a check digit. For example, a stored "1234-5" matches a
                        // typed "1234", but the bank code must match exactly.
                        conta = contasBancarias.FirstOrDefault(p => p.CodigoDoBanco == (parcelaComConta.BancoPagamento ?? "") && p.NumeroDaAgencia?.Split('-')[0] == parcelaComConta.AgenciaPagamento?.Split('-')[0] && p.NumeroDaConta?.Split('-')[0] == parcelaComConta.ContaPagamento?.Split('-')[0]);
                    }
                }

                if (conta is null)
                {
                    // When no installment names an account, or the named one is not registered,
                    // the first account in the sorted list is used. If the partner has no
                    // accounts, conta stays null.
                    conta = contasBancarias.FirstOrDefault();
                }

                // Falls back to today when no installment exists. The value actually returned is
                // dataDaParcela, which the parcel service derives from this date.
                var dataDoPagamento = meioPagamentoDto.Parcelas.FirstOrDefault()?.DataVencimento ?? DateTime.Today;
                var dataDaParcela = servicoDeParcela.ObterDataSugestaoPagamentoDescontoCondicaoPagamento(meioPagamentoDto.Parcelas.FirstOrDefault(), dataDoPagamento);

                var finalidades = todasAsFinalidadesDeTedOuDoc.ObterPor(contratoPadrao?.CodigoDoBanco);
                
                // The filler entry is added only when the bank has no purposes, so the combo is
                // never empty.
                if (!finalidades.Any())
                    finalidades.Insert(0, new FinalidadeDocOuTed
                    {
                        Codigo = " ",
                        Descricao = "Não há finalidade cadastrada para o banco",
                    });

                var configuracaoBanco = todasAsConfiguracaoesDeBancos.ObterPor(contratoPadrao?.CodigoDoBanco);

                // Sent back as tipoDoPagamento, or an empty string when there is no configuration
                // or no contract.
                var codigoFinalidade = configuracaoBanco?.FinalidadeDocOuTed;

                var tipoDeTransferenciaDisponiveis = ObterTiposTransacoesDisponiveis(contratoPadrao, conta);

                // The flags come in two groups. tedDisponivel, produtoQualquerDisponivel, pix,
                // chaveDictDisponivel and boleto stay as computed and are returned as
                // tiposDeMeioDePagamentoDisponiveis. ted, produtoQualquer, chavePix and chaveDict
                // are suggestions that later steps may change.
                var tedDisponivel = tipoDeTransferenciaDisponiveis.Any(c => c == TiposDeTransferenciaEnum.TED_CIP);
                var ted = tipoDeTransferenciaDisponiveis.Any(x => x == TiposDeTransferenciaEnum.TED_CIP);
                var boleto = tipoDeTransferenciaDisponiveis.Any(c => c == TiposDeTransferenciaEnum.Boleto);
                var produtoQualquerDisponivel = tipoDeTransferenciaDisponiveis.Any(c => c == TiposDeTransferenciaEnum.CreditoEmConta);
                var produtoQualquer = tipoDeTransferenciaDisponiveis.Any(c => c == TiposDeTransferenciaEnum.CreditoEmConta);
                var pix = tipoDeTransferenciaDisponiveis.Any(c => c == TiposDeTransferenciaEnum.PIX);
                var chavePix = false;
                var chaveDictDisponivel = tipoDeTransferenciaDisponiveis.Any(c => c == TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco);
                var chaveDict = false;

                // Pix suggestions are switched on only when the chosen account has a Pix key. For
                // example, with PIX and TED both available and a key present, chavePix and ted are
                // both true.
                if (!string.IsNullOrEmpty(conta?.ChavePix))
                {
                    chavePix = tipoDeTransferenciaDisponiveis.Any(x => x == TiposDeTransferenciaEnum.PIX);
                    chaveDict = tipoDeTransferenciaDisponiveis.Any(x => x == TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco);
                }
                else
                {
                    produtoQualquer = tipoDeTransferenciaDisponiveis.Any(x => x == TiposDeTransferenciaEnum.CreditoEmConta);
                    ted = tipoDeTransferenciaDisponiveis.Any(x => x == TiposDeTransferenciaEnum.TED_CIP);
                }

                var tipoMeioPagamento = TiposDeMeioPagamento.Transferencia;

                // doc is set only by the Doc branch of the lot default below. Here it is always
                // false when passed to ObterTipoDeTransferencia.
                var doc = false;

                var tipoDeTransferencia = ObterTipoDeTransferencia(produtoQualquer, doc, ted, chavePix, chaveDict);

                // Either Pix flag moves the filter to PixTransferencia, which changes which bank
                // payment forms match.
                if(chaveDict || chavePix)
                {
                    tipoMeioPagamento = TiposDeMeioPagamento.PixTransferencia;
                }


                var filtros = ContruaListaDeFiltro(tipoMeioPagamento, TipoSegmentoDeBoletoEnum.NaoDefinido, tipoDeTransferencia);

                // With no account, the dictionary is empty, so formasDePagamentos is empty too.
                // ToDictionary throws on a repeated FormaDePagamentoBanco key, which also ends in
                // Conflict.
                var vinculoFormaPagtoBancoMeioPagto = conta != null
                    ? todosOsVinculoDeFormaDePagamentoBancoComMeioDePagamento.ObterPor(filtros).ToDictionary(c => (int)c.FormaDePagamentoBanco, c => c.Codigo)
                    : new Dictionary<int, int>();

                var formasDePagamentos = todosOsTiposDeFormasDePagamentoBancos.ObterTodos()
                    .Where(c => vinculoFormaPagtoBancoMeioPagto.Keys.Contains(c.Key)).ToList();
                // The suggested form is the first match, in the order ObterTodos returns them.
                var formaPagamentoBanco = formasDePagamentos.FirstOrDefault().Key;

                // The discount is worked out for the suggested date, not for the raw due date of
                // the first installment.
                var desconto = servicoDeParcela.ObterTotalDeDescontoCondicaoDePagamento(meioPagamentoDto.Parcelas, dataDaParcela);
                var valorDoPagamento = meioPagamentoDto.Parcelas.Sum(c => c.TotalDoPagamento);
                var tiposTransferenciaPadraoEnum =
                    todosOsEnum.ObterTodos<TipoTransferenciaPadraoEnum>();
                // Drops NaoConfigurado and any lower value, so that entry never appears in the
                // transfer-type combo. If nothing remains, Ted is the default.
                tiposTransferenciaPadraoEnum =
                    tiposTransferenciaPadraoEnum.Where(c => c.ID > TipoTransferenciaPadraoEnum.NaoConfigurado).ToList();
                
                var tipoTransferenciaPadraoEnum = tiposTransferenciaPadraoEnum.FirstOrDefault()?.ID 
                                                  ?? TipoTransferenciaPadraoEnum.Ted;
                var tipoTransferenciaSelecionado = meioPagamentoDto.Parcelas.FirstOrDefault()!.TipoTransfRealizar;
                
                // Only a positive TipoTransfRealizar on the first installment can replace the
                // default. It is passed by ref so the helper can overwrite it.
                if (tipoTransferenciaSelecionado > 0)
                {
                    TrocarTransferenciaPadraoSeNecessario(ref tipoTransferenciaPadraoEnum, tipoTransferenciaSelecionado);
                }

                // This override runs after tipoDeTransferencia and the form-of-payment filter were
                // built. So it changes only the returned suggestion flags, and it is skipped
                // whenever crédito em conta is suggested.
                if (
                        (parametro!.MeioPagamentoPadraoTransferenciaEmLote != TipoTransferenciaPadraoEnum.NaoConfigurado.To<int>())
                        && (!produtoQualquer)
                    )
                {
                    switch (parametro.MeioPagamentoPadraoTransferenciaEmLote)
                    {
                        case (int)TipoTransferenciaPadraoEnum.Ted:
                            // TED is suggested only between different banks. For example, account
                            // bank "001" with contract bank "237" gives ted true and clears both
                            // Pix flags. The same bank gives ted false and leaves Pix untouched.
                            ted = conta?.CodigoDoBanco != contratoPadrao?.CodigoDoBanco;

                            if (ted)
                            {
                                chavePix = false;
                                chaveDict = false;
                            }
                            break;
                        case (int)TipoTransferenciaPadraoEnum.Pix:
                            ted = false;

                            // A different bank selects the DICT flag, while the same bank selects
                            // chavePix. When both account and contract are null, the two codes
                            // compare equal, so chavePix is set.
                            if (conta?.CodigoDoBanco != contratoPadrao?.CodigoDoBanco)
                            {
                                chaveDict = true;
                            }
                            else
                                chavePix = true;
                            break;
                        case (int)TipoTransferenciaPadraoEnum.Doc:
                            // Same bank test as TED. When DOC applies, it clears TED and both Pix
                            // flags, so DOC is the only suggested kind.
                            doc = conta?.CodigoDoBanco != contratoPadrao?.CodigoDoBanco;

                            if (doc)
                            {
                                chavePix = false;
                                chaveDict = false;
                                ted = false;
                            }
                            break;
                    }
                }

                // Each list is flattened to code/description pairs for combo boxes. Numeric codes
                // become strings.
                var dados = new AdministracaoPagamentoAuxiliaresMeioPagamento
                {
                    Parametro = parametro,
                    Bancos = bancos.Select(b => new
                        DadosParaCombo
                        {
                            Codigo = b.Codigo,
                            Descricao = b.Nome,
                        })
                        .ToList(),
                    Beneficiarios = beneficiarios.Select(bf =>
                       new DadosParaCombo
                       {
                           Codigo = bf.Codigo.ToString(),
                           Descricao = bf.NomeDoContato,
                       })
                    .ToList(),
                    ItensDeFormularios = itensDeFormulario.Select(f =>
                        new DadosParaCombo
                        {
                            Codigo = f.Codigo.ToString(),
                            Descricao = f.Descricao,
                        })
                    .ToList(),
                    ContasDoParceiro = contasBancarias.Select(c =>
                        new DadosParaCombo
                        {
                            Codigo = c.Codigo.ToString(),
                            Descricao = ObterDescricaoDaConta(c, bancos),
                        })
                        .ToList(),
                    Finalidades = finalidades.Select(f =>
                        new DadosParaCombo
                        {
                            Codigo = f.Codigo,
                            Descricao = f.Descricao,
                        })
                        .ToList(),
                    FormaDePagamentoBancos = formasDePagamentos.Select(f =>
                        new DadosParaCombo
                        {
                            Codigo = f.Key.ToString(),
                            Descricao = f.Value,
                        })
                        .ToList(),
                    TiposDeTransferencias = tiposTransferenciaPadraoEnum.Select(tf =>
                        new DadosParaCombo
                        {
                            Codigo = tf.ID.To<int>().ToString(),
                            Descricao = tf.Description,
                        })
                        .ToList()
                };

                // usarTransferenciaBancaria is true only when the partner has no accounts.
                // contaBancariaDoPagamento is then "0", and bancoDoPagamento is empty.
                return Ok(new
                {
                    dados = dados,
                    parametro = parametro,
                    dataDoPagamento = dataDaParcela,
                    contaBancariaDoPagamento = (conta?.Codigo ?? 0).ToString(),
                    usarTransferenciaBancaria = !contasBancarias.Any(),
                    bancoDoPagamento = conta?.CodigoDoBanco ?? string.Empty,
                    tipoDoPagamento = codigoFinalidade ?? string.Empty,
                    formaDePagamentoBanco = formaPagamentoBanco,
                    quantidadeDocumentosConsiderados = qtdDeDocumentosConsiderados,
                    identificadorFGTS = meioPagamentoDto.Parcelas?.FirstOrDefault(p => !string.IsNullOrEmpty(p.IdentificadorFgts))?.IdentificadorFgts,
                    temDescontoCondicaoPagamento = parametro.SugerirDescontoPorInstrucao && meioPagamentoDto.Parcelas.Sum(p => p.ValorDoDesconto) > 0,
                    observacao = observacao,
                    contratoBancario = contratoPadrao?.Codigo ?? 0,
                    edi = contratoPadrao is not null ? $"{contratoPadrao.Codigo} - {contratoPadrao.DescricaoComContaEBanco}" : string.Empty,
                    sugerirRiscoSacado = contratoPadrao?.SugerirRiscoSacadoPadraoNaPrevisaoPagamento ?? false,
                    tiposDeTransferenciasDisponiveis = new
                    {
                        ted,
                        produtoQualquer,
                        chavePix,
                        chaveDict,
                        doc
                    },
                    tiposDeMeioDePagamentoDisponiveis = new 
                        { 
                            ted = tedDisponivel,
                            produtoQualquer = produtoQualquerDisponivel,
                            pix,
                            chaveDict = chaveDictDisponivel,
                            boleto
                        },
                    desconto = desconto,
                    valorDoPagamento = valorDoPagamento,
                    tipoDeTransferenciaPadraoCodigo = tipoTransferenciaPadraoEnum.To<int>().ToString()
                });
            }
        
            catch (Exception e)
            {
                // Any failure, whether from the permission check, a missing service or the
                // processing above, becomes HTTP 409 with only the exception message.
                return Conflict(new
                {
                    Mensagem = e.Message
                });
            }
        }
    }
}
