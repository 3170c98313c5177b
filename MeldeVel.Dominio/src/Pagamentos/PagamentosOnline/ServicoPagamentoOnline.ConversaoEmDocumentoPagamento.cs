/*
 * Turns selected payments into bank-ready payment documents and, when an API needs it, loads the
 * contract's client certificate into an online payment object.
 * ConverPagamentoSelecaoEmDocumentoPagamento walks each selected payment on its own and fills a
 * DocumentoPagamento through the Obter and Preencher helpers below, each of which derives one part
 * of the document. These parts are dates, identifiers, payer and payee entities, accounts and the
 * payment type. A payment whose conversion throws is recorded as an exception rather than stopping
 * the batch. The helpers read only their arguments and the injected services and settings
 * (_servicoCertificado, _servicoDoContrato, _servicoDeFilial, _parametro), so they can be called
 * in any order.
 */
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Pagamentos.PagamentosOnline
{
    public partial class ServicoPagamentoOnline : IServicoPagamentoOnline
    {
        /// <summary>
        /// Does nothing unless the API has HabilitaCertificado set. Otherwise it looks up the
        /// contract's certificate and rejects it when missing or expired. It then replaces the
        /// payment's API parameters and attaches the loaded X509 certificate, throwing if loading
        /// yields null.
        /// </summary>
        private void PreencherCertificadoSeNecessario(ContratoBancarioDePagamento contrato, IPagamentoOnlineApi apiRegistro, IPagamentoOnline pagamentoOnline)
        {
            if (apiRegistro.HabilitaCertificado)
            {
                var certificado = _servicoCertificado.ObterPor(contrato.CertificadoApi);
                if (certificado == null)
                {
                    throw new Exception($"O Certificado de Código [{contrato.CertificadoApi}], Vinculado no contrato [{contrato.Codigo} - {contrato.Descricao}] não foi encontrado!");
                }
                // The certificate counts as expired once its expiry timestamp is earlier than the
                // current local time, so one that expires later today still passes.
                if (certificado.DataDeExpiracao < DateTime.Now)
                {
                    throw new Exception($"O Certificado de Código [{contrato.CertificadoApi}], Vinculado no contrato [{contrato.Codigo} - {contrato.Descricao}] não foi encontrado, está vencido!");
                }
                // The certificate content goes in as Base64 with its password. Both entries come
                // first in the final list, ahead of the contract's own parameters.
                var listaDeParametosApi = new List<IParametroApi>()
                    {
                        new ParametroApi { Nome = "CERTIFICADO", Valor =   Convert.ToBase64String(certificado.Arquivo.Conteudo)},
                        new ParametroApi { Nome = "CERTIFICADOSENHA", Valor =   certificado.SenhaCertificado},
                    };

                // Any parameters already on the payment object are discarded. After this the list
                // holds only the two certificate entries followed by copies of the contract's
                // parameters.
                pagamentoOnline.ParametrosApi?.Clear();
                // A contract with a null ParametrosApi adds nothing, leaving just the two
                // certificate entries.
                listaDeParametosApi.AddRange(contrato.ParametrosApi?.Select(c => new ParametroApi { Nome = c.Nome, Valor = c.Valor }) ?? Enumerable.Empty<ParametroApi>());
                pagamentoOnline.ParametrosApi = listaDeParametosApi;

                // The certificate is assigned before the null check, so a failed load leaves
                // Certificado null on the payment object when the exception is thrown.
                pagamentoOnline.Certificado = _servicoCertificado.CarregarX509Certificado(certificado);
                if (pagamentoOnline.Certificado == null)
                {
                    throw new Exception($"Erro: Não foi possivel carregar o Certificado de Código [{contrato.CertificadoApi}], Vinculado no contrato [{contrato.Codigo} - {contrato.Descricao}] não foi encontrado!");
                }
            }
        }

        /// <summary>
        /// Returns a tuple whose Item1 holds the converted documents and Item2 the exception
        /// records. Each payment is handled inside its own try, so one bad payment never stops the
        /// others.
        /// </summary>
        private Tuple<List<DocumentoPagamento>, List<PagamentoExcessao>> ConverPagamentoSelecaoEmDocumentoPagamento(List<Administracoes.PagamentoSelecao> pagamentos, List<Parceiro> parceiros, ContratoBancarioDePagamento contrato, string processo)
        {
            var documentos = new List<DocumentoPagamento>();
            var docExcessao = new List<PagamentoExcessao>();

            // Payments are processed in input order, so documentos keeps the relative order of the
            // payments that converted.
            pagamentos.ForEach(pagamento =>
            {
                try
                {
                    // Validation runs on a one-item list so that a rejection throws inside this
                    // payment's try block and only this payment is moved to the exception list.
                    ValidaLirLicencaPagamentos(new List<Administracoes.PagamentoSelecao> { pagamento });
                    var docPagamento = new DocumentoPagamento
                    {
                        TecId = pagamento.TecId,
                        ChaveDoBoleto = pagamento.ChaveDoBoleto,
                        Situacao = pagamento.Situacao,
                        Status = pagamento.Status,
                        DataPagamento = ObterDataPagamento(pagamento),
                        SeuNumero = ObterSeuNumero(contrato, pagamento),
                        DataVencimento = pagamento.DataVencimento != DateTime.MinValue ? pagamento.DataVencimento : pagamento.BoletoOrigem.DueDate,
                        ValorPagamento = pagamento.TotalPagamento,
                        LinkUrlPix = pagamento.BoletoOrigem.LinkUrlPix,
                        QrCodePix = pagamento.BoletoOrigem.QrCodePix,
                        TxIdPix = pagamento.BoletoOrigem.TxIdPix,
                        CodigoDeBarras = pagamento.BoletoOrigem.CodigoBarras,
                        TipoPagamento = ObterTipoDePagamento(pagamento),                        
                        Cendente = ObterCendente(pagamento, contrato, parceiros),                        
                        Sacado = ObterSacado(contrato),
                        ContaSacado = ObterContaSacado(contrato),
                        ContaCedente = ObterContaCedente(pagamento),
                        DocumentoOrigem = pagamento,
                        FinalidadeDocTed = pagamento.Finalidade,
                        NumeroConvenio = contrato.NumeroDoConvenio,
                        LinhaDigitavel = pagamento.BoletoOrigem.LinhaDigitavel,
                        FormaDePagamentoBanco = ObterFormaDePagamentoBanco(pagamento),
                        CodigoDaReceita = pagamento.BoletoOrigem.CodigoDaReceita,
                        DataReferencia = pagamento.BoletoOrigem.DataReferencia,
                        NumeroDocumento = pagamento.BoletoOrigem.NumeroDoDocumento,
                        NumeroParcelaNotificacao = pagamento.BoletoOrigem.NumeroParcelaNotificacao,
                        DividaAtivaEtiqueta = pagamento.BoletoOrigem.DividaAtivaEtiqueta,
                        ValorDeJuros = pagamento.BoletoOrigem.ValorDeJuros,
                        ValorDeMulta = pagamento.BoletoOrigem.ValorDeMulta,
                        ValorDesconto = pagamento.BoletoOrigem.TotalDesconto,
                        ValorOutraEntidade = pagamento.BoletoOrigem.ValorOutraEntidade,
                        ValorPrincipal = pagamento.BoletoOrigem.ValorPrincipal,
                        NossoNumero = pagamento.BoletoOrigem.NossoNumeroBanco,
                        TipoContribuinte = pagamento.BoletoOrigem.TipoIdentificacaoContribuite,
                        InscricaoContribuinte = ObterInscricaoContribuite(pagamento, contrato),
                        InstrucaoMovimentoRemessa = ObterTipoInstrucaoMovimento(contrato),
                        InscricaoTerceiro = pagamento.InscricaoTerceiro,
                        TipoInscricaoTerceiro = (EnumTipoDeInscricaoGenerico)pagamento.TipoInscricaoTerceiro,
                        NomeDoTerceiro = pagamento.NomeDoTerceiro

                    };

                    // The protocol and creation date come from the first origin with a positive
                    // key, checked as boleto, then transfer, then client transfer. If none
                    // matches, both fields keep their defaults.
                    if (pagamento.BoletoOrigem?.BoeKey > 0)
                    {
                        docPagamento.ProtocoloPagamentoOnline = pagamento.BoletoOrigem.ProtocoloPagamentoOnline;
                        docPagamento.DataCriacaoPagamento = pagamento.BoletoOrigem.DataCriacaoPagamento;
                    }
                    else if (pagamento.TransferenciaOrigem.Id > 0)
                    {
                        docPagamento.ProtocoloPagamentoOnline = pagamento.TransferenciaOrigem.ProtocoloPagamentoOnline;
                        docPagamento.DataCriacaoPagamento = pagamento.TransferenciaOrigem.DataCriacaoPagamento;
                    }
                    else if (pagamento.TransferenciaClienteOrigem.Id > 0)
                    {
                        docPagamento.ProtocoloPagamentoOnline = pagamento.TransferenciaClienteOrigem.ProtocoloPagamentoOnline;
                        docPagamento.DataCriacaoPagamento = pagamento.TransferenciaClienteOrigem.DataCriacaoPagamento;
                    }
                    // Adding is the last step of the try, so a payment that throws anywhere above
                    // never reaches documentos.
                    documentos.Add(docPagamento);
                }
                catch (Exception ex)
                {
                    // The exception message is carried into the exception record so the caller can
                    // see why this payment was not converted.
                    docExcessao.AddRange(ObterPagamentoExcessao(new List<Administracoes.PagamentoSelecao> { pagamento }, processo, false, ex.Message));
                }
            });

            return new Tuple<List<DocumentoPagamento>, List<PagamentoExcessao>>(documentos, docExcessao);
        }

        /// <summary>
        /// Client transfers and Pix QR code payments take the date of their transfer origin. Every
        /// other kind uses the boleto's payment date, or its due date when the payment date is
        /// null.
        /// </summary>
        private DateTime ObterDataPagamento(Administracoes.PagamentoSelecao pagamento)
        {

            switch (pagamento.TipoMeioPagamento)
            {
                case (int)Administracoes.TiposDeMeioPagamento.TransferenciaParaCliente:
                    return pagamento.TransferenciaClienteOrigem.DataTransferencia;
                case (int)Administracoes.TiposDeMeioPagamento.PixQrCode:
                    return pagamento.TransferenciaOrigem.DataTransferencia;
                default:
                    return pagamento.BoletoOrigem.DataPagamento?.To<DateTime>() ?? pagamento.BoletoOrigem.DueDate;
            }
        }

        /// <summary>
        /// A direct cast of the contract's stored code; undefined values pass through unchanged.
        /// </summary>
        private EnumCodigosDoMovimentoGenerico ObterTipoInstrucaoMovimento(ContratoBancarioDePagamento contrato)
        {
            return (EnumCodigosDoMovimentoGenerico)contrato.CodigoMovimentoRemessa;
        }

        /// <summary>
        /// The notification installment number is preferred, with symbols and spaces stripped.
        /// Failing that, a CEI contributor uses the contract's CEI code, cleaned the same way, and
        /// any other case yields null.
        /// </summary>
        private string ObterInscricaoContribuite(Administracoes.PagamentoSelecao pagamento, ContratoBancarioDePagamento contrato)
        {
            if (!string.IsNullOrEmpty(pagamento.BoletoOrigem.NumeroParcelaNotificacao))
                return pagamento.BoletoOrigem.NumeroParcelaNotificacao.RemovaSimbolos().RemovaEspacos();
            else if (pagamento.BoletoOrigem.TipoIdentificacaoContribuite == (int)EnumTipoDeInscricaoGenerico.Cei)
                return contrato.CodigoCei.RemovaSimbolos().RemovaEspacos();
            else
                return null;
        }

        /// <summary>
        /// Starts from the boleto's bank payment form and replaces it only for the two
        /// transfer-based kinds handled in the switch.
        /// </summary>
        private EnumFormaDePagamentoBancoPadraoConsolidado ObterFormaDePagamentoBanco(Administracoes.PagamentoSelecao pagamento)
        {
            var formaPagamento = pagamento.BoletoOrigem.FormaDePagamentoBanco;

            switch (pagamento.TipoMeioPagamento)
            {
                // Client transfers read the forma de pagamento from TransferenciaClienteOrigem,
                // like ObterDataPagamento, which reads the date from TransferenciaClienteOrigem.
                case (int)Administracoes.TiposDeMeioPagamento.TransferenciaParaCliente:
                    formaPagamento = pagamento.TransferenciaClienteOrigem.FormaDePagamentoBanco;
                    break;
                // Pix QR code payments take the form from TransferenciaOrigem, the same origin
                // ObterDataPagamento uses for their date.
                case (int)Administracoes.TiposDeMeioPagamento.PixQrCode:
                    formaPagamento = pagamento.TransferenciaOrigem.FormaDePagamentoBanco;
                    break;
            }

            var retorno = (EnumFormaDePagamentoBancoPadraoConsolidado)formaPagamento;

            // Value 12 is reported as 11, and every other value is returned as cast.
            return retorno == (EnumFormaDePagamentoBancoPadraoConsolidado)12
                                ? (EnumFormaDePagamentoBancoPadraoConsolidado)11
                                : retorno;
        }

        /// <summary>
        /// Payee account data comes from the payment's own Favorecido fields when FavorecidoConta
        /// is filled, and from the boleto otherwise. With neither available, an empty
        /// identification is returned.
        /// </summary>
        private IIdentificacaoDaContaCorrente ObterContaCedente(Administracoes.PagamentoSelecao pagamento)
        {
            var retorno = new IdentificacaoDaContaCorrente();

            if (!string.IsNullOrEmpty(pagamento.FavorecidoConta))
            {
                retorno.CodigoDoBanco = pagamento.FavorecidoBanco;

                // Agency and account split on '-'. "1234-5" gives number "1234" and digit "5",
                // "1234" gives only the number, and "1-2-3" gives "1" and "2" and ignores the
                // rest.
                var separacaoAgencia = pagamento.FavorecidoAgencia?.Split('-');
                // Split on a non-null string yields at least one element, so this is false only
                // when the agency is null.
                if (separacaoAgencia?.Length > 0)
                {
                    retorno.NumeroDaAgencia = separacaoAgencia[0];
                    if (separacaoAgencia.Length > 1)
                    {
                        retorno.DigitoVerificadorDaAgencia = separacaoAgencia[1];
                    }
                }

                var separacaoConta = pagamento.FavorecidoConta?.Split('-');
                if (separacaoConta?.Length > 0)
                {
                    retorno.NumeroDaConta = separacaoConta[0];
                    if (separacaoConta.Length > 1)
                    {
                        retorno.DigitoVerificadorDaConta = separacaoConta[1];
                    }
                }

                // This account type from the payment is kept only when there is no boleto;
                // otherwise the boleto's supplier account type overwrites it below.
                retorno.TipoConta = (TipoContaBancariaEnum)pagamento.FavorecidoTipoConta;

                // Pix key data exists only on the boleto, so without one the result carries no Pix
                // key.
                if (pagamento.BoletoOrigem == null) return retorno;
                retorno.TipoConta = pagamento.BoletoOrigem.TipoContaFornecedor;
                retorno.TipoChavePix = pagamento.BoletoOrigem.TipoChavePix;
                retorno.ChavePix = pagamento.BoletoOrigem.ChavePix;
                return retorno;
            }
            else
            {
                // No payee account on the payment and no boleto leaves every field of the
                // identification at its default.
                if (pagamento.BoletoOrigem == null) return retorno;

                retorno.CodigoDoBanco = pagamento.BoletoOrigem.FavorecidoBanco;

                var separacaoAgencia = pagamento.BoletoOrigem.FavorecidoAgencia?.Split('-');
                if (separacaoAgencia?.Length > 0)
                {
                    retorno.NumeroDaAgencia = separacaoAgencia[0];
                    if (separacaoAgencia.Length > 1)
                    {
                        retorno.DigitoVerificadorDaAgencia = separacaoAgencia[1];
                    }
                }

                var separacaoConta = pagamento.BoletoOrigem.FavorecidoConta?.Split('-');
                if (separacaoConta?.Length > 0)
                {
                    retorno.NumeroDaConta = separacaoConta[0];
                    if (separacaoConta.Length > 1)
                    {
                        retorno.DigitoVerificadorDaConta = separacaoConta[1];
                    }
                }

                retorno.TipoConta = pagamento.BoletoOrigem.TipoContaFornecedor;
                retorno.TipoChavePix = pagamento.BoletoOrigem.TipoChavePix;
                retorno.ChavePix = pagamento.BoletoOrigem.ChavePix;

                return retorno;
            }


        }

        /// <summary>
        /// The payer account is resolved entirely by the contract service.
        /// </summary>
        private IIdentificacaoDaContaCorrente ObterContaSacado(ContratoBancarioDePagamento contrato)
        {
            return _servicoDoContrato.ObterContaContratoSacado(contrato);
        }

        /// <summary>
        /// The payer is the contract's branch, built from its branch code and CEI. It uses the
        /// branch name only when settings are present and enable it, so a null _parametro means
        /// false.
        /// </summary>
        private MeldeVel.Infra.Arquivos.Bancos.IEntidadeBancaria ObterSacado(ContratoBancarioDePagamento contrato)
        {
            var utilizarNomeFilial = _parametro != null && _parametro.UtilizarNomeDaFilial;
            return _servicoDeFilial.ObterEntidadeFilial(contrato.CodigoDaFilial, contrato.CodigoCei, utilizarNomeFilial);
        }

        /// <summary>
        /// The payee partner is found by matching Codigo to the payment's CardCode and may be null.
        /// The name, tax and address helpers all accept a null partner.
        /// </summary>
        private MeldeVel.Infra.Arquivos.Bancos.IEntidadeBancaria ObterCendente(Administracoes.PagamentoSelecao pagamento, ContratoBancarioDePagamento contrato,
                                                                              List<Parceiro> parceiros)
        {
            var parceiro = parceiros.FirstOrDefault(x => x.Codigo == pagamento.CardCode);

            var cedente = new MeldeVel.Infra.Arquivos.Bancos.EntidadeBancaria
            {
                Nome = ObterNomeDoFavorecido(pagamento, parceiro),
            };

            PreencherDadosFiscaisCedente(pagamento, cedente, parceiro);
            PreencherEndereco(pagamento, cedente, contrato, parceiro);

            return cedente;
        }

        private void PreencherEndereco(Administracoes.PagamentoSelecao pagamento,
                                        MeldeVel.Infra.Arquivos.Bancos.EntidadeBancaria entidadeCedente,
                                        ContratoBancarioDePagamento contrato,
                                        Parceiro parceiro)
        {
            // The payment's own address wins whenever its street is not blank. Otherwise the
            // partner's address is used.
            if (!string.IsNullOrEmpty(pagamento.FavorecidoEnderecoLogradouro) && !string.IsNullOrWhiteSpace(pagamento.FavorecidoEnderecoLogradouro))
            {
                // Missing parts become a single space before trimming. A null type with street
                // "Central" gives "  Central", which trims to "Central".
                entidadeCedente.Endereco = ((pagamento.FavorecidoEnderecoTipoLogradouro ?? " ") + " " + (pagamento.FavorecidoEnderecoLogradouro ?? " ")).Trim();
                // Missing address fields are filled with a single space rather than left null.
                entidadeCedente.ComplementoDoEndereco = (pagamento.FavorecidoEnderecoComplemento) ?? " ";
                entidadeCedente.NumeroDoEndereco = (pagamento.FavorecidoEnderecoNumero) ?? " ";
                entidadeCedente.BairroDoFavorecido = (pagamento.FavorecidoEnderecoBairro) ?? " ";
                entidadeCedente.Cep = (pagamento.FavorecidoEnderecoCep) ?? " ";
                entidadeCedente.Cidade = (pagamento.FavorecidoEnderecoMunicipio) ?? " ";
                entidadeCedente.Uf = (pagamento.FavorecidoEnderecoUf) ?? " ";
            }
            else
            {
                // The partner's default payment address is preferred. Otherwise it takes the first
                // address whose type equals the contract's address type.
                var endereco = parceiro?.EnderecoPadraoPagamento ?? parceiro?.Enderecos.FirstOrDefault(x => x.TipoDeEnderecoEnum == contrato.TipoDeEnderecoEnum);
                // Without a partner or a matching address, the payee's address fields are left
                // untouched.
                if (endereco == null) return;
                entidadeCedente.Endereco = ((endereco.TipoDeLogradouro ?? " ") + " " + (endereco.Logradouro ?? " ")).Trim();
                entidadeCedente.ComplementoDoEndereco = endereco.Complemento ?? " ";
                entidadeCedente.NumeroDoEndereco = endereco.Numero ?? " ";
                entidadeCedente.BairroDoFavorecido = endereco.Bairro ?? " ";
                entidadeCedente.Cep = endereco.Cep ?? " ";
                // City falls back to the municipality name, then to a single space.
                entidadeCedente.Cidade = endereco.Cidade ?? endereco.Municipio?.Nome ?? " ";
                entidadeCedente.Uf = endereco.Estado ?? " ";
            }
        }

        /// <summary>
        /// A filled FavorecidoInscricao on the payment takes priority, with the inscription type
        /// taken from the payment. Otherwise the partner's fiscal data decides.
        /// </summary>
        private void PreencherDadosFiscaisCedente(Administracoes.PagamentoSelecao pagamento,
                                                    MeldeVel.Infra.Arquivos.Bancos.EntidadeBancaria entidadeCedente,
                                                    Parceiro parceiro)
        {
            if (!string.IsNullOrEmpty(pagamento.FavorecidoInscricao))
            {
                entidadeCedente.TipoDeInscricao = (EnumTipoDeInscricaoGenerico)pagamento.FavorecidoTipoInscricao;
                // Only a CNPJ type is cleaned as CNPJ; every other inscription type is cleaned as
                // CPF.
                entidadeCedente.CnpjCpf = entidadeCedente.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj ?
                                           pagamento.FavorecidoInscricao.LimparCnpj() : pagamento.FavorecidoInscricao.LimparCpf();
            }
            else
            {
                var fiscal = parceiro?.DadosFiscais;
                if (fiscal == null) return;
                // A partner without a CNPJ is treated as a CPF holder, even when Cpf is null,
                // which leaves CnpjCpf null.
                if (string.IsNullOrEmpty(fiscal.Cnpj))
                {
                    entidadeCedente.CnpjCpf = fiscal.Cpf?.LimparCpf();
                    entidadeCedente.TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cpf;
                }
                else
                {
                    entidadeCedente.CnpjCpf = fiscal.Cnpj.LimparCnpj();
                    entidadeCedente.TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cnpj;
                }

                // The foreign-entity flag is copied only in the partner branch. Payments with
                // their own inscription leave it at its default.
                entidadeCedente.EhEstrangeiro = fiscal.EhEstrangeiro;
            }
        }

        /// <summary>
        /// Payments with a boleto key use CardName, and others use FavorecidoNome, trimmed. Only a
        /// null name falls back to the partner's RazaoSocial, so an empty name stays empty.
        /// </summary>
        private string ObterNomeDoFavorecido(Administracoes.PagamentoSelecao pagamento,
                                             Parceiro parceiro)
        {
            return (pagamento.ChaveDoBoleto > 0 ? pagamento.CardName : pagamento.FavorecidoNome)?.Trim() ?? parceiro?.RazaoSocial;
        }

        private string ObterSeuNumero(ContratoBancarioDePagamento contrato, Administracoes.PagamentoSelecao pagamentoSelecao)
        {
            // Prefix "PG" with boleto key 123 gives "PG123", and no prefix gives "123".
            var seuNumero = string.IsNullOrEmpty(contrato.PrefixoNrDocumento) ? pagamentoSelecao.ChaveDoBoleto.ToString() : contrato.PrefixoNrDocumento.Trim() + pagamentoSelecao.ChaveDoBoleto.ToString();
            // A positive TecId discards the value built above and uses the transfer number
            // instead.
            if (pagamentoSelecao.TecId > 0)
                seuNumero = pagamentoSelecao.NrTransferencia;
            return seuNumero;
        }

        /// <summary>
        /// Each supported payment kind maps to one online type, and any other kind throws. The
        /// three transfer kinds share one inner mapping: savings, checking and out-of-range
        /// payments become TED, both Pix variants become Pix, and everything else is a generic
        /// transfer.
        /// </summary>
        private EnumTipoPagamentoOnline ObterTipoDePagamento(Administracoes.PagamentoSelecao pagamentoSelecao)
        {
            switch ((Administracoes.TiposDeMeioPagamento)pagamentoSelecao.TipoMeioPagamento)
            {
                case Administracoes.TiposDeMeioPagamento.BoletoDeArrecadacao:
                    return EnumTipoPagamentoOnline.PagamentoArrecadacao;
                case Administracoes.TiposDeMeioPagamento.TributoSemCodigoDeBarras:
                    return EnumTipoPagamentoOnline.PagamentoTributoSemCodigoDeBarras;
                case Administracoes.TiposDeMeioPagamento.Boleto:
                    return EnumTipoPagamentoOnline.PagamentoBoleto;
                case Administracoes.TiposDeMeioPagamento.Transferencia:
                    switch ((Administracoes.Transferencia.TiposDeTransferenciaEnum)pagamentoSelecao.TipoDeTransfrencia)
                    {
                        case Administracoes.Transferencia.TiposDeTransferenciaEnum.CONTA_POUPANCA:
                        case Administracoes.Transferencia.TiposDeTransferenciaEnum.CONTA_CORRENTE:
                        case Administracoes.Transferencia.TiposDeTransferenciaEnum.PAGAMENTO_FORA_FAIXA:
                            return EnumTipoPagamentoOnline.PagamentoTed;
                        case Administracoes.Transferencia.TiposDeTransferenciaEnum.PIX:
                        case Administracoes.Transferencia.TiposDeTransferenciaEnum.PIX_QRCODE:
                            return EnumTipoPagamentoOnline.TransferenciaPix;
                        default:
                            return EnumTipoPagamentoOnline.PagamentoTransferencia;
                    }
                // Pix transfers map straight to Pix without looking at the transfer type.
                case Administracoes.TiposDeMeioPagamento.PixTransferencia:
                    return EnumTipoPagamentoOnline.TransferenciaPix;
                case Administracoes.TiposDeMeioPagamento.PixQrCode:
                    return EnumTipoPagamentoOnline.PagamentoPixQrCode;
                case Administracoes.TiposDeMeioPagamento.TransferenciaEntreContas:
                    switch ((Administracoes.Transferencia.TiposDeTransferenciaEnum)pagamentoSelecao.TipoDeTransfrencia)
                    {
                        case Administracoes.Transferencia.TiposDeTransferenciaEnum.CONTA_POUPANCA:
                        case Administracoes.Transferencia.TiposDeTransferenciaEnum.CONTA_CORRENTE:
                        case Administracoes.Transferencia.TiposDeTransferenciaEnum.PAGAMENTO_FORA_FAIXA:
                            return EnumTipoPagamentoOnline.PagamentoTed;
                        case Administracoes.Transferencia.TiposDeTransferenciaEnum.PIX:
                        case Administracoes.Transferencia.TiposDeTransferenciaEnum.PIX_QRCODE:
                            return EnumTipoPagamentoOnline.TransferenciaPix;
                        default:
                            return EnumTipoPagamentoOnline.PagamentoTransferencia;
                    }
                case Administracoes.TiposDeMeioPagamento.TransferenciaParaCliente:
                    switch ((Administracoes.Transferencia.TiposDeTransferenciaEnum)pagamentoSelecao.TipoDeTransfrencia)
                    {
                        case Administracoes.Transferencia.TiposDeTransferenciaEnum.CONTA_POUPANCA:
                        case Administracoes.Transferencia.TiposDeTransferenciaEnum.CONTA_CORRENTE:
                        case Administracoes.Transferencia.TiposDeTransferenciaEnum.PAGAMENTO_FORA_FAIXA:
                            return EnumTipoPagamentoOnline.PagamentoTed;
                        case Administracoes.Transferencia.TiposDeTransferenciaEnum.PIX:
                        case Administracoes.Transferencia.TiposDeTransferenciaEnum.PIX_QRCODE:
                            return EnumTipoPagamentoOnline.TransferenciaPix;
                        default:
                            return EnumTipoPagamentoOnline.PagamentoTransferencia;
                    }
                default:
                    // The message names the payment kind and the partner so the exception record
                    // built by the caller identifies the rejected payment.
                    throw new Exception($"Meio de pagamento [{((Administracoes.TiposDeMeioPagamento)pagamentoSelecao.TipoMeioPagamento).GetDescription()}] não implementado para esse processo, para o pagamento do parceiro [{pagamentoSelecao.CardCode} - {pagamentoSelecao.CardName}]");
            }
        }
    }
}
