/*
 * Registers and queries charges (boletos, PIX, links) through a bank's online API. Both list-based
 * flows reload the boletos in full and group them by company and contract. They batch-load the
 * companies, contracts and client identifications, and turn away contracts not set up for online
 * API use and boletos whose status is not allowed. The remaining boletos are split by modality;
 * for each modality a bank account object is built, documents are assembled and calculated, and
 * then they are handed to the registration or query executor. Every rejection is collected as a
 * BoletoExcecao in one list that is returned to the caller.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        #region Registrar Cobrança Online

        /// <summary>
        /// Registrar Boletos/PIX/LINK Online em lote.
        /// </summary>
        /// <param name="boletosDeCobranca"></param>
        /// <param name="barraProgresso"></param>
        public List<BoletoExcecao> RegistrarCobrancaOnline(
                List<BoletoDeCobranca> boletosDeCobranca,
                Action<int, int, string> barraProgresso = null,
                List<ContratoBancarioIdentificacaoClienteNoBanco> identificacaoDosClientes = null)
        {
            // Reloads by code, so the boletos passed in only need Codigo. All later grouping and
            // status checks use the reloaded instances.
            var boletoComTodosDadosCarregados = ObterPor(boletosDeCobranca.Select(x => x.Codigo).ToList());
            var boletoExcecao = new List<BoletoExcecao>();
            // Each group is one company/contract pair. A contract shared by two companies yields
            // two groups, and each is processed on its own.
            var empresasComContratos = boletoComTodosDadosCarregados.GroupBy(x => new { x.EmpresaId, x.ContratoId }).ToList();
            var empresasIds = empresasComContratos.Select(x => x.Key.EmpresaId).ToList();
            var empresasLocais = _servicoDeEmpresaLocal.ObterPor(empresasIds);
            var contratosIds = empresasComContratos.Select(x => x.Key.ContratoId).ToList();
            var contratos = _servicoDeContratoBancario.ObterPor(contratosIds, comBanco: false, comLinhas: true);
            // Only null triggers the repository lookup; a caller-supplied list, even an empty one,
            // is used as is.
            if (identificacaoDosClientes == null)
                identificacaoDosClientes = _todosOsContratoBancarioIdentificacaoClienteNoBanco.ObterParaRecorrencia(contratosIds);

            foreach (var empresaComContrato in empresasComContratos)
            {
                var empresaLocal = empresasLocais.FirstOrDefault(x => x.Codigo == empresaComContrato.Key.EmpresaId);
                var contrato = contratos.FirstOrDefault(c => c.Codigo == empresaComContrato.Key.ContratoId);
                var identificacaoDoCliente = identificacaoDosClientes.Where(c => c.ContratoId == contrato?.Codigo).ToList();

                // A missing contract falls back to NaoDefinido, which ObterDescricaoBoletoPixLink
                // turns into "Boleto" for the message.
                var descricaoBoletoPixLink = ObterDescricaoBoletoPixLink(contrato?.ModalidadeEnum ?? ModalidadeDeBoletoEnum.NaoDefinido);

                // The whole group becomes exceptions and nothing is sent to the bank when the
                // contract is unknown or lacks the RegistrarBoletoOnlineApi flag.
                if (contrato == null || !contrato.RegistrarBoletoOnlineApi)
                {
                    var boletosExcecao = ObterBoletosExcecao(empresaComContrato.ToList(), null, $"Contrato [{contrato?.Codigo} - {contrato?.Descricao}] não configurado para registro online de {descricaoBoletoPixLink}");
                    boletoExcecao.AddRange(boletosExcecao);
                    continue;
                }

                // Allowed statuses come from this contract's remittance actions whose occurrence
                // is the entry or PIX entry action. If the contract has no such actions, the list
                // is empty and every boleto in the group is rejected below.
                var statusActions = contrato?.AcoesDaRemessa.Where(x => (x.OcorrenciaCodigo == AcaoRemessaEntrada || x.OcorrenciaCodigo == AcaoEntradaPix)).Select(x => x.Status).ToList();
                // Splits the group in two. Boletos outside the allowed statuses go to the
                // exception list, and only the rest reach the bank.
                var statusDiferente = empresaComContrato.Where(x => !statusActions.Contains(x.Status)).ToList();
                var boletoExcecoes = ObterBoletosExcecao(statusDiferente, null, $"{descricaoBoletoPixLink} com Status não disponivel para o registro online");
                boletoExcecao.AddRange(boletoExcecoes);
                // Grouped by modality because the bank account object and the remittance action
                // depend on it.
                var boletoPorModalidade = empresaComContrato.Where(x => statusActions.Contains(x.Status)).GroupBy(m => m.ModalidadeEnum).ToList();
                foreach (var boletoDeCobrancasPorModalidades in boletoPorModalidade)
                {
                    // Pix boletos use the PIX entry action; every other modality, Link and Sispag
                    // included, uses the ordinary entry action.
                    var acaoRemessa = boletoDeCobrancasPorModalidades.Key == ModalidadeDeBoletoEnum.Pix
                                                              ? AcaoEntradaPix
                                                              : AcaoRemessaEntrada;
                    var boletoParaGeracao = boletoDeCobrancasPorModalidades.ToList();
                    var banco = _servicoDeContaCorrente.ObterContaCorrente(contrato, boletoDeCobrancasPorModalidades.Key.To<int>(), true, acaoRemessa);
                    var documentos = ObterDocumentosDeCobranca(contrato, banco, boletoParaGeracao, empresaLocal, true, false, false, false, false, identificacaoDoCliente);
                    // Calculation runs on the documents before they are passed on, so the
                    // registration step receives the computed documents.
                    banco.CalcularBoleto(documentos);
                    // Failures are appended to the shared boletoExcecao list, which this method
                    // returns after all groups are done.
                    ExecutarRegistrosCobrancaOnline(boletoExcecao, banco, documentos, contrato, boletoDeCobrancasPorModalidades, identificacaoDoCliente, barraProgresso);
                }
            }
            return boletoExcecao;
        }

        /// <summary>
        /// Returns the enum description for Pix, Sispag, SispagPuro and Link, and "Boleto" for any
        /// other value, NaoDefinido included. It is used only to build user-facing messages.
        /// </summary>
        private string ObterDescricaoBoletoPixLink(ModalidadeDeBoletoEnum modalidade)
        {
            switch (modalidade)
            {
                case ModalidadeDeBoletoEnum.Pix:
                case ModalidadeDeBoletoEnum.Sispag:
                case ModalidadeDeBoletoEnum.SispagPuro:
                case ModalidadeDeBoletoEnum.Link:
                    return modalidade.GetDescription();
                default:
                    return "Boleto";
            }
        }

        public List<BoletoExcecao> RegistrarCobrancaOnline(List<DocumentoOuParcela> documentoOuParcelas, Action<int, int, string> barraProgresso = null)
        {
            // Resolves the documents or installments into their boletos. An empty result throws
            // instead of returning an empty exception list.
            var boletoDeCobrancas = ObterBoletosDosDocumentosOuParcelas(documentoOuParcelas, false);
            if (!boletoDeCobrancas.Any())
                throw new Exception("Nenhum boleto/PIX/Link encontrado para as notas para o registro online!");
            // No identifications are passed, so the list overload loads them from the repository.
            return RegistrarCobrancaOnline(boletoDeCobrancas, barraProgresso);
        }

        #endregion

        #region Consultar Cobrança Online com Retorno Simulado

        /// <summary>
        /// Consultar Boletos/PIX/LINK Online em lote com retorno Bancário simulado.
        /// </summary>
        /// <param name="boletosDeCobranca"></param>
        /// <param name="retornosSimulados"></param>
        /// <param name="barraProgresso"></param>
        public List<BoletoExcecao> ConsultarCobrancaOnlineComRetornoSimulado(IServicoDeRetornoDeCobranca servicoRetorno, List<BoletoDeCobranca> boletosDeCobranca, List<string> retornosSimulados, Action<int, int, string> barraProgresso = null)
        {
            // Follows the same grouping and filtering as registration, but the returns passed in
            // are forwarded to the query executor.
            var boletoComTodosDadosCarregados = ObterPor(boletosDeCobranca.Select(x => x.Codigo).ToList());
            var boletoExcecao = new List<BoletoExcecao>();
            var empresasComContratos = boletoComTodosDadosCarregados.GroupBy(x => new { x.EmpresaId, x.ContratoId }).ToList();
            var empresasIds = empresasComContratos.Select(x => x.Key.EmpresaId).ToList();
            var empresasLocais = _servicoDeEmpresaLocal.ObterPor(empresasIds);
            // Unlike registration, the statuses allowed for a query are fixed: Confirmado,
            // SispagGerado and Remessa, taken as ints. They do not come from the contract's
            // actions.
            var statusActions = new List<int>() { StatusDeBoletoEnum.Confirmado.To<int>(), StatusDeBoletoEnum.SispagGerado.To<int>(), StatusDeBoletoEnum.Remessa.To<int>() };

            var contratosIds = empresasComContratos.Select(x => x.Key.ContratoId).ToList();
            var contratos = _servicoDeContratoBancario.ObterPor(contratosIds, false, true);
            // Identifications are always loaded from the repository here; this method takes no
            // caller-supplied list.
            var identificacaoDosClientes = _todosOsContratoBancarioIdentificacaoClienteNoBanco.ObterParaRecorrencia(contratosIds);

            foreach (var empresaComContrato in empresasComContratos)
            {
                var empresaLocal = empresasLocais.FirstOrDefault(x => x.Codigo == empresaComContrato.Key.EmpresaId);
                var contrato = contratos.FirstOrDefault(c => c.Codigo == empresaComContrato.Key.ContratoId);
                var descricaoBoletoPixLink = ObterDescricaoBoletoPixLink(contrato.ModalidadeEnum);
                var identificacaoDoCliente = identificacaoDosClientes.Where(c => c.ContratoId == contrato?.Codigo).ToList();

                // Same rule as registration: a contract without the online API flag sends its
                // whole group to the exception list.
                if (!contrato.RegistrarBoletoOnlineApi)
                {
                    var boletosExcecao = ObterBoletosExcecao(empresaComContrato.ToList(), null, $"Contrato [{contrato.Codigo} - {contrato.Descricao}] não configurado para registro online de {descricaoBoletoPixLink}");
                    boletoExcecao.AddRange(boletosExcecao);
                    continue;
                }

                // Boletos in any other status are rejected with a message about online query
                // rather than registration.
                var boletosForaDoStatus = empresaComContrato.Where(x => !statusActions.Contains(x.Status)).ToList();
                var boletosPendentesNaoIncluso = ObterBoletosExcecao(boletosForaDoStatus, null, $"{descricaoBoletoPixLink} com Status não disponivel para a consulta online pela API");
                boletoExcecao.AddRange(boletosPendentesNaoIncluso);

                var boletoPorModalidade = empresaComContrato.Where(x => statusActions.Contains(x.Status)).GroupBy(m => m.ModalidadeEnum).ToList();
                foreach (var boletoDeCobrancasPorModalidades in boletoPorModalidade)
                {
                    // Pix again selects the PIX entry action, and all other modalities select the
                    // ordinary entry action.
                    var acaoRemessa = boletoDeCobrancasPorModalidades.Key == ModalidadeDeBoletoEnum.Pix
                                                              ? AcaoEntradaPix
                                                              : AcaoRemessaEntrada;
                    var boletoParaGeracao = boletoDeCobrancasPorModalidades.ToList();
                    var banco = _servicoDeContaCorrente.ObterContaCorrente(contrato, boletoDeCobrancasPorModalidades.Key.To<int>(), true, acaoRemessa);
                    var documentos = ObterDocumentosDeCobranca(contrato, banco, boletoParaGeracao, empresaLocal, true, false, false, false, false, identificacaoDoCliente);
                    banco.CalcularBoleto(documentos);
                    // The simulated bank returns and the return service go to the query executor
                    // along with the calculated documents.
                    ExecutarConsultaCobrancaOnline(servicoRetorno, boletoExcecao, banco, documentos, contrato, boletoDeCobrancasPorModalidades, retornosSimulados, barraProgresso);
                }
            }
            return boletoExcecao;
        }

        #endregion

        #region ConsultarCobrancaOnlineEmLote ApiServico
        /// <summary>
        /// Queries a date range for one contract in a single batch rather than boleto by boleto.
        /// </summary>
        public void ConsultarCobrancaOnlineEmLote(
            IServicoDeRetornoDeCobranca servicoRetorno,
            ContratoBancario contrato,
            DateTime datainicial,
            DateTime dataFinal,
            Action<int, int, string> barraProgresso = null)
        {
            // Dates are converted to strings and appended to the contract's API parameters first.
            // The batch query then receives a contract already carrying the range and the account
            // data.
            PreencherParametrosParaConsultaEmLote(contrato, datainicial.ConverteDataParaString(), dataFinal.ConverteDataParaString());
            ExecutarConsultaEmLote(contrato, servicoRetorno, barraProgresso);
        }

        
        /// <summary>
        /// valores must hold at least two entries, [0] as the start date and [1] as the end date;
        /// fewer entries throw IndexOutOfRangeException.
        /// </summary>
        private void PreencherParametrosParaConsultaEmLote(ContratoBancario contrato, params string[] valores)
        {
            if (contrato == null)
                throw new Exception("Nenhum contrato selecionado para a consulta em lote!");

            // Link contracts are refused outright for batch queries, with the same wording as the
            // registration message.
            if (contrato.ModalidadeEnum == ModalidadeDeBoletoEnum.Link)
                throw new Exception($"Contrato [{contrato.Codigo} - {contrato.Descricao}] não configurado para registro online de {ObterDescricaoBoletoPixLink(contrato.ModalidadeEnum)}");

            // parametros is the contract's own list, so the entries added below stay on the
            // contract object. Calling this again on the same object adds another full set.
            var parametros = contrato.ParametrosApi;
            var listParams = new List<ContratoBancarioParametrosApi>();

            listParams.Add(new ContratoBancarioParametrosApi() { Nome = "DATA_INICIAL", Valor = valores[0] });
            listParams.Add(new ContratoBancarioParametrosApi() { Nome = "DATA_FINAL", Valor = valores[1] });
            // Drops everything after the first hyphen: an account "12345-6" gives "12345". An
            // agency "1234-5" gives "1234" and digit "5". An agency without a hyphen makes the [1]
            // index throw.
            listParams.Add(new ContratoBancarioParametrosApi() { Nome = "CONTA", Valor = contrato.Conta.Split('-')[0] });
            listParams.Add(new ContratoBancarioParametrosApi() { Nome = "AGENCIA", Valor = contrato.Agencia.Split('-')[0] });
            listParams.Add(new ContratoBancarioParametrosApi() { Nome = "DIGITO_AGENCIA", Valor = contrato.Agencia.Split('-')[1] });
            // The agreement number is copied unchanged, with no hyphen handling.
            listParams.Add(new ContratoBancarioParametrosApi() { Nome = "CONVENIO", Valor = contrato.Convenio });
            parametros.AddRange(listParams);

        }
        #endregion

        #region Consultar Cobrança Online API VIA DOCUMENTO/PARCELA
        /// <summary>
        /// Consultar Cobranças Online.
        /// </summary>
        /// <param name="documentoOuParcelas"></param>
        /// <param name="barraProgresso"></param>
        public List<BoletoExcecao> ConsultarCobrancaOnline(IServicoDeRetornoDeCobranca servicoRetorno, List<DocumentoOuParcela> documentoOuParcelas, Action<int, int, string> barraProgresso = null)
        {
            // A document or installment list that yields no boletos throws instead of running an
            // empty query.
            var boletoDeCobrancas = ObterBoletosDosDocumentosOuParcelas(documentoOuParcelas, false);
            if (!boletoDeCobrancas.Any())
                throw new Exception("Nenhuma cobrança encontrada para a consulta online!");
            // Delegates to the overload that takes boletos, so the query follows the boleto-based
            // path.
            return ConsultarCobrancaOnline(servicoRetorno, boletoDeCobrancas, barraProgresso);
        }
        #endregion

        #region Consultar Cobrança Online API SERVIÇO SEM LOTE

        /// <summary>
        /// Service entry point for one contract: it first registers pending charges online, then
        /// processes alterations. The order is fixed.
        /// </summary>
        public void RegistrarCobrancaOnlineApiPeloServico(
             ContratoBancario contratoBancario,
             IServicoDeRetornoDeCobranca servicoDeRetornoDeCobranca,
             Action<string, object> logDeErroServico = null)
        {
            // Stored on the instance so that the registration and alteration steps, and anything
            // else in the service, can report errors through the same callback.
            LogDeErroServico = logDeErroServico;

            // Only Codigo is read from the contract passed in. The contract is reloaded from the
            // service with the extra flag set, and that reloaded object is used for both steps.
            var contrato = _servicoDeContratoBancario.ObterPor(contratoBancario.Codigo, true);
            RegistroCobrancaOnlineApiServico(contrato, logDeErroServico);
            AlteracaoCobrancaOnlineApiServico(contrato, servicoDeRetornoDeCobranca, logDeErroServico);
        }

        #endregion
    }
}
