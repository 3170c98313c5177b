/*
 * Takes a boleto's typed line or its barcode through a POST endpoint and returns what the payment
 * screen needs: the parsed boleto, a suggested bank payment method, due dates, combo lists and
 * flags for which fields to show. The action checks permission and resolves every collaborator
 * from the `_service` provider. It then loads the payment contract, normalizes the input into a
 * `LinhaDigitavelDoBoleto` and classifies the boleto as a collection or a bank boleto. Filters
 * built by `ContruaListaDeFiltro` and `AdicionaFiltroVinculoFormaPagtoBanco` select the linked
 * payment methods. The suggested method comes from comparing bank codes, and
 * `ObterTiposDeFormaDePagamento` can override it. Any exception becomes a 409 Conflict.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Contratos;
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoController : AppController
    {
        /// <summary>
        /// Every value in the response is derived from the request body plus the contract,
        /// parameters, banks and method links read during the call; nothing is written.
        /// </summary>
        [Route("calcularCodigoDeBarras")]
        [HttpPost]
        public IActionResult CalcularCodigoDeBarras([FromBody] AdministracaoPagamentoMeioPagamentoDto meioPagamentoDto)
        {
            try
            {
                // The permission service is resolved per request and stored in the controller's
                // `_permissao` field before the check runs.
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoAdmPagamento, TipoDePermissaoEnum.Completa, true);
                var servicoDeParcela = _service.GetRequiredService<IServicoDeParcela>();

                LinhaDigitavelDoBoleto linhaDigitavelOuCodigoDeBarras = new LinhaDigitavelDoBoleto();

                var servicoDoContrato = _service.GetRequiredService<IServicoDoContrato>();
                var todosOsTiposDeFormasDePagamentoBanco = _service.GetRequiredService<ITodosOsTiposDeFormasDePagamentoBanco>();
                var todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento = _service.GetRequiredService<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>();
                // A missing DTO or contract code looks up code 0. When no contract is found, an
                // empty `ContratoBancarioDePagamento` stands in, so later reads of its bank,
                // agency and account don't hit null.
                var contratoMeioPagamento = servicoDoContrato.ObterPor(meioPagamentoDto?.ContratoCodigo ?? 0, true) ?? new ContratoBancarioDePagamento();
                var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();

                var todosOsBancos = _service.GetRequiredService<ITodosOsBancos>();
                // The typed line takes precedence when both are sent. A barcode alone is copied
                // in, and `GeraLinhaDigitavel` derives the typed line from it. With neither, the
                // object keeps its defaults.
                if (!string.IsNullOrEmpty(meioPagamentoDto.LinhaDigitavel))
                    linhaDigitavelOuCodigoDeBarras.LinhaDigitavel = meioPagamentoDto.LinhaDigitavel;
                else if (!string.IsNullOrEmpty(meioPagamentoDto.CodigoDeBarras))
                {
                    linhaDigitavelOuCodigoDeBarras.CodigoDeBarras = meioPagamentoDto.CodigoDeBarras;
                    linhaDigitavelOuCodigoDeBarras.GeraLinhaDigitavel();

                }

                // Only collection boletos carry a meaningful segment; every other type uses
                // `NaoDefinido`, which also goes into the filter below.
                var tipoSegmentoDeBoleto = linhaDigitavelOuCodigoDeBarras.TipoDeBoleto == TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao
                    ? linhaDigitavelOuCodigoDeBarras.SegmentoDoBoleto
                    : TipoSegmentoDeBoletoEnum.NaoDefinido;

                var tipoMeioPagamento =
                    linhaDigitavelOuCodigoDeBarras.TipoDeBoleto == TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao
                        ? TiposDeMeioPagamento.BoletoDeArrecadacao
                        : TiposDeMeioPagamento.Boleto;

                var listaSegmentoDeBoleto = ObterSegmentoDoBoleto(tipoSegmentoDeBoleto);

                // Passes 0 as the transfer type. `ContruaListaDeFiltro` adds a transfer filter
                // only when that value differs from `TiposDeTransferenciaEnum.Nenhum`.
                var filtros = ContruaListaDeFiltro(tipoMeioPagamento, tipoSegmentoDeBoleto, 0);
                //vincula forma de pagamento do banco com o meio de pagamento
                var vinculoFormaPagtoBancoMeioPagto = todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento.ObterPor(filtros).ToDictionary(c => (int)c.FormaDePagamentoBanco, c => c.Codigo);

                // Keeps the bank payment types that have a link, in the order `ObterTodos` returns
                // them.
                var formasDePagamentoBancos = todosOsTiposDeFormasDePagamentoBanco.ObterTodos().Where(c => vinculoFormaPagtoBancoMeioPagto.Keys.Contains(c.Key)).ToList();

                var segmentosNaoPermitidoForaDaForma = new List<TipoSegmentoDeBoletoEnum> { TipoSegmentoDeBoletoEnum.EnergiaEletricaEGas, TipoSegmentoDeBoletoEnum.Saneamento, TipoSegmentoDeBoletoEnum.Telecomunicacoes };
                // For any segment except the three listed, a "Não configurada" option with key 0
                // goes first and so becomes the default. For those three segments, the first
                // linked method is the default.
                if (!segmentosNaoPermitidoForaDaForma.Contains(linhaDigitavelOuCodigoDeBarras.SegmentoDoBoleto))
                    formasDePagamentoBancos.Insert(0, new KeyValuePair<int, string>(0, "Não configurada"));

                // On an empty list `FirstOrDefault` yields a default pair, so the key is 0.
                var formaDePagamentoBanco = formasDePagamentoBancos.FirstOrDefault().Key;

                // Matching bank codes force own-bank settlement even when that method is not in
                // the combo list. For example, if the contract's bank code and the boleto's are
                // equal, the result is `LiquidacaoTitulosDoProprioBanco`.
                if (contratoMeioPagamento.CodigoDoBanco == linhaDigitavelOuCodigoDeBarras.CodigoDoBanco)
                {
                    formaDePagamentoBanco = (int)TiposDeFormaDePagamentoBancoEnum.LiquidacaoTitulosDoProprioBanco.To<int>();
                }
                // A different, non-empty boleto bank code selects payment of other banks' boletos.
                // When the boleto has no bank code, the earlier default stays.
                if (contratoMeioPagamento.CodigoDoBanco != linhaDigitavelOuCodigoDeBarras.CodigoDoBanco &&
                    !string.IsNullOrEmpty(linhaDigitavelOuCodigoDeBarras.CodigoDoBanco))
                {
                    formaDePagamentoBanco = (int)TiposDeFormaDePagamentoBancoEnum.PagamentoDeTitulosDeOutrosBancos.To<int>();
                }

                DateTime? dataVencimento;
                // A positive result overrides both bank-code choices above. The helper returns 0
                // for every non-collection boleto, so those keep the bank-based choice.
                var formaDePagamentoBancodevedorMunicipal = ObterTiposDeFormaDePagamento(formasDePagamentoBancos, meioPagamentoDto.Parcelas, linhaDigitavelOuCodigoDeBarras, out dataVencimento);
                if (formaDePagamentoBancodevedorMunicipal > 0) formaDePagamentoBanco = formaDePagamentoBancodevedorMunicipal;

                // A boleto without its own due date falls back to the latest installment due date,
                // or null when there are no installments.
                var vencimento = !linhaDigitavelOuCodigoDeBarras.BoletoTemVencimento
                    ? meioPagamentoDto.Parcelas?.OrderByDescending(x => x.DataVencimento)?.FirstOrDefault()?.DataVencimento
                    : (DateTime?)linhaDigitavelOuCodigoDeBarras.DataDeVencimento;

                // A fixed single-entry list returned as `IdentificadorTributo`.
                var familiaFgts = new List<string>
                {
                    93.ToString()
                };

                var parametro = todosOsParametros.Obter();

                var quantidadeDeItensDeFormulario = 0;
                // The counts come back through `out` parameters and are returned separately from
                // the lists shown in the combos.
                var itensDeFormulario = ObterItensDeFormulario(parametro, meioPagamentoDto.Parcelas, contratoMeioPagamento, out quantidadeDeItensDeFormulario);
                var quantidadeDeBeneficiarios = 0;
                var beneficiariosPagamento = ObterBeneficiarioPagamento(meioPagamentoDto.Parcelas, parametro, out quantidadeDeBeneficiarios);
                var observacaoDocumentsPrevisao = string.Empty;

                // The property pattern also covers a null `parametro`. Distinct non-empty notes
                // are joined in first-appearance order, so the notes "A", "", "A", "B" give "A,
                // B".
                if (parametro is { SugerirObservacaoDoumentoNaPrevisao: true })
                {
                    observacaoDocumentsPrevisao = string.Join(", ", meioPagamentoDto.Parcelas.Where(x => !string.IsNullOrEmpty(x.Observacao)).GroupBy(x => x.Observacao).Select(x => x.Key));
                }

                var todosOsBanco = todosOsBancos.ObterTodos();
                // The placeholder with an empty code heads the bank combo. The same list goes to
                // `ObterNomeDoContrato`, so a contract with an empty bank code resolves to this
                // name.
                todosOsBanco.Insert(0, new Banco { Codigo = string.Empty, Nome = "Banco não cadastrado" });

                var administracaoPagamentoAuxiliaresMeioPagamento = new AdministracaoPagamentoAuxiliaresMeioPagamento()
                {
                    Parametro = parametro,
                    Bancos = todosOsBanco.Select(b => new
                        DadosParaCombo() { Codigo = b.Codigo, Descricao = b.Nome }).ToList(),
                    Beneficiarios = beneficiariosPagamento.Select(bf => new DadosParaCombo
                    {
                        Codigo = bf.Codigo.ToString(),
                        Descricao = bf.NomeDoContato
                    }).ToList(),
                    ItensDeFormularios = itensDeFormulario.Select(f => new DadosParaCombo
                    {
                        Codigo = f.Codigo.ToString(),
                        Descricao = f.Descricao
                    }).ToList(),
                    SegmentosBoletos = listaSegmentoDeBoleto.Select(s => new DadosParaCombo
                    {
                        Codigo = s.Key.ToString(),
                        Descricao = s.Value
                    }).ToList(),
                    FormaDePagamentoBancos = formasDePagamentoBancos.Select(f => new DadosParaCombo
                    {
                        Codigo = f.Key.ToString(),
                        Descricao = f.Value
                    }).ToList()
                };

                // Automatic discount is suggested only when the parameter allows it and the
                // installments' discounts add up to more than zero.
                var aplicarDesconto = parametro.SugerirDescontoPorInstrucao && meioPagamentoDto.Parcelas.Sum(p => p.ValorDoDesconto) > 0;

                var nomeDoContrato = ObterNomeDoContrato(contratoMeioPagamento, todosOsBanco);
                // `VisualizarFormas` counts the "Não configurada" option, so one real method plus
                // that option shows the combo. `VisualizarDataVencimento` is true when the boleto
                // has no due date or the contract's `NaoBloquearBoletoVencido` is anything but
                // false, null included. `CodigoDaReceita` and `IdentificadorFgts` take the first
                // non-empty value across the installments.
                return Ok(new
                {
                    Linha = linhaDigitavelOuCodigoDeBarras,
                    PermiteBoletoVencido = linhaDigitavelOuCodigoDeBarras.TipoDeBoleto == TiposDeMeioDePagamentoBoleto.BoletoBancario,
                    PermiteBoletoSemValor = linhaDigitavelOuCodigoDeBarras.TipoDeBoleto == TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao,
                    DataDeVencimentoDoTributo = dataVencimento,
                    FormaDePagamentoBancoId = formaDePagamentoBanco,
                    DataDeVencimento = vencimento,
                    IdentificadorTributo = familiaFgts,
                    CodigoDaReceita = meioPagamentoDto.Parcelas?
                        .FirstOrDefault(p => !string.IsNullOrEmpty(p.CodigoDaReceita))?.CodigoDaReceita ?? string.Empty,
                    IdentificadorFgts = meioPagamentoDto.Parcelas?
                        .FirstOrDefault(p => !string.IsNullOrEmpty(p.IdentificadorFgts))?.IdentificadorFgts ?? string.Empty,
                    QuantidadeDeFormulario = quantidadeDeItensDeFormulario,
                    QuantidadeDeBeneficiario = quantidadeDeBeneficiarios,
                    AplicarDescontoAutomatico = aplicarDesconto,
                    Auxiliares = administracaoPagamentoAuxiliaresMeioPagamento,
                    ContratoNome = nomeDoContrato,
                    TipoDeBoleto = linhaDigitavelOuCodigoDeBarras.TipoDeBoleto.To<int>().ToString(),
                    MeioPagamento = tipoMeioPagamento,
                    CamposVisiveis = new
                    {
                        VisualizarSegmento = listaSegmentoDeBoleto.Count > 1,
                        VisualizarFormas = formasDePagamentoBancos.Count > 1,
                        VisualizarDataVencimento = (!linhaDigitavelOuCodigoDeBarras.BoletoTemVencimento || contratoMeioPagamento?.NaoBloquearBoletoVencido != false),
                        VisualizarValor = !linhaDigitavelOuCodigoDeBarras.BoletoTemValor,
                    },
                    SegmentoDoBoleto = tipoSegmentoDeBoleto.To<int>(),
                    ObservacaoDocumentoPrevisao = observacaoDocumentsPrevisao
                });
            }
            catch (Exception ex)
            {
                // Any exception in the body, including lookups, parsing and duplicate keys,
                // becomes 409 Conflict carrying only its message.
                return Conflict(new { message = ex.Message });
            }
        }
        /// <summary>
        /// Builds "[bank name] [agency] [account] [agreement]". The bank name comes from the given
        /// list by exact code match; an unmatched code is labelled "&lt;SEM NOME&gt;".
        /// </summary>
        private string ObterNomeDoContrato(ContratoBancarioDePagamento contratoMeioPagamento, List<Banco> bancos)
        {
            Func<string, Banco> obterBanco = codigo =>
            {
                var banco = bancos.FirstOrDefault(c => c.Codigo == codigo);
                if (banco == null)
                {
                    banco = new Banco();
                    banco.Codigo = "000";
                    banco.Nome = "<SEM NOME>";
                }
                return banco;
            };
            return $"[{obterBanco(contratoMeioPagamento.CodigoDoBanco).Nome}] [{contratoMeioPagamento.Agencia}] [{contratoMeioPagamento.ContaCorrente}] [{contratoMeioPagamento.NumeroDoConvenio}]";
        }
        /// <summary>
        /// Returns 0 and a null date unless the boleto is a collection boleto whose first
        /// installment has tax type 90. In that case the first non-zero tax type is also 90, so the
        /// lookup searches for key 90. With types [90, 5], it returns 90 if the list holds key 90
        /// and 0 otherwise, and the date comes from the first installment. A first installment with
        /// any other type returns 0.
        /// </summary>
        private int ObterTiposDeFormaDePagamento(List<KeyValuePair<int, string>> todosOsTiposDeFormaDePagamento, List<Parcela> parcelas, LinhaDigitavelDoBoleto linhaDigitavelDoBoleto, out DateTime? dataVencimento)
        {
            if (linhaDigitavelDoBoleto.TipoDeBoleto != TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao)
            {
                dataVencimento = null;
                return 0;
            }
            // Installments with tax type 0 are ignored; with none left, the method falls through
            // to 0 and null.
            var tributos = parcelas.Where(c => c.TipoImposto != 0).Select(c => c.TipoImposto).ToList();
            if (tributos.Any())
            {
                var formasEncontradas = todosOsTiposDeFormaDePagamento.FirstOrDefault(c => c.Key == tributos.FirstOrDefault());
                var isDevedorMunicipal = parcelas.FirstOrDefault()?.TipoImposto == 90;
                if (isDevedorMunicipal)
                {
                    dataVencimento = parcelas.FirstOrDefault()?.DataVencimento;
                    return formasEncontradas.Key;
                }
            }
            dataVencimento = null;
            return 0;
        }
        /// <summary>
        /// The array always holds a payment-method filter and then a segment filter. A
        /// transfer-type filter is appended third only when a type other than `Nenhum` is given.
        /// </summary>
        private IFiltroFormaDePagamentoBancoComMeioDePagamento[] ContruaListaDeFiltro(TiposDeMeioPagamento tipoMeioPagamento,
        TipoSegmentoDeBoletoEnum tipoSegmentoDeBoleto,
        TiposDeTransferenciaEnum tiposDeTransferenciaEnum = TiposDeTransferenciaEnum.Nenhum)
        {
            var filtros = new List<IFiltroFormaDePagamentoBancoComMeioDePagamento>();
            var filtroPorMeioDePagamento = AdicionaFiltroVinculoFormaPagtoBanco<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento>(filtros);
            filtroPorMeioDePagamento.MeioDePagamento = tipoMeioPagamento;

            var filtroPorSegmentoDoBoleto = AdicionaFiltroVinculoFormaPagtoBanco<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto>(filtros);
            filtroPorSegmentoDoBoleto.SegmentoDoBoleto = tipoSegmentoDeBoleto;

            if (tiposDeTransferenciaEnum != TiposDeTransferenciaEnum.Nenhum)
            {
                var filtroPorTipoDeTransferencia = AdicionaFiltroVinculoFormaPagtoBanco<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia>(filtros);
                filtroPorTipoDeTransferencia.TipoDeTransferencia = tiposDeTransferenciaEnum;
            }

            return filtros.ToArray();
        }

        /// <summary>
        /// Returns the filter of type `TT` already in the collection, if one is there. Otherwise a
        /// new one is resolved from `_service` and appended. A second request for the same type
        /// gets the same instance, so its later assignment overwrites the first.
        /// </summary>
        private TT AdicionaFiltroVinculoFormaPagtoBanco<TT>(ICollection<IFiltroFormaDePagamentoBancoComMeioDePagamento> filtros) where TT : IFiltroFormaDePagamentoBancoComMeioDePagamento
        {
            var filtroUtilizavel = filtros.FirstOrDefault(c => c is TT);
            if (filtroUtilizavel != null) return (TT)filtroUtilizavel;

            var novoFiltro = _service.GetRequiredService<TT>();
            filtros.Add(novoFiltro);
            return novoFiltro;
        }
    }
}
