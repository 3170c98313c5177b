/*
 * Builds and removes payment orders, fills payment data, and runs online processing. PIX boletos
 * and transfers are put into a new or given order, and removal deletes each order's payments
 * before the order inside one transaction scope. Online processing keeps only open
 * online-inclusion orders, groups them by contract and gives each order its own scope, gathering
 * failures into one exception. Queries build filters on filter objects held by the service, then
 * refresh each order's total and count from its payments.
 */
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento
{
    public partial class ServicoDeOrdemDePagamento : IServicoDeOrdemDePagamento
    {
        /// <summary>
        /// Narrows the three lists to their PIX items and passes only those on. Boletos count as
        /// PIX by their means of payment (transfer or QR code), and transfers by their type (same
        /// bank or other bank). When no list has a PIX item, no order is created and ordensGeradas
        /// is unchanged.
        /// </summary>
        private void CriarOrdemPixTransferencia(
            ContratoBancarioDePagamento contrato,
            OrdemDePagamento ordemDePagamento,
            ref string ordensGeradas,
            bool somenteItens,
            TipoDaOrdemDePagamentoEnum tipoDaOrdemDePagamentoEnum,
            List<Boleto> pagamentos,
            List<TransferenciaEntreConta> transfContas,
            List<TransferenciaParaCliente> transfCliente)
        {
            var pagamentosPix = pagamentos.Where(x => x.TipoMeioPagamentoEnum == TiposDeMeioPagamento.PixTransferencia
                                                      || x.TipoMeioPagamentoEnum == TiposDeMeioPagamento.PixQrCode).ToList();

            var tiposTransferenciasValidos = new List<TiposDeTransferenciaEnum>()
                {
                    TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco,
                    TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco
                };
            var transfContasPix = transfContas.Where(x => tiposTransferenciasValidos.Contains(x.TiposDeTransferenciaEnum))
                .ToList();
            var transfClientePix = transfCliente.Where(x => tiposTransferenciasValidos.Contains(x.TiposDeTransferenciaEnum))
                .ToList();
            
            if (!pagamentosPix.Any() 
                && !transfContasPix.Any() 
                && !transfClientePix.Any())
                return;
            
            CriarOrdemPagamento(contrato, ordemDePagamento, ref ordensGeradas, somenteItens, tipoDaOrdemDePagamentoEnum, pagamentosPix, transfContasPix, transfClientePix);
        }

        /// <summary>
        /// With somenteItens false, a new order is created and its code appended with a comma: ""
        /// becomes "15", then "15,16". Reassigning ordemDePagamento changes only this parameter, so
        /// ordensGeradas is the only result handed back to the caller.
        /// </summary>
        private void CriarOrdemPagamento
            (
                ContratoBancarioDePagamento contrato, 
                OrdemDePagamento ordemDePagamento, 
                ref string ordensGeradas, 
                bool somenteItens, 
                TipoDaOrdemDePagamentoEnum tipoDaOrdemDePagamentoEnum, 
                List<Boleto> pagamentos, 
                List<TransferenciaEntreConta> transfContas,
                List<TransferenciaParaCliente> transfCliente
            )
        {
            if (!somenteItens)
            {
                ordemDePagamento = NovaOrdem(contrato, tipoDaOrdemDePagamentoEnum);
                ordensGeradas += string.IsNullOrEmpty(ordensGeradas) ? $"{ordemDePagamento.Codigo}" : $",{ordemDePagamento.Codigo}";
            }
            
            AtualizarOrdemParaAguardandoAprovacaoCasoNecessario(contrato, ordemDePagamento);

            IncluirPagamento(ordemDePagamento, pagamentos, transfContas, transfCliente);
        }
        
        /// <summary>
        /// Complete is called only after the last order, so an exception from any order leaves the
        /// scope disposed without completion. Each order's payments go through RemoverPagamentos
        /// before the order row is removed.
        /// </summary>
        public void Remover(List<OrdemDePagamento> ordensDePagamento)
        {
            using (IControleDeTransacao scope = _controleDeTransacao.Crie())
            {
                foreach (OrdemDePagamento ordemDePagamento in ordensDePagamento)
                {
                    List<PagamentoDaOrdemDePagamento> previsoesDaOrdem = _todasOsPagamentosDaOrdemDePagamento.ObterPor(ordemDePagamento.Codigo);

                    RemoverPagamentos(previsoesDaOrdem);

                    _todasAsOrdensDePagamento.Remover(ordemDePagamento.Codigo);
                }

                scope.Complete();
            }
        }

        public void PreencherEnderecoEDadosFiscaisBoletos(List<Boleto> boletos)
        {
            // The contracts are loaded in one call for the distinct contract codes of the boletos;
            // codigosDeContratos holds the contracts returned.
            var codigosDeContratos = _todosOsContratos.ObterPor(boletos
                                                                    .GroupBy(c => c.CodigoDoContrato)
                                                                    .Select(c => c.Key)
                                                                    .ToArray());

            var contratoDeBoletosGrup = boletos.GroupBy(x => x.CodigoDoContrato).ToList();

            foreach (var contratoBoletosGrup in contratoDeBoletosGrup)
            {
                var contrato = codigosDeContratos.FirstOrDefault(c => c.Codigo == contratoBoletosGrup.Key);

                // Boletos whose contract is not found keep their current data.
                if (contrato == null)
                    continue;

                // Partners are fetched once per contract, using that contract's address type, for
                // the CardCodes of its boletos; a boleto with no matching partner is left as it
                // is.
                var listaDeParceiros = _servicoDeParceiro.ObterParceirosComEnderecoEDadosFiscais(contrato.TipoDeEnderecoEnum, contratoBoletosGrup.ToList().Select(c => c.CardCode).ToList());

                contratoBoletosGrup.ToList().ForEach(prev =>
                {
                    var parceiro = listaDeParceiros.FirstOrDefault(p => p.Codigo == prev.CardCode);

                    if (parceiro != null)
                        PreencherEnderecoEDadosFiscais(prev, parceiro);
                });
            }
        }

        public void AtualizarValorDasOrdens(List<OrdemDePagamento> ordensDePagamento)
        {
            var codigosDasOrdens = ordensDePagamento.Select(c => c.Codigo).ToList();
            // Payments for all orders are read in one query. An order with no payments gets a
            // total and a count of 0.
            var previsoesDaOrdem = _todasOsPagamentosDaOrdemDePagamento.ObterPor(codigosDasOrdens);

            foreach (var ordemDePagamento in ordensDePagamento)
            {
                // Example: an order with code 7 and payments of 100 and 50.50 gets ValorTotal
                // 150.50 and QuantidadeDeTitulos 2.
                ordemDePagamento.ValorTotal = previsoesDaOrdem
                    .Where(c => c.CodigoDaOrdemDePagamento == ordemDePagamento.Codigo)
                    .Sum(c => c.TotalDoPagamento);
                ordemDePagamento.QuantidadeDeTitulos = previsoesDaOrdem.Count(c => c.CodigoDaOrdemDePagamento == ordemDePagamento.Codigo);
            }
        }

        /// <summary>
        /// Banks are loaded once, and destination contracts once for the distinct positive
        /// ContratoDestino values; every payment is then matched in memory.
        /// </summary>
        public void PreecherContaDestinoPagamentoOrdemPagamento(List<PagamentoDaOrdemDePagamento> previoesDaOrdem)
        {
            var bancos = _todosOsBancos.ObterTodos();

            var contratosDestinoIds = previoesDaOrdem
                .Where(x => x.ContratoDestino > 0)
                .GroupBy(x => x.ContratoDestino)
                .Select(x => x.Key)
                .ToList();

            var contratos = _servicoDoContrato.ObterPor(contratosDestinoIds.ToArray(), false);

            previoesDaOrdem
                .ForEach(t =>
                {
                    if (t.ContratoDestino > 0)
                    {
                        var contratoDestino = contratos.FirstOrDefault(x => x.Codigo == t.ContratoDestino);

                        // This return leaves only this payment's lambda, so a payment whose
                        // destination contract is missing keeps its payee data and gets no bank
                        // name.
                        if (contratoDestino == null) return;

                        // A check digit is joined with a hyphen: account 12345 with digit 6 gives
                        // "12345-6"; with no digit the account alone is used, or "" when it is
                        // null. The agency follows the same rule.
                        var contaComDigito = string.IsNullOrEmpty(contratoDestino?.ContaDigito)
                        ? contratoDestino?.ContaCorrente ?? ""
                        : $"{contratoDestino.ContaCorrente}-{contratoDestino.ContaDigito}";

                        var agenciaComDigito = string.IsNullOrEmpty(contratoDestino?.AgenciaDigito)
                        ? contratoDestino?.Agencia ?? ""
                        : $"{contratoDestino.Agencia}-{contratoDestino.AgenciaDigito}";

                        t.FavorecidoBanco = ConvertExtentions.To<int>(contratoDestino.CodigoDoBanco);
                        t.FavorecidoAgencia = agenciaComDigito;
                        t.FavorecidoConta = contaComDigito;
                        t.FilialDestinoCodigo = contratoDestino.CodigoDaFilial;
                    }

                    // The numeric payee bank is padded to three digits for the match: 1 becomes
                    // "001". Payments without a destination contract use the FavorecidoBanco they
                    // already carry; when no bank matches, the name is null.
                    var banco = bancos.FirstOrDefault(x => x.Codigo == t.FavorecidoBanco.ToString("000"));

                    t.FavorecidoNomeBanco = banco?.Nome;
                });
        }

        /// <summary>
        /// If none of the given codes is an open online-inclusion order, an exception listing all
        /// the codes is thrown. When a contract does not allow API payment, an error is recorded
        /// and all of that contract's orders are skipped.
        /// </summary>
        public List<PagamentoExcessao> ProcessarOnline(List<OrdemDePagamento> ordensDePagamento)
        {
            var ordensIds = ordensDePagamento.Select(c => c.Codigo).ToList();
            var ordens = _todasAsOrdensDePagamento.ObterPor(ordensIds)
                .Where(c => c.TipoDePagamentoEnum == TipoDaOrdemDePagamentoEnum.InclusaoDePagamentoOnline
                            && c.Status == StatusDaOrdemDePagamentoEnum.Aberto).ToList();

            if (!ordens.Any())
                throw new Exception($"Ordens [{string.Join(",", ordensIds)}] de pagamento indisponível para processar!");

            var pagamentoExcessaos = new List<PagamentoExcessao>();
            var grupoDeContratos = ordens.GroupBy(x => x.CodigoDoContratoBancario).ToList();
            var erros = new List<string>();

            foreach (var ordemsPorContrato in grupoDeContratos)
            {
                var contrato = _todosOsContratos.ObterPor(ordemsPorContrato.Key);

                if (!contrato.PagamentoOnlineApi)
                {
                    var erroMsg = $"Contrato [{contrato.Codigo} - {contrato.Descricao}] de pagamento não permite o pagamento online por API";
                    erros.Add(erroMsg);
                    continue;
                }

                // Orders run in ascending code order, each in its own scope. A failing order
                // records its message and leaves its scope uncompleted, while later orders still
                // run.
                foreach (var ordem in ordemsPorContrato.OrderBy(x => x.Codigo))
                {
                    using (IControleDeTransacao scope = _controleDeTransacao.Crie())
                    {
                        try
                        {
                            ProcessarOnline(ordem, contrato, pagamentoExcessaos);

                            scope.Complete();
                        }
                        catch (Exception e)
                        {
                            erros.Add(e.Message);
                        }
                    }
                }
            }

            // When any error was gathered, all messages, each ending in a newline, are thrown
            // together. In that case the exceptions list is not returned, even for orders whose
            // scopes completed.
            if (erros.Any())
            {
                throw new Exception(string.Join("", erros.Select(x => x + "\n")));
            }

            return pagamentoExcessaos;
        }

        /// <summary>
        /// Under a simulation API environment the order is sent but not updated, so it stays Aberto
        /// for a later call. Any exception is rethrown as a new one that names the order and keeps
        /// only the original message text.
        /// </summary>
        private void ProcessarOnline(OrdemDePagamento ordemDePagamento,
            ContratoBancarioDePagamento contrato, List<PagamentoExcessao> pagamentoExcessaos)
        {
            try
            {
                VerifiqueSePodeProcessar(ordemDePagamento);
                var previsoesDaOrdem = _todasOsPagamentosDaOrdemDePagamento.ObterPor(ordemDePagamento.Codigo);

                var pagamentosSelecaoDaOrdem = ConverterPrevisaoDePagamentoEmPagamentoSelecao(previsoesDaOrdem);
                pagamentoExcessaos.AddRange(_servicoPagamentoOnline.EnviarPagamento(pagamentosSelecaoDaOrdem, true, null));

                if (((Infra.Arquivos.ProcessamentoOnline.EnumTipoAmbienteProcessoApi)contrato.TipoAmbienteApi).EhSimulacao())
                    return;

                ordemDePagamento.Status = StatusDaOrdemDePagamentoEnum.Processado;
                ordemDePagamento.DataArquivo = DateTime.Now;
                _todasAsOrdensDePagamento.Atualizar(ordemDePagamento);
            }
            catch (Exception e)
            {
                throw new Exception($"Erro [{e.Message}] ao processar a ordem de pagamento Nº [{ordemDePagamento.Codigo}]");
            }
        }

        /// <summary>
        /// Splits the order's lines by kind into one code filter each: boletos (codes widened to
        /// long), transfers between accounts and transfers to customers. A kind with no lines is
        /// passed as null rather than as an empty filter.
        /// </summary>
        private List<PagamentoSelecao> ConverterPrevisaoDePagamentoEmPagamentoSelecao(List<PagamentoDaOrdemDePagamento> previsoesDaOrdem)
        {
            var codigosDeBoletos = previsoesDaOrdem
                .Where(c => c.TipoPagamentoDaPrevisaoEnum == StatusDaPrevisaoDeDocumentoEnum.Boleto)
                .Select(c => (long)c.CodigoPagamento).ToList();

            var boleto = codigosDeBoletos.Any() ? new FiltroBoletoPagamento { ListaDeIds = codigosDeBoletos } : null;

            var codigosDeTransferenciaEntreConta = previsoesDaOrdem
                .Where(c => c.TipoPagamentoDaPrevisaoEnum == StatusDaPrevisaoDeDocumentoEnum.TransReceb)
                .Select(c => c.CodigoPagamento).ToList();

            var transferenciaEntreConta = codigosDeTransferenciaEntreConta.Any()
                ? new FiltroTransferenciaEntreConta() { ListaDeIds = codigosDeTransferenciaEntreConta }
                : null;

            var codigosDeTransferenciaParaCliente = previsoesDaOrdem
                .Where(c => c.TipoPagamentoDaPrevisaoEnum == StatusDaPrevisaoDeDocumentoEnum.TransCliente)
                .Select(c => c.CodigoPagamento).ToList();

            var transferenciaParaCliente = codigosDeTransferenciaParaCliente.Any()
                ? new FiltroTransferenciaParaCliente() { ListaDeIds = codigosDeTransferenciaParaCliente }
                : null;

            return _servicoDePagamento.ObterPagamentosParaOrdemDePagamento(boleto, transferenciaEntreConta,
                transferenciaParaCliente);
        }

        public List<OrdemDePagamento> ObterPor(FiltroOrdemDePagamento filtroOrdemDePagamento)
        {
            var listaDeFiltros = ObterFiltro(filtroOrdemDePagamento);

            var pdOrdemDePagamento = ObterPor(listaDeFiltros.ToArray(), false);
            // The listed orders show their payments' count and total (MeldeVel.UI's and TortaRia.Web.API's order lists).
            AtualizarValorDasOrdens(pdOrdemDePagamento);

            // Combo data is filled only when PreencherCombo is set.
            if (filtroOrdemDePagamento.PreencherCombo)
            {
                PreencherCombo(filtroOrdemDePagamento.PreencherCombo, pdOrdemDePagamento, null);
            }

            return pdOrdemDePagamento;
        }

        private List<IFiltraOrdemDePagamento> ObterFiltro(FiltroOrdemDePagamento filtroOrdemDePagamento)
        {
            // The filter objects are fields of the service. Each call sets only the properties it
            // uses; the date bounds not given are reset to their default values.
            var listaDeFiltros = new List<IFiltraOrdemDePagamento>();

            // The contract and status filters are written only when they are added, so values left
            // from an earlier call never reach a call that omits them.
            if (filtroOrdemDePagamento.ContratoId > 0)
            {
                _filtraOrdemDePagamentoPorContrato.ContratosCodigo = new List<int>() { filtroOrdemDePagamento.ContratoId };
                listaDeFiltros.Add(_filtraOrdemDePagamentoPorContrato);
            }

            if (filtroOrdemDePagamento.StatusIds.Any())
            {
                _filtraOrdemDePagamentoPorStatus.ListaDeStatus = filtroOrdemDePagamento.StatusIds;
                listaDeFiltros.Add(_filtraOrdemDePagamentoPorStatus);
            }

            // DateTime.MinValue marks a missing bound and equals default. With only a start date,
            // DataDeInicio takes it, DataDeTermino becomes MinValue, and the date filter is still
            // added.
            if (filtroOrdemDePagamento.dataDaOrdemIni != DateTime.MinValue)
                _filtraOrdemDePagamentoPorData.DataDeInicio = filtroOrdemDePagamento.dataDaOrdemIni;
            else
                _filtraOrdemDePagamentoPorData.DataDeInicio = default;

            if (filtroOrdemDePagamento.dataDaOrdemFim != DateTime.MinValue)
                _filtraOrdemDePagamentoPorData.DataDeTermino = filtroOrdemDePagamento.dataDaOrdemFim;
            else
                _filtraOrdemDePagamentoPorData.DataDeTermino = default;

            if (filtroOrdemDePagamento.dataDaOrdemIni != DateTime.MinValue
                || filtroOrdemDePagamento.dataDaOrdemFim != DateTime.MinValue)
                listaDeFiltros.Add(_filtraOrdemDePagamentoPorData);

            return listaDeFiltros;
        }

        public List<PagamentoDaOrdemDePagamento> ObterPagamentosPor(List<int> codigosDasOrdens, bool preencherCombo = false)
        {
            var previsaoDePagamentos = _todasOsPagamentosDaOrdemDePagamento.ObterPor(codigosDasOrdens);
            // A payment's contract is its order's: the payments' table keeps none.
            var ordens = _todasAsOrdensDePagamento.ObterPor(codigosDasOrdens);
            // A payment whose order is not among those read gets contract number 0.
            previsaoDePagamentos.ForEach(p => p.NumeroDoContrato = ordens.FirstOrDefault(o => o.Codigo == p.CodigoDaOrdemDePagamento)?.CodigoDoContratoBancario ?? 0);

            PreencherCombo(preencherCombo, null, previsaoDePagamentos);

            return previsaoDePagamentos;
        }
    }
}
