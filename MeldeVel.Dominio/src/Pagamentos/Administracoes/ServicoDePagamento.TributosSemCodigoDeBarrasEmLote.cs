/*
 * Builds payment forecasts (Boleto records) for taxes paid without a barcode, in batches of
 * instalments, and holds helpers for copying a forecast into a Pix QR code payment method,
 * refreshing the instalments linked to a boleto, building cancellation records, picking a
 * forecast's bank code and stamping occurrence log entries. The public entry point splits the
 * instalments into LancamentoContabilManualDePagamento ones and all others, and loads user fields
 * for them from the SAP documents. Both fill methods then append to one shared forecast list,
 * which PreencherCombosPrevisoes processes last. UpdateListaDeParcelas reuses the shared
 * _filtroPorChave field and overwrites it on every instalment.
 */
using FluentValidation;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using static MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Boleto;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento : IServicoDePagamento
    {
        /// <summary>
        /// Copies a forecast into a new Pix QR code payment method and attaches novoContrato as its
        /// contract. BoeSum fills both TotalDoPagamento and ValorDoBoleto, DueDate becomes the
        /// payment date and DataVencimento the due date. The integer segment, payment-type and
        /// bank-form fields are cast straight to their enums.
        /// </summary>
        private MeioDePagamentoPixQrCode ObtemMeioDePagamentoPixQrCode(Boletos.Boleto previsao, ContratoBancarioDePagamento novoContrato)
        {
            var meioPix = new MeioDePagamentoPixQrCode(_validadorMeioPagamentoPixQrCode)
            {
                CodigoDoBanco = previsao.CodigoBanco,
                CodigoDoContrato = previsao.CodigoDoContrato,
                DataDePagamento = previsao.DueDate,
                TotalDoPagamento = previsao.BoeSum,

                NumeroDoDocumento = previsao.NumeroDoDocumento,
                ValorDoBoleto = previsao.BoeSum,
                Vencimento = previsao.DataVencimento,
                Observacao = previsao.Observacao,
                SegmentoDoBoleto = (Boletos.TipoSegmentoDeBoletoEnum)previsao.SegmentoDoBoleto,
                TipoDePagamento = (TiposDeMeioPagamento)previsao.TipoMeioPagamento,
                FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)previsao.FormaDePagamentoBanco,
                CodigoDaReceita = previsao.CodigoDaReceita,
                TipoDePagamentoBancoEnum = previsao.TipoDePagamentoBancoEnum,

                ItemDeFormulario = previsao.ItemDeFormulario,
                CnpjContribuinte = previsao.CnpjContribuinte,
                Projeto = previsao.Projeto,

                QrCodePix = previsao.QrCodePix,
                LinkUrlPix = previsao.LinkUrlPix,
                TxId = previsao.TxIdPix,
                TipoDePagamentoBanco = previsao.TipoDePagamentoBanco,
                BeneficiarioDePagamento = previsao.BeneficiarioDePagamento,
                DescontoPorInstrucao = previsao.DescontoPorInstrucao,
                PermitirPagaBoletoMultaJuros = previsao.PermitirPagaBoletoMultaJuros,
                Contrato = novoContrato
            };

            return meioPix;
        }

        private List<Parcela> UpdateListaDeParcelas(Boletos.Boleto boleto, ContratoBancarioDePagamento contrato)
        {
            // Loads the instalments linked to the boleto number and the exchange rates for the
            // server's current date, which every instalment recalculation below uses.
            var listaDeParcelas = _todasAsParcelas.ObtemParcelaVinculadaAoBoletoPor(boleto.BoeNum);
            var taxasDeCambio = _todasAsTaxaDeCambio.ObterPor(_dataDoServidor.DataAgora().Date);

            listaDeParcelas.ForEach(c =>
            {
                // Must run before the filter is filled, because NumeroInterno is part of the
                // lookup key for the open instalment.
                c.NumeroInterno = c.NumeroManual;
                // Recalculates the instalment for the withheld-tax field using today's rates; this
                // happens for every instalment, whatever the contract's project flag.
                _servicoDeParcela.ObtemNovaParcelaPeloCampo(c, nameof(Parcela.ValorDoImpostoRetido), taxasDeCambio, 0, false);
                // A null flag counts as not set, so project copying only happens when the contract
                // explicitly asks for it.
                if (contrato.AtribuirProjetoDocumentoPagamento != true)
                    return;
                // _filtroPorChave is a shared field, so each instalment overwrites it and the last
                // instalment's key stays in it after the loop.
                _filtroPorChave.NumeroDaParcela = c.NumeroDaParcela;
                _filtroPorChave.NumeroInterno = c.NumeroInterno;
                _filtroPorChave.TipoDeDocumento = c.TipoDeDocumento;
                var parcelaEmAberto = _todasAsParcelas.ObtemParcelaAbertaPor(_filtroPorChave);

                // The project is only replaced when an open instalment exists and has a non-empty
                // project; otherwise the instalment keeps its own.
                if (!string.IsNullOrEmpty(parcelaEmAberto?.Projeto))
                {
                    c.Projeto = parcelaEmAberto.Projeto;
                }
            });

            return listaDeParcelas;
        }

        /// <summary>
        /// Builds one minimal boleto per input, carrying only key, number, contract and a single
        /// cancellation occurrence. Each boleto gets its own occurrence object with its own
        /// timestamp.
        /// </summary>
        private List<Boleto> ObtemListaParaCancelar(List<Boleto> listaDeBoleto)
        {
            var listaNova = new List<Boleto>();
            string msg = "Pagamento cancelado por Transferencia de Contrato!";

            foreach (var boleto in listaDeBoleto)
            {
                var ocorrencia = ObtemOcorrenciaPagamento(EnumOrigemOcorrenciaDoPagamento.CancelamentoPagamento, msg);

                // The collection initializer calls Add on the list the property already holds, so
                // Boleto must create that list itself.
                var novoBoleto = new Boleto()
                {
                    BoeKey = boleto.BoeKey,
                    BoeNum = boleto.BoeNum,
                    CodigoDoContrato = boleto.CodigoDoContrato,
                    ListaDeOcorrenciasDoPagamento = { ocorrencia }
                };

                listaNova.Add(novoBoleto);
            }

            return listaNova;
        }

        /// <summary>
        /// Returns the bank code for the forecast's payment type. For plain boletos it takes the
        /// first three characters of the barcode, so that barcode needs at least three characters.
        /// Transfer, Pix transfer and Pix QR code use CodigoBanco, and every other type gets an
        /// empty string.
        /// </summary>
        private static string ObtemBancoDoPagamento(Boleto boleto)
        {
            switch (boleto.TipoMeioPagamentoEnum)
            {
                case TiposDeMeioPagamento.Boleto:
                    return boleto.CodigoBarras.Substring(0, 3);
                case TiposDeMeioPagamento.Transferencia:
                    return boleto.CodigoBanco;
                case TiposDeMeioPagamento.PixTransferencia:
                    return boleto.CodigoBanco;
                case TiposDeMeioPagamento.PixQrCode:
                    return boleto.CodigoBanco;
            }

            return string.Empty;
        }

        /// <summary>
        /// Origem stores the enum's integer value. The user is the literal "Serviço" when
        /// ChamadoPeloServico is set, and the connected user's name otherwise. DataProcesso uses
        /// local machine time, not the server-date service used elsewhere in this class.
        /// </summary>
        private OcorrenciasDoPagamento ObtemOcorrenciaPagamento(EnumOrigemOcorrenciaDoPagamento origemOcorrencia, string mensagem)
        {
            var ocorrencia = new OcorrenciasDoPagamento()
            {
                Origem = Convert.ToInt32(origemOcorrencia),
                Ocorrencia = mensagem,
                UsuarioProcesso = ChamadoPeloServico ? "Serviço" : _usuarioConectado.UserName,
                DataProcesso = DateTime.Now
            };

            return ocorrencia;
        }

        public List<Boleto> ObterListaDePrevisaoPorTributosSemCodigoDeBarrasEmLote(List<Parcela> parcelas,
            ParametroDaTributoSemCodigoDeBarraEmLote parametroParaTributoSemCodigoDeBarraEmLote)
        {
            var listaDePrevisaoDePagamento = new List<Boleto>();
            // A null parameter returns null rather than the empty list created above, so callers
            // must handle null.
            if (parametroParaTributoSemCodigoDeBarraEmLote == null)
                return null;

            var contratoBancario = parametroParaTributoSemCodigoDeBarraEmLote.Contrato;

            // Distinct branch codes of the batch; they are used to load each branch's default
            // contract.
            var filiaisUnicas = parcelas.GroupBy(x => x.CodigoDaFilial).Select(x => x.Key).ToList();
            var contratosPadroesDasFiliais = ObterContratosPadroesDasFiliais(filiaisUnicas, parametroParaTributoSemCodigoDeBarraEmLote.PagarNoContratoPadraoDaFilial);

            // Ids of the documents behind all instalments except
            // LancamentoContabilManualDePagamento ones; the instalment numbers below come from the
            // same filtered list.
            var idsDocumentosOriginais = parcelas
                .Where(p => p.TipoDeDocumento != TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento)
                .Select(p => new IdDoDocumento
                {
                    TipoDoDocumento = p.TipoDeDocumento.To<int>(),
                    DocumentoId = p.NumeroInterno
                })
                .ToList();
            var parcelaNumero = parcelas
               .Where(p => p.TipoDeDocumento != TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento)
                .Select(x => x.NumeroDaParcela.To<int>())
                .ToList();

            // The discount field is always requested, while fine and interest are only added when
            // the payment parameters say to read them from user fields.
            var camposDeUsuarioParaSelecionar = new List<string> { "U_IV_Desconto" };

            if (_parametrosPagamento != null)
            {
                var considerarMultaJuros = _parametrosPagamento.ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto;

                if (considerarMultaJuros)
                {
                    camposDeUsuarioParaSelecionar.Add("U_IV_Multa");
                    camposDeUsuarioParaSelecionar.Add("U_IV_Juros");
                }
            }

            var parcelasComCampoUsuario = _todasAsParcelasDosDocumentosDoSap.ObterPorComCampoDeUsuario(idsDocumentosOriginais, parcelaNumero, camposDeUsuarioParaSelecionar.ToArray());
            var filiais = _todasAsFiliais.ObterTodas();

            // Instalments other than LancamentoContabilManualDePagamento ones go to the
            // per-instalment fill. Both fills receive the same field names and append to the same
            // forecast list.
            PreencherPrevisaoDeTributosSemCodigoDeBarras(
                parcelas.Where(c => c.TipoDeDocumento != TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento).ToList(),
                listaDePrevisaoDePagamento, filiais, contratoBancario, parametroParaTributoSemCodigoDeBarraEmLote, parcelasComCampoUsuario, contratosPadroesDasFiliais, "U_IV_Multa", "U_IV_Juros","U_IV_Desconto");

            // LancamentoContabilManualDePagamento instalments are handled apart, because the next
            // call merges them into one forecast per document.
            var parcelasLcm = parcelas.Where(c => c.TipoDeDocumento == TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento).ToList();

            PreencherPrevisaoDeTributosSemCodigoDeBarrasAgruparLcm(parcelasLcm,
                listaDePrevisaoDePagamento, filiais, contratoBancario, parametroParaTributoSemCodigoDeBarraEmLote, parcelasComCampoUsuario, contratosPadroesDasFiliais, "U_IV_Multa", "U_IV_Juros", "U_IV_Desconto");

            // Runs once over both sets of forecasts, after both fills have appended theirs.
            PreencherCombosPrevisoes(listaDePrevisaoDePagamento, true);

            return listaDePrevisaoDePagamento;
        }

        /// <summary>
        /// Creates one forecast per internal document number from
        /// LancamentoContabilManualDePagamento instalments. It sums the group's totals, fines and
        /// interest, optionally replaces fine and interest with user-field values, subtracts any
        /// discount from the principal, then builds, validates and appends the forecast and its
        /// payment method.
        /// </summary>
        private void PreencherPrevisaoDeTributosSemCodigoDeBarrasAgruparLcm(List<Parcela> parcelasLcm,
            List<Boleto> listaDePrevisaoDePagamento, List<Filial> filiais, ContratoBancarioDePagamento contratoBancario,
            ParametroDaTributoSemCodigoDeBarraEmLote parametroParaTributoSemCodigoDeBarraEmLote,
            List<ParcelaDoDocumentoDoSap> parcelasComCampoUsuario, List<ContratoBancarioDePagamento> contratosPadroesDasFiliais,
            string campoMultaParcela, string campoJurosParcela, string campoDescontoParcela)
        {
            foreach (var grupoDeParcelas in parcelasLcm.GroupBy(c => c.NumeroInterno))
            {
                var parcela = grupoDeParcelas.FirstOrDefault() ?? new Parcela();
                // Changes the caller's Parcela object, since the group's first instalment is the
                // same instance as in the input list, and then recalculates it on the discount
                // field with no exchange rates.
                parcela.ValorDoDesconto = 0m;

                // With multiple branches on, the instalment's own branch is used and may be null
                // when no code matches; otherwise the first branch is used.
                var filial = _detalheDaEmpresa.MultiplasFiliaisAtivada
                    ? filiais.FirstOrDefault(f => f.Codigo == parcela.CodigoDaFilial)
                    : filiais.FirstOrDefault();

                _servicoDeParcela.ObtemNovaParcelaPeloCampo(parcela, nameof(Parcela.ValorDoDesconto), new List<TaxaDeCambio>(), 0, false);

                // The contract parameter is reassigned here, so each group gets its branch's
                // default contract. A branch without one gets an empty contract that carries no
                // code.
                if (parametroParaTributoSemCodigoDeBarraEmLote.PagarNoContratoPadraoDaFilial)
                {
                    var contratoPadraoDaFilial = contratosPadroesDasFiliais?.FirstOrDefault(x => x.CodigoDaFilial == parcela.CodigoDaFilial);
                    contratoBancario = contratoPadraoDaFilial ?? new ContratoBancarioDePagamento();
                }

                var totalDoPagamento = grupoDeParcelas.Sum(c => c.TotalDoPagamento);
                var totalDeMulta = grupoDeParcelas.Sum(c => c.ValorMulta);
                var totalDeJuros = grupoDeParcelas.Sum(c => c.ValorDoJurosMora);

                var valorTotal = totalDoPagamento;
                // Example: a total of 1000 with fines of 20 and interest of 10 gives a principal
                // of 970; BoeSum stays at the full 1000.
                var valorPrincipal = totalDoPagamento - (totalDeMulta + totalDeJuros);
                var valorMulta = totalDeMulta;
                var valorJuros = totalDeJuros;
                var valorOutraEntidade = 0m;

                // Matches on the first instalment's document, object type and instalment number.
                // If nothing matches, fine and interest keep the group sums and the discount falls back to 0.
                var parcelaComCampoUsuario = parcelasComCampoUsuario.FirstOrDefault(x =>
                    x.DocEntry == parcela.NumeroInterno &&
                    x.ObjType == parcela.TipoDeDocumento.To<int>() &&
                    x.InstlmntID == parcela.NumeroDaParcela);

                // User-field values are read from the first instalment's record only and replace
                // the group sums. For example, fine 15 and interest 5 on a total of 1000 give a
                // principal of 980. A missing key yields 0.
                if (parcelaComCampoUsuario != null && _parametrosPagamento != null && _parametrosPagamento.ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto)
                {
                    valorMulta = (parcelaComCampoUsuario?.CamposDeUsuario.FirstOrDefault(x => x.Key == campoMultaParcela).Value ?? 0m).To<decimal>();
                    valorJuros = (parcelaComCampoUsuario?.CamposDeUsuario.FirstOrDefault(x => x.Key == campoJurosParcela).Value ?? 0m).To<decimal>();
                    valorPrincipal = totalDoPagamento - (valorMulta + valorJuros);
                }

                // The discount is read whenever a matching record exists, even when the fine and
                // interest flag is off. Example: 980 minus a discount of 5 gives 975.
                var valorDesconto = (parcelaComCampoUsuario?.CamposDeUsuario.FirstOrDefault(x => x.Key == campoDescontoParcela).Value ?? 0m).To<decimal>();
                valorPrincipal -= valorDesconto;

                var dataVencimento = parcela.DataVencimento;
                // The due date moves to the next business day when needed.
                var vencimentoEmDiaUtil = _servicoVencimentoDiaUtil.ObterProximoVencimentoDiaUtil(dataVencimento, null);

                // For the GPS form, the fine moves to ValorOutraEntidade and the fine field
                // becomes zero; the principal is unchanged.
                if (parametroParaTributoSemCodigoDeBarraEmLote.TiposDeFormaDePagamentoBancoEnum == TiposDeFormaDePagamentoBancoEnum.TributoGps)
                {
                    valorOutraEntidade = valorMulta;
                    valorMulta = 0m;
                }

                // Tax forecasts carry no supplier bank data. CodigoBanco is "0", and
                // TipoMeioPagamento is set to 4 next to the enum value.
                var previsao = new Boleto()
                {
                    CardCode = parcela.CodigoFornecedor,
                    CardName = parcela.NomeFornecedor,
                    CodigoDoContrato = contratoBancario.Codigo,
                    CodigoContaDoForn = 0,
                    CodigoBanco = "0",
                    NumeroDaAgencia = string.Empty,
                    NumeroDaConta = string.Empty,
                    BoeSum = valorTotal,
                    ValorPrincipal = valorPrincipal,
                    ValorDeMulta = valorMulta,
                    ValorDeJuros = valorJuros,
                    ValorOutraEntidade = valorOutraEntidade,
                    DueDate = parametroParaTributoSemCodigoDeBarraEmLote.DataDoPagamento,
                    TipoBoleto = Convert.ToInt32(TiposDeMeioDePagamentoBoleto.NaoDefinido).ToString(),
                    SituacaoDoBoleto = Convert.ToInt32(BoletoSituacao.Gerado),
                    TipoMeioPagamentoEnum = TiposDeMeioPagamento.TributoSemCodigoDeBarras,
                    TipoMeioPagamento = 4,
                    SegmentoDoBoleto = 0,
                    DataVencimento = vencimentoEmDiaUtil,
                    TipoDePagamentoBancoEnum = TipoDePagamentoBancoEnum.Tributo,
                    FormaDePagamentoBanco = parametroParaTributoSemCodigoDeBarraEmLote.TiposDeFormaDePagamentoId,
                    CodigoDaReceita = parcela.CodigoDaReceita,
                    CodigoDaFilial = parcela.CodigoDaFilial,
                    TipoDeDocumento = (int)parcela.TipoDeDocumento,
                    DocumentoId = parcela.NumeroInterno,
                    ItemDeFormulario = parametroParaTributoSemCodigoDeBarraEmLote.ItemDeFormulario,
                    CnpjContribuinte = ObterCnpjDoContribuinte(filial),
                    TipoIdentificacaoContribuite = EnumTipoDeInscricaoGenerico.NaoInformado.To<int>(),
                    Contrato = contratoBancario,
                    BoletoEhValido = true
                };

                var itemDeFormularioDaParcela = parcela.ItemDeFormulario;
                // A positive form item on the instalment overrides the one from the batch
                // parameter.
                if (itemDeFormularioDaParcela > 0)
                {
                    previsao.ItemDeFormulario = itemDeFormularioDaParcela;
                }

                // When the parameters are missing, the reference date and document number are
                // still suggested; only the explicit flag turns this off.
                if (!(_parametrosPagamento?.NaoSugerirPeriodoPagamentoImpostosSemCodDeBarras ?? false))
                {
                    previsao.DataReferencia = parcela.DataDocumento;
                    previsao.NumeroDoDocumento = parcela.NumeroNota.ToString();
                }

                var ocorrencia = ObtemOcorrenciaPagamento(EnumOrigemOcorrenciaDoPagamento.GeracaoPagamento, "Inclusão de Pagamento no SAP");
                previsao.ListaDeOcorrenciasDoPagamento.Add(ocorrencia);
                // All instalments of the group are attached to the one forecast, and the note
                // number is then derived from them.
                previsao.IncluirParcela(grupoDeParcelas.ToArray());
                previsao.CreateDate = _dataDoServidor.DataAgora();
                previsao.DueDate = parametroParaTributoSemCodigoDeBarraEmLote.DataDoPagamento;
                previsao.NumeroDaNota = ObterNumeroDaNota(previsao.Parcelas);

                // A new validator and payment method are built per group, so no validation state
                // carries between forecasts.
                var validador = new ValidadorDeMeioDePagamentoTributoSemCodigoDeBarra(_detalhesDaEmpresa, _todosOsDetalhesDoFeriado, _todosContratos);
                // It mirrors the forecast's split amounts, but always sets the reference date and
                // document number. It takes the form item and project from the batch parameter,
                // not from the instalment override.
                var meioDePagamento = new MeioDePagamentoTributoSemCodigoDeBarra(validador)
                {
                    DataVencimento = previsao.DataVencimento,
                    TipoDePagamentoBancoEnum = previsao.TipoDePagamentoBancoEnum,
                    CodigoDaReceita = previsao.CodigoDaReceita,
                    DataDePagamento = parametroParaTributoSemCodigoDeBarraEmLote.DataDoPagamento,
                    FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)previsao.FormaDePagamentoBanco,
                    DataReferencia = parcela.DataDocumento,
                    Projeto = parametroParaTributoSemCodigoDeBarraEmLote.Projeto,
                    RestrigirProjeto = parametroParaTributoSemCodigoDeBarraEmLote.RestringirProjeto,
                    SegmentoDoBoleto = (Boletos.TipoSegmentoDeBoletoEnum)previsao.SegmentoDoBoleto,
                    TipoDePagamentoBanco = previsao.TipoDePagamentoBanco,
                    NumeroDoDocumento = parcela.NumeroNota.ToString(),
                    CodigoDoContrato = previsao.CodigoDoContrato,
                    TotalDoPagamento = previsao.BoeSum,
                    ValorPrincipal = valorPrincipal,
                    ValorMulta = valorMulta,
                    ValorJuro = valorJuros,
                    ValorOutraEntidade = valorOutraEntidade,
                    Vencimento = parcela.DataVencimento,
                    CodigoDoBanco = previsao.CodigoBanco,
                    ItemDeFormulario = parametroParaTributoSemCodigoDeBarraEmLote.ItemDeFormulario,
                    CnpjContribuinte = previsao.CnpjContribuinte,
                    TipoDeIdentificacaoContribuite = EnumTipoDeInscricaoGenerico.NaoInformado.To<int>()
                };

                var parametros = _parametrosPagamento;
                if (parametros != null && parametros.SugerirObservacaoDoumentoNaPrevisao)
                {
                    // Distinct non-empty instalment notes are joined with ", ". For example, notes
                    // "A", "A" and "B" give "A, B".
                    previsao.Observacao = string.Join(", ", grupoDeParcelas
                        .Where(x => !string.IsNullOrEmpty(x.Observacao))
                        .GroupBy(x => x.Observacao)
                        .Select(x => x.Key));
                }

                // Both validation and log steps run before the payment method is linked and the
                // forecast is appended to the shared list.
                ValidarEPreencherLogParaTributoSemCodigoDeBarras(previsao);
                ValidarEPreencherLogParaContratoPadraoFilial(parametroParaTributoSemCodigoDeBarraEmLote.PagarNoContratoPadraoDaFilial, previsao);
                previsao.VinculeMeioDePagamento(meioDePagamento);
                listaDePrevisaoDePagamento.Add(previsao);
            }
        }
    }
}
