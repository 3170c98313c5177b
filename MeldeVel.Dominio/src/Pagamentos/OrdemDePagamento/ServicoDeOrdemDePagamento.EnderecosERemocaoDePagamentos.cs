/*
 * Validates and enriches payment forecasts (Boleto) before they go into a payment order, and
 * removes payments from an order. ValidaSeContratoPermiteSomenteUmLotePorRemessa enforces the
 * contract's single-batch rule against both the incoming lists and the payments the order already
 * holds. ObtenhaListaDeParceirosComEnderecosInvalidos fills beneficiary, fiscal and address data
 * on each forecast and returns the partners that fail validation. The two RemoverPagamentos
 * overloads update boletos and both kinds of transfer inside one transaction and then delete the
 * order's payment records, and the first overload may also reset the order's approval.
 */
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.Pagamentos.Contratos;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento
{
    public partial class ServicoDeOrdemDePagamento : IServicoDeOrdemDePagamento
    {
        private void ValidaSeContratoPermiteSomenteUmLotePorRemessa(OrdemDePagamento ordemDePagamento, List<Boleto> previsaoDePagamentos, List<TransferenciaEntreConta> transferenciasEntreContas, List<TransferenciaParaCliente> transferenciaParaClientes)
        {
            // Nothing is checked unless the contract sets PermitirSomenteUmLoteNaRemessa; every
            // failing case below throws the same message.
            var contrato = _servicoDoContrato.ObterPorCodigo(ordemDePagamento.CodigoDoContratoBancario, false);
            if (!contrato.PermitirSomenteUmLoteNaRemessa)
                return;

            // Counts how many of the three lists are non-empty; boletos plus transfers between
            // accounts gives 2, which is over the limit of one batch.
            if (new[] { previsaoDePagamentos.Any(), transferenciasEntreContas.Any(), transferenciaParaClientes.Any() }.Count(x => x) > 1)
            {
                throw new Exception($"O contrato [{contrato.Codigo} - {contrato.DescricaoComContaEBanco}] permite somente um lote por arquivo de remessa!");
            }

            // Even within the boleto list, one batch means one TipoMeioPagamentoEnum; the same
            // rule is then applied to TipoTransfEnum.
            var grupoDePagamento = previsaoDePagamentos.GroupBy(g => g.TipoMeioPagamentoEnum).Select(x => x.Key).ToList();
            if (grupoDePagamento.Count > 1)
            {
                throw new Exception($"O contrato [{contrato.Codigo} - {contrato.DescricaoComContaEBanco}] permite somente um lote por arquivo de remessa!");
            }

            var tiposDeTransferencia = previsaoDePagamentos.GroupBy(g => g.TipoTransfEnum).Select(x => x.Key).ToList();
            if (tiposDeTransferencia.Count > 1)
            {
                throw new Exception($"O contrato [{contrato.Codigo} - {contrato.DescricaoComContaEBanco}] permite somente um lote por arquivo de remessa!");
            }

            var pagamentosDaOrdem = _todasOsPagamentosDaOrdemDePagamento.ObterPor(ordemDePagamento.Codigo);

            if (!pagamentosDaOrdem.Any())
                return;

            // Existing payments are compared only by TipoMeioPagamentoEnum. When no boletos are
            // passed, grupoDePagamento is empty, so any payment already in the order makes this
            // throw.
            var pagamentosPosteriores = pagamentosDaOrdem.Where(x => !grupoDePagamento.Contains(x.TipoMeioPagamentoEnum));

            if (pagamentosPosteriores.Any())
                throw new Exception($"O contrato [{contrato.Codigo} - {contrato.DescricaoComContaEBanco}] permite somente um lote por arquivo de remessa!");
        }

        /// <summary>
        /// Forecasts of the two types listed below get only beneficiary data from partners with
        /// contacts. All other forecasts are grouped by contract and filled with address and fiscal
        /// data. A partner is returned when its address fails validation or, if one of its
        /// forecasts lacks InscricaoTerceiro, when its CNPJ fails.
        /// </summary>
        public List<Parceiro> ObtenhaListaDeParceirosComEnderecosInvalidos(List<Boleto> previsaoDePagamentos)
        {
            var resultado = new List<Parceiro>();
            var tiposDeMeiosDePagamento = new List<TiposDeMeioPagamento>()
            {
                TiposDeMeioPagamento.BoletoDeArrecadacao,
                TiposDeMeioPagamento.TributoSemCodigoDeBarras
            };

            // These are the BoletoDeArrecadacao and TributoSemCodigoDeBarras forecasts; they skip
            // the address and CNPJ checks further down.
            var previsaoDePagamentosSdk = previsaoDePagamentos.Where(x => tiposDeMeiosDePagamento.Contains(x.TipoMeioPagamentoEnum)).ToList();

            if (previsaoDePagamentosSdk.Any())
            {
                // Distinct CardCodes, so each partner is requested only once.
                var parceirosDePagamentos = previsaoDePagamentosSdk.GroupBy(x => x.CardCode).Select(x => x.Key).ToList();
                var parceiroSdk = _servicoDeParceiro.ObterParceirosComContatos(parceirosDePagamentos);

                foreach (var previsao in previsaoDePagamentosSdk)
                {
                    var p = parceiroSdk.FirstOrDefault(p => p.Codigo == previsao.CardCode);
                    // A forecast whose partner was not returned is left unfilled, without error.
                    if (p is null) continue;
                    _servicoDePagamento.PreencherDadosBeneficiarioPagamento(previsao, p);
                }
            }

            // Built from all forecasts, including the two types above, so a missing inscription on
            // any forecast of a partner triggers its CNPJ check.
            var parceirosPagInscricaoNulo = previsaoDePagamentos.Where(x => string.IsNullOrEmpty(x.InscricaoTerceiro))
                .GroupBy(x => new { x.CardCode, x.CardName })
                .Select(x => x.Key.CardCode).ToList();

            // Grouping by contract lets each contract's TipoDeEnderecoEnum choose which partner
            // address is loaded and validated.
            foreach (var grupoDePagamentosPorContrato in previsaoDePagamentos.Where(x => !tiposDeMeiosDePagamento.Contains(x.TipoMeioPagamentoEnum)).GroupBy(x => x.CodigoDoContrato))
            {
                var contratoBancario = _todosOsContratos.ObterPor(grupoDePagamentosPorContrato.Key);
                var previsaoDoContrato = grupoDePagamentosPorContrato.ToList();
                var parceirosDosPagamentos = previsaoDoContrato.GroupBy(x => new { x.CardCode, x.CardName }).Select(p => p.Key.CardCode).ToList();
                var listaDeParceiros = _servicoDeParceiro.ObterParceirosComEnderecoEDadosFiscais(contratoBancario.TipoDeEnderecoEnum, parceirosDosPagamentos);

                previsaoDoContrato.ForEach(prev =>
                {
                    var p = listaDeParceiros.FirstOrDefault(p => p.Codigo == prev.CardCode);
                    if (p is not null)
                        PreencherEnderecoEDadosFiscais(prev, p);
                });

                // Each contract group is checked separately, so a partner with forecasts under two
                // contracts is checked, and can be added, once per contract.
                foreach (var parceiro in listaDeParceiros.Where(p => parceirosDosPagamentos.Contains(p.Codigo)))
                {
                    var enderecoValido = true;

                    // With NaoGerarSegmentoB set, no address is validated and enderecoValido stays
                    // true.
                    if (!contratoBancario.NaoGerarSegmentoB)
                    {
                        enderecoValido = _servicoDeParceiro.ValidaEnderecoParaPagamentoEletronico(contratoBancario.TipoDeEnderecoEnum, parceiro);
                    }

                    var cnpjValidoParaExibicaoDoStatus = true;

                    if (parceirosPagInscricaoNulo.Contains(parceiro.Codigo))
                    {
                        cnpjValidoParaExibicaoDoStatus = _servicoDeParceiro.ValidaCnpjParaPagamentoEletronico(parceiro);
                    }

                    if (!enderecoValido || !cnpjValidoParaExibicaoDoStatus)
                    {
                        resultado.Add(parceiro);
                    }
                }
            }

            return resultado;
        }

        /// <summary>
        /// Without a CNPJ the CPF is used, digits cleaned, with a fallback to
        /// IdentificacaoFiscalPadrao; with a CNPJ it is cleaned only when BPBankCtr is "BR".
        /// Beneficiary data is filled next, then every address field; a null
        /// EnderecoPadraoPagamento leaves all of them null.
        /// </summary>
        private void PreencherEnderecoEDadosFiscais(Boleto prev, Parceiro parceiro)
        {
            if (string.IsNullOrEmpty(parceiro.DadosFiscais?.Cnpj))
            {
                prev.FavorecidoInscricao = parceiro.DadosFiscais?.Cpf?.LimparCpf();
                prev.FavorecidoTipoInscricao = Convert.ToInt32(EnumTipoDeInscricaoGenerico.Cpf);
                PreencherComIdentificacaoFiscalPadraoCasoNecessario(prev, parceiro);
            }
            else
            {
                prev.FavorecidoInscricao = prev.BPBankCtr == "BR" ? parceiro.DadosFiscais?.Cnpj?.LimparCnpj() : parceiro.DadosFiscais?.Cnpj;
                prev.FavorecidoTipoInscricao = Convert.ToInt32(EnumTipoDeInscricaoGenerico.Cnpj);
            }

            _servicoDePagamento.PreencherDadosBeneficiarioPagamento(prev, parceiro);

            prev.FavorecidoEnderecoTipoLogradouro = parceiro.EnderecoPadraoPagamento?.TipoDeLogradouro;
            prev.FavorecidoEnderecoLogradouro = parceiro.EnderecoPadraoPagamento?.Logradouro;
            prev.FavorecidoEnderecoComplemento = parceiro.EnderecoPadraoPagamento?.Complemento;
            prev.FavorecidoEnderecoNumero = parceiro.EnderecoPadraoPagamento?.Numero;
            prev.FavorecidoEnderecoBairro = parceiro.EnderecoPadraoPagamento?.Bairro;
            prev.FavorecidoEnderecoCep = parceiro.EnderecoPadraoPagamento?.Cep;
            // Cidade takes precedence; the linked Municipio name is only used when Cidade is null.
            prev.FavorecidoEnderecoMunicipio = parceiro.EnderecoPadraoPagamento?.Cidade ?? parceiro.EnderecoPadraoPagamento?.Municipio?.Nome;
            prev.FavorecidoEnderecoUf = parceiro.EnderecoPadraoPagamento?.Estado;
        }

        private static void PreencherComIdentificacaoFiscalPadraoCasoNecessario(Boleto prev, Parceiro parceiro)
        {
            // Runs only when the CPF step left the inscription empty and the partner has a default
            // fiscal identification.
            if (!string.IsNullOrEmpty(prev.FavorecidoInscricao) || string.IsNullOrEmpty(parceiro.IdentificacaoFiscalPadrao))
                return;

            prev.FavorecidoInscricao = prev.BPBankCtr == "BR" ? parceiro.IdentificacaoFiscalPadrao.RetornaSomenteNumeros() : parceiro.IdentificacaoFiscalPadrao;
            // Length is taken on the stored string, before any digit stripping: 14 digits gives
            // Cnpj, 11 digits gives Cpf.
            prev.FavorecidoTipoInscricao = parceiro.IdentificacaoFiscalPadrao.Length > 11 ? Convert.ToInt32(EnumTipoDeInscricaoGenerico.Cnpj) : Convert.ToInt32(EnumTipoDeInscricaoGenerico.Cpf);
        }

        public void RemoverPagamentos(List<PagamentoDaOrdemDePagamento> previsoesDePagamentos, OrdemDePagamento ordemDePagamento)
        {
            // The property pattern is null-safe: a null order or one with zero signatures passes,
            // and so does an order with signatures in any status other than Aberto.
            if (ordemDePagamento?.TotalAssinaturas is > 0 && ordemDePagamento.Status == StatusDaOrdemDePagamentoEnum.Aberto)
                throw new Exception($"Não e permitido remover pagamentos para a ordem [{ordemDePagamento.Codigo}], pois a mesma já contem assinaturas de aprovação");

            // Stays a new, empty contract when no forecast belongs to this order.
            var contratoBancario = new ContratoBancarioDePagamento();

            // Each match overwrites contratoBancario, so the contract of the last matching
            // forecast is the one used.
            foreach (var previsaoDePagamento in previsoesDePagamentos.Where(c => c.CodigoDaOrdemDePagamento == ordemDePagamento?.Codigo))
            {
                contratoBancario = _todosOsContratos.ObterPor(previsaoDePagamento.NumeroDoContrato);
            }

            // All updates and the deletion share one transaction, and Complete is reached only
            // when every step before it returned without throwing.
            using (var transacao = _controleDeTransacao.Crie())
            {
                AtualizarOrdemParaAguardandoAprovacaoCasoNecessario(contratoBancario, ordemDePagamento);

                AtualizaPagamentosBoletos(previsoesDePagamentos, ordemDePagamento);

                AtualizaPagamentosTransferenciasEntreContas(previsoesDePagamentos, ordemDePagamento);

                AtualizaPagamentosTransferenciasParaCliente(previsoesDePagamentos, ordemDePagamento);

                _todasOsPagamentosDaOrdemDePagamento.Remover(previsoesDePagamentos.Select(x => x.Codigo).ToList());
                transacao.Complete();
            }
        }

        public void RemoverPagamentos(List<PagamentoDaOrdemDePagamento> previsoesDePagamentos)
        {
            // The order is taken from the first item's order code, or 0 for an empty list. This
            // overload neither checks signatures nor resets the order's approval.
            var ordemDePagamento = _todasAsOrdensDePagamento.ObterPeloCodigo(previsoesDePagamentos.FirstOrDefault()?.CodigoDaOrdemDePagamento ?? 0);
            using (var transacao = _controleDeTransacao.Crie())
            {
                AtualizaPagamentosBoletos(previsoesDePagamentos, ordemDePagamento);

                AtualizaPagamentosTransferenciasEntreContas(previsoesDePagamentos, ordemDePagamento);

                AtualizaPagamentosTransferenciasParaCliente(previsoesDePagamentos, ordemDePagamento);

                _todasOsPagamentosDaOrdemDePagamento.Remover(previsoesDePagamentos.Select(x => x.Codigo).ToList());
                transacao.Complete();
            }
        }

        private void AtualizaPagamentosTransferenciasParaCliente(List<PagamentoDaOrdemDePagamento> previsoesDePagamentos, OrdemDePagamento ordemDePagamento)
        {
            // Only entries with a positive TecId and a transfer number starting with "TPC" are
            // client transfers.
            var transferenciaParaClientes = previsoesDePagamentos.Where(x => x.TecId > 0 && x.NrTransferencia.StartsWith("TPC")).ToList();

            var tecIds = transferenciaParaClientes.Select(c => c.TecId).ToList();

            var transferenciasParaClientes = new List<TransferenciaParaCliente>();

            foreach (var transferenciaParaCliente in transferenciaParaClientes)
            {
                // The object carries only the Id, and is used to attach the removal occurrence to
                // the existing transfer.
                var transferenciaCliente = new TransferenciaParaCliente() { Id = transferenciaParaCliente.TecId };

                transferenciaCliente.Ocorrencias.Add(new OcorrenciasDoPagamento()
                {
                    ChaveTransferencia = transferenciaCliente.Id,
                    Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.GeracaoRemessa),
                    Ocorrencia = $"Removido na Ordem de Pagamento [{transferenciaParaCliente.CodigoDaOrdemDePagamento}]",
                    UsuarioProcesso = _usuarioConectado.UserName,
                    DataProcesso = DateTime.Now
                });

                transferenciasParaClientes.Add(transferenciaCliente);
            }

            _servicoDePagamento.IncluirOcorreciaNoPagamento(transferenciasParaClientes);

            // Transfers are set to Cancelado when the order is an exclusion order; otherwise they
            // return to Remessa.
            _servicoDeTransferenciaParaCliente.AtualizarSituacao(tecIds, EhRemessaExclusao(ordemDePagamento) ? BoletoSituacao.Cancelado : BoletoSituacao.Remessa);
        }

        private bool EhRemessaExclusao(OrdemDePagamento ordemDePagamento)
            => ordemDePagamento?.TipoDePagamentoEnum == TipoDaOrdemDePagamentoEnum.ExclusaoDePagamento;

        private void AtualizarOrdemParaAguardandoAprovacaoCasoNecessario(ContratoBancarioDePagamento contratoBancario, OrdemDePagamento ordemDePagamento)
        {
            // The order is reset only when the contract's approval types require approval and the
            // call did not come from the service (ChamadoPeloServico).
            if (ValidarTipoDeAprovacaoParaOrdemDePagamento(contratoBancario.TiposDeAprovacoesEnum) && !ChamadoPeloServico)
            {
                ordemDePagamento.TotalAssinaturas = 0;
                ordemDePagamento.Status = StatusDaOrdemDePagamentoEnum.AguardandoAprovacao;
                ordemDePagamento.Motivo = string.Empty;
                // Stored approval signatures are removed by the order code as a string, matching
                // the reset TotalAssinaturas of 0.
                _todasAsAssinaturasAprovacao.RemoverPor(new List<string>() { ordemDePagamento.Codigo.ToString() });
                _todasAsOrdensDePagamento.Atualizar(ordemDePagamento);
            }
        }
    }
}
