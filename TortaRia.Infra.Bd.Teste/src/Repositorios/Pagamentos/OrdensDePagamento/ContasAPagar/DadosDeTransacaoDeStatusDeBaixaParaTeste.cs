/*
 * Builds fixed TransacaoDeStatusDeBaixa object graphs. Each graph pairs an origin and destination
 * status, a payment date, a list of ContaAPagarBoletoSap entries that each carry a Boleto payment,
 * and a ContratoBancarioDePagamento. Every method builds its graph from scratch on each call, so a
 * caller can change what it gets without affecting the next call, and the methods share no state.
 * From case to case the methods vary the destination status, the contract flags
 * ProcessarBaixaIndividualRetorno and RestringirProjeto, the number of payable accounts, and
 * whether the boleto carries Parcela entries and of which types. One method returns a loose
 * Parcela list instead, and two set a status from the raw number 99 through a cast.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Pagamentos.Parcelas;
namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.OrdensDePagamento.ContasAPagar;

/// <summary>
/// Boleto codes run from 501 to 514 with no repeats across methods. The partner code is F followed
/// by the boleto code minus 500, padded to four digits, and the note number is ten times that same
/// offset; for boleto 507 the partner is F0007 and the note is "70". Keep this pattern when adding
/// cases so each account can be told apart by any of the three values.
/// </summary>
public static class DadosDeTransacaoDeStatusDeBaixaParaTeste
{
    /// <summary>
    /// Gerado to Cancelado with one account and a contract whose two flags are false and whose
    /// Projeto is empty; most cancellation and invalid-status cases below reuse this contract
    /// shape.
    /// </summary>
    public static TransacaoDeStatusDeBaixa ObterTransacaoComDestinoCanceladoParaTeste()
    {
        return new TransacaoDeStatusDeBaixa
        {
            StatusDeOrigem = StatusDasTransacaosDeBaixa.Gerado,
            StatusDeDestino = StatusDasTransacaosDeBaixa.Cancelado,
            DataPagamento = new DateTime(2026, 1, 10),
            ContasAPagas =
            [
                new ContaAPagarBoletoSap
                {
                    CodigoDoBoleto = 501,
                    CodigoDoParceiro = "F0001",
                    NomeDoParceiro = "Fornecedor Cancelado",
                    Pagamento = new Boleto
                    {
                        NumeroDaNota = "10"
                    }
                }
            ],
            Contrato = new ContratoBancarioDePagamento
            {
                ProcessarBaixaIndividualRetorno = false,
                RestringirProjeto = false,
                Projeto = string.Empty
            }
        };
    }

    /// <summary>
    /// Matches the cancellation case in shape and contract, with Pago as the destination and its
    /// own codes and date, so any difference in outcome comes from the destination status.
    /// </summary>
    public static TransacaoDeStatusDeBaixa ObterTransacaoSemProcessarBaixaIndividualParaTeste()
    {
        return new TransacaoDeStatusDeBaixa
        {
            StatusDeOrigem = StatusDasTransacaosDeBaixa.Gerado,
            StatusDeDestino = StatusDasTransacaosDeBaixa.Pago,
            DataPagamento = new DateTime(2026, 1, 11),
            ContasAPagas =
            [
                new ContaAPagarBoletoSap
                {
                    CodigoDoBoleto = 502,
                    CodigoDoParceiro = "F0002",
                    NomeDoParceiro = "Fornecedor Sem Individual",
                    Pagamento = new Boleto
                    {
                        NumeroDaNota = "20"
                    }
                }
            ],
            Contrato = new ContratoBancarioDePagamento
            {
                ProcessarBaixaIndividualRetorno = false,
                RestringirProjeto = false,
                Projeto = string.Empty
            }
        };
    }

    /// <summary>
    /// Pago destination with both contract flags true and Projeto "PROJ-503". Like every non-empty
    /// Projeto in this class, the project string is built from the boleto code.
    /// </summary>
    public static TransacaoDeStatusDeBaixa ObterTransacaoComProcessarBaixaIndividualParaTeste()
    {
        return new TransacaoDeStatusDeBaixa
        {
            StatusDeOrigem = StatusDasTransacaosDeBaixa.Gerado,
            StatusDeDestino = StatusDasTransacaosDeBaixa.Pago,
            DataPagamento = new DateTime(2026, 1, 12),
            ContasAPagas =
            [
                new ContaAPagarBoletoSap
                {
                    // ObervacoesDoDiario is set only here; every other account leaves it at the
                    // type's default, so this is the one case with a fixed observation text to
                    // compare against.
                    CodigoDoBoleto = 503,
                    CodigoDoParceiro = "F0003",
                    NomeDoParceiro = "Fornecedor Individual",
                    ObervacoesDoDiario = "Observacao fixa do diario",
                    Pagamento = new Boleto
                    {
                        NumeroDaNota = "30"
                    }
                }
            ],
            Contrato = new ContratoBancarioDePagamento
            {
                ProcessarBaixaIndividualRetorno = true,
                RestringirProjeto = true,
                Projeto = "PROJ-503"
            }
        };
    }

    /// <summary>
    /// Origin and destination are both Gerado, a transition to the same status, with both contract
    /// flags true. Apart from its codes and date, only the destination differs from the
    /// individual-processing case above.
    /// </summary>
    public static TransacaoDeStatusDeBaixa ObterTransacaoComStatusDeDestinoGeradoParaTeste()
    {
        return new TransacaoDeStatusDeBaixa
        {
            StatusDeOrigem = StatusDasTransacaosDeBaixa.Gerado,
            StatusDeDestino = StatusDasTransacaosDeBaixa.Gerado,
            DataPagamento = new DateTime(2026, 1, 13),
            ContasAPagas =
            [
                new ContaAPagarBoletoSap
                {
                    CodigoDoBoleto = 504,
                    CodigoDoParceiro = "F0004",
                    NomeDoParceiro = "Fornecedor Gerado",
                    Pagamento = new Boleto
                    {
                        NumeroDaNota = "40"
                    }
                }
            ],
            Contrato = new ContratoBancarioDePagamento
            {
                ProcessarBaixaIndividualRetorno = true,
                RestringirProjeto = true,
                Projeto = "PROJ-504"
            }
        };
    }

    /// <summary>
    /// The only method whose ContasAPagas holds more than one entry: boletos 505 and 506, partners
    /// F0005 and F0006, notes "50" and "60". It uses a Cancelado destination and a contract with
    /// both flags false.
    /// </summary>
    public static TransacaoDeStatusDeBaixa ObterTransacaoComDuasContasAPagasParaTeste()
    {
        return new TransacaoDeStatusDeBaixa
        {
            StatusDeOrigem = StatusDasTransacaosDeBaixa.Gerado,
            StatusDeDestino = StatusDasTransacaosDeBaixa.Cancelado,
            DataPagamento = new DateTime(2026, 1, 14),
            ContasAPagas =
            [
                new ContaAPagarBoletoSap
                {
                    CodigoDoBoleto = 505,
                    CodigoDoParceiro = "F0005",
                    NomeDoParceiro = "Fornecedor Um",
                    Pagamento = new Boleto
                    {
                        NumeroDaNota = "50"
                    }
                },
                new ContaAPagarBoletoSap
                {
                    CodigoDoBoleto = 506,
                    CodigoDoParceiro = "F0006",
                    NomeDoParceiro = "Fornecedor Dois",
                    Pagamento = new Boleto
                    {
                        NumeroDaNota = "60"
                    }
                }
            ],
            Contrato = new ContratoBancarioDePagamento
            {
                ProcessarBaixaIndividualRetorno = false,
                RestringirProjeto = false,
                Projeto = string.Empty
            }
        };
    }

    /// <summary>
    /// One boleto with three Parcela entries, one for each document type used in this class, in the
    /// order NotaFiscalDeEntrada, ContaAReceber, LancamentoContabilManualDePagamento. NumeroNota
    /// runs 700 to 702 and NumeroInterno 1 to 3, rising together, so code that filters parcels by
    /// type can be checked against a known note per type.
    /// </summary>
    public static TransacaoDeStatusDeBaixa ObterTransacaoComParcelasNoBoletoParaTeste()
    {
        return new TransacaoDeStatusDeBaixa
        {
            StatusDeOrigem = StatusDasTransacaosDeBaixa.Gerado,
            StatusDeDestino = StatusDasTransacaosDeBaixa.Pago,
            DataPagamento = new DateTime(2026, 1, 15),
            ContasAPagas =
            [
                new ContaAPagarBoletoSap
                {
                    CodigoDoBoleto = 507,
                    CodigoDoParceiro = "F0007",
                    NomeDoParceiro = "Fornecedor Com Parcelas",
                    Pagamento = new Boleto
                    {
                        NumeroDaNota = "70",
                        Parcelas =
                        [
                            new Parcela
                            {
                                TipoDeDocumento = TiposDeDocumentosDaParcelaEnum.NotaFiscalDeEntrada,
                                NumeroNota = 700,
                                NumeroInterno = 1
                            },
                            new Parcela
                            {
                                TipoDeDocumento = TiposDeDocumentosDaParcelaEnum.ContaAReceber,
                                NumeroNota = 701,
                                NumeroInterno = 2
                            },
                            new Parcela
                            {
                                TipoDeDocumento = TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento,
                                NumeroNota = 702,
                                NumeroInterno = 3
                            }
                        ]
                    }
                }
            ],
            Contrato = new ContratoBancarioDePagamento
            {
                ProcessarBaixaIndividualRetorno = true,
                RestringirProjeto = true,
                Projeto = "PROJ-507"
            }
        };
    }

    /// <summary>
    /// Shares its payment date with the three-parcel case, but the boleto holds a single
    /// LancamentoContabilManualDePagamento parcel. Its NumeroNota 703 and NumeroInterno 4 continue
    /// that case's numbering, so the two parcel sets do not overlap.
    /// </summary>
    public static TransacaoDeStatusDeBaixa ObterTransacaoComApenasParcelaLcmNoBoletoParaTeste()
    {
        return new TransacaoDeStatusDeBaixa
        {
            StatusDeOrigem = StatusDasTransacaosDeBaixa.Gerado,
            StatusDeDestino = StatusDasTransacaosDeBaixa.Pago,
            DataPagamento = new DateTime(2026, 1, 15),
            ContasAPagas =
            [
                new ContaAPagarBoletoSap
                {
                    // Boleto code 514 is the highest in the class, although this method sits
                    // between the 507 and 508 cases; partner F0014 and note "140" still follow the
                    // code-derived pattern.
                    CodigoDoBoleto = 514,
                    CodigoDoParceiro = "F0014",
                    NomeDoParceiro = "Fornecedor Apenas Lcm",
                    Pagamento = new Boleto
                    {
                        NumeroDaNota = "140",
                        Parcelas =
                        [
                            new Parcela
                            {
                                TipoDeDocumento = TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento,
                                NumeroNota = 703,
                                NumeroInterno = 4
                            }
                        ]
                    }
                }
            ],
            Contrato = new ContratoBancarioDePagamento
            {
                ProcessarBaixaIndividualRetorno = true,
                RestringirProjeto = true,
                Projeto = "PROJ-514"
            }
        };
    }

    /// <summary>
    /// Both contract flags are on, but the boleto sets no Parcelas, so the property keeps whatever
    /// default the Boleto type gives it. This contrasts with the two parcel cases above, which use
    /// the same flag values.
    /// </summary>
    public static TransacaoDeStatusDeBaixa ObterTransacaoComContaSemParcelasNoBoletoParaTeste()
    {
        return new TransacaoDeStatusDeBaixa
        {
            StatusDeOrigem = StatusDasTransacaosDeBaixa.Gerado,
            StatusDeDestino = StatusDasTransacaosDeBaixa.Pago,
            DataPagamento = new DateTime(2026, 1, 16),
            ContasAPagas =
            [
                new ContaAPagarBoletoSap
                {
                    CodigoDoBoleto = 508,
                    CodigoDoParceiro = "F0008",
                    NomeDoParceiro = "Fornecedor Sem Parcelas No Boleto",
                    Pagamento = new Boleto
                    {
                        NumeroDaNota = "80"
                    }
                }
            ],
            Contrato = new ContratoBancarioDePagamento
            {
                ProcessarBaixaIndividualRetorno = true,
                RestringirProjeto = true,
                Projeto = "PROJ-508"
            }
        };
    }

    /// <summary>
    /// Returns a standalone list holding one LancamentoContabilManualDePagamento parcel that no
    /// transaction in this class references. A new list is built on each call.
    /// </summary>
    public static List<Parcela> ObterParcelasVinculadasAoBoletoParaTeste()
    {
        return
        [
            new Parcela
            {
                // NumeroNota 900 is also used by the NotaFiscalDeEntrada parcel in the
                // ItemDeFormulario case. There NumeroInterno is 1 and here it is 9, so a match on
                // NumeroNota alone would hit both.
                TipoDeDocumento = TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento,
                NumeroNota = 900,
                NumeroInterno = 9
            }
        ];
    }

    /// <summary>
    /// ContasAPagas is an empty collection, not null, paired with ProcessarBaixaIndividualRetorno
    /// true. A loop over the accounts runs zero times while the contract still asks for individual
    /// processing.
    /// </summary>
    public static TransacaoDeStatusDeBaixa ObterTransacaoSemContasAPagasParaTeste()
    {
        return new TransacaoDeStatusDeBaixa
        {
            StatusDeOrigem = StatusDasTransacaosDeBaixa.Gerado,
            StatusDeDestino = StatusDasTransacaosDeBaixa.Pago,
            DataPagamento = new DateTime(2026, 1, 17),
            ContasAPagas = [],
            Contrato = new ContratoBancarioDePagamento
            {
                ProcessarBaixaIndividualRetorno = true,
                RestringirProjeto = false,
                Projeto = string.Empty
            }
        };
    }

    /// <summary>
    /// The only contract with RestringirProjeto true and ProcessarBaixaIndividualRetorno false,
    /// with Projeto "PROJ-509": a project restriction applies while individual processing is off.
    /// </summary>
    public static TransacaoDeStatusDeBaixa ObterTransacaoComRestricaoDeProjetoSemProcessarIndividualParaTeste()
    {
        return new TransacaoDeStatusDeBaixa
        {
            StatusDeOrigem = StatusDasTransacaosDeBaixa.Gerado,
            StatusDeDestino = StatusDasTransacaosDeBaixa.Pago,
            DataPagamento = new DateTime(2026, 1, 18),
            ContasAPagas =
            [
                new ContaAPagarBoletoSap
                {
                    CodigoDoBoleto = 509,
                    CodigoDoParceiro = "F0009",
                    NomeDoParceiro = "Fornecedor Com Restricao De Projeto",
                    Pagamento = new Boleto
                    {
                        NumeroDaNota = "90"
                    }
                }
            ],
            Contrato = new ContratoBancarioDePagamento
            {
                ProcessarBaixaIndividualRetorno = false,
                RestringirProjeto = true,
                Projeto = "PROJ-509"
            }
        };
    }

    /// <summary>
    /// ItemDeFormulario = 15 is set only here, together with a single NotaFiscalDeEntrada parcel.
    /// The contract processes individually without project restriction, the reverse of the flag
    /// pair in the 509 case.
    /// </summary>
    public static TransacaoDeStatusDeBaixa ObterTransacaoComItemDeFormularioENotaFiscalParaTeste()
    {
        return new TransacaoDeStatusDeBaixa
        {
            StatusDeOrigem = StatusDasTransacaosDeBaixa.Gerado,
            StatusDeDestino = StatusDasTransacaosDeBaixa.Pago,
            DataPagamento = new DateTime(2026, 1, 19),
            ContasAPagas =
            [
                new ContaAPagarBoletoSap
                {
                    CodigoDoBoleto = 510,
                    CodigoDoParceiro = "F0010",
                    NomeDoParceiro = "Fornecedor Com Item Formulario",
                    Pagamento = new Boleto
                    {
                        NumeroDaNota = "100",
                        ItemDeFormulario = 15,
                        Parcelas =
                        [
                            new Parcela
                            {
                                TipoDeDocumento = TiposDeDocumentosDaParcelaEnum.NotaFiscalDeEntrada,
                                NumeroNota = 900,
                                NumeroInterno = 1
                            }
                        ]
                    }
                }
            ],
            Contrato = new ContratoBancarioDePagamento
            {
                ProcessarBaixaIndividualRetorno = true,
                RestringirProjeto = false,
                Projeto = string.Empty
            }
        };
    }

    /// <summary>
    /// The only transaction whose origin is Pago rather than Gerado. It moves to Cancelado, so it
    /// covers code that reacts to the origin status.
    /// </summary>
    public static TransacaoDeStatusDeBaixa ObterTransacaoComStatusDeOrigemPagoEDestinoCanceladoParaTeste()
    {
        return new TransacaoDeStatusDeBaixa
        {
            StatusDeOrigem = StatusDasTransacaosDeBaixa.Pago,
            StatusDeDestino = StatusDasTransacaosDeBaixa.Cancelado,
            DataPagamento = new DateTime(2026, 1, 20),
            ContasAPagas =
            [
                new ContaAPagarBoletoSap
                {
                    CodigoDoBoleto = 511,
                    CodigoDoParceiro = "F0011",
                    NomeDoParceiro = "Fornecedor Com Origem Paga",
                    Pagamento = new Boleto
                    {
                        NumeroDaNota = "110"
                    }
                }
            ],
            Contrato = new ContratoBancarioDePagamento
            {
                ProcessarBaixaIndividualRetorno = false,
                RestringirProjeto = false,
                Projeto = string.Empty
            }
        };
    }

    /// <summary>
    /// C# does not check enum casts, so (StatusDasTransacaosDeBaixa)99 compiles and holds 99
    /// whether or not the enum names that value. The destination stays the named Cancelado, so only
    /// the origin is unusual.
    /// </summary>
    public static TransacaoDeStatusDeBaixa ObterTransacaoComStatusDeOrigemInvalidoParaTeste()
    {
        return new TransacaoDeStatusDeBaixa
        {
            StatusDeOrigem = (StatusDasTransacaosDeBaixa)99,
            StatusDeDestino = StatusDasTransacaosDeBaixa.Cancelado,
            DataPagamento = new DateTime(2026, 1, 21),
            ContasAPagas =
            [
                new ContaAPagarBoletoSap
                {
                    CodigoDoBoleto = 512,
                    CodigoDoParceiro = "F0012",
                    NomeDoParceiro = "Fornecedor Com Origem Invalida",
                    Pagamento = new Boleto
                    {
                        NumeroDaNota = "120"
                    }
                }
            ],
            Contrato = new ContratoBancarioDePagamento
            {
                ProcessarBaixaIndividualRetorno = false,
                RestringirProjeto = false,
                Projeto = string.Empty
            }
        };
    }

    /// <summary>
    /// The reverse of the previous case: the origin is the named Gerado and the raw 99 goes into
    /// the destination, with the same contract that has both flags off.
    /// </summary>
    public static TransacaoDeStatusDeBaixa ObterTransacaoComStatusDeDestinoInvalidoParaTeste()
    {
        return new TransacaoDeStatusDeBaixa
        {
            StatusDeOrigem = StatusDasTransacaosDeBaixa.Gerado,
            StatusDeDestino = (StatusDasTransacaosDeBaixa)99,
            DataPagamento = new DateTime(2026, 1, 22),
            ContasAPagas =
            [
                new ContaAPagarBoletoSap
                {
                    CodigoDoBoleto = 513,
                    CodigoDoParceiro = "F0013",
                    NomeDoParceiro = "Fornecedor Com Destino Invalido",
                    Pagamento = new Boleto
                    {
                        NumeroDaNota = "130"
                    }
                }
            ],
            Contrato = new ContratoBancarioDePagamento
            {
                ProcessarBaixaIndividualRetorno = false,
                RestringirProjeto = false,
                Projeto = string.Empty
            }
        };
    }
}
