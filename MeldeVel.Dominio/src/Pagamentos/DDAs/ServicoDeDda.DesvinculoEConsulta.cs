/*
 * Links, unlinks, imports and queries DDA records against suppliers, boletos and open parcelas for
 * each banking contract. Partner lookups take the cedente inscriptions of the DDAs, plus the
 * sacador avalista ones when the contract allows third-party linking, and reduce them to a CPF or
 * CNPJ root when the contract matches by root. They then query suppliers in batches of 300.
 * ObterParcelasFornecedores writes the due-date range, the open status and the supplier codes into
 * instance-level filter objects before querying, so those filters keep the values of the last
 * call. DesfazerVinculo cancels each eligible boleto and resets its DDA in a transaction of its
 * own. ObterPor checks the due-date period, queries, and fills in partner codes for contracts that
 * use the CNPJ root.
 */
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.Enumeradores;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.Tipos;

namespace MeldeVel.Dominio.Pagamentos.DDAs
{
    public partial class ServicoDeDda : IServicoDeDda
    {
        /// <summary>
        /// Returns the supplier partners that match the cedente inscriptions of one contract's DDA
        /// group. When VinculoAutomaticoParaTerceiro is set, it also matches the sacador avalista
        /// inscriptions.
        /// </summary>
        private List<Parceiro> ObterParceiroDoDda(IGrouping<int, Dda> grupoDdaContrato, ContratoBancarioDePagamento contrato)
        {
            // GroupBy removes only identical raw inscriptions. Two different CNPJs with the same
            // root both yield that root, so the key list can hold duplicates. Short inputs are
            // padded with zeros before Substring, which keeps the cut in range.
            var parceirosAProcurarPor = contrato.IdentificarParceiroPorCnpjRaizVinculoAutomaticoDda
                ? grupoDdaContrato.ToList().GroupBy(d => d.CedenteNumeroInscricao).Select(d => d.Key.RemovaSimbolos().Length < TamanhoDoCnpjSemMascara ? d.Key.RemovaSimbolos().PadLeft(TamanhoCpf, '0').Substring(0, TamanhoCpf) : d.Key.RemovaSimbolos().PadLeft(TamnhoRaizCnpj, '0').Substring(0, TamnhoRaizCnpj)).ToList()
                : grupoDdaContrato.ToList().GroupBy(d => d.CedenteNumeroInscricao).Select(d => d.Key.RemovaSimbolos()).ToList();

            // Unlike ObterParcelasDosParceiros, this path does not drop blank or all-zero avalista
            // inscriptions before they are appended.
            if (contrato.VinculoAutomaticoParaTerceiro)
            {
                var cpsCnpjsTerceiros = contrato.IdentificarParceiroPorCnpjRaizVinculoAutomaticoDda
                    ? grupoDdaContrato.ToList().GroupBy(d => d.SacadorAvalistaNumeroInscricao).Select(d => d.Key.RemovaSimbolos().Length < TamanhoDoCnpjSemMascara ? d.Key.RemovaSimbolos().PadLeft(TamanhoCpf, '0').Substring(0, TamanhoCpf) : d.Key.RemovaSimbolos().PadLeft(TamnhoRaizCnpj, '0').Substring(0, TamnhoRaizCnpj)).ToList()
                    : grupoDdaContrato.ToList().GroupBy(d => d.SacadorAvalistaNumeroInscricao).Select(d => d.Key.RemovaSimbolos()).ToList();

                parceirosAProcurarPor.AddRange(cpsCnpjsTerceiros);
            }

            // Pages through the keys 300 at a time: 650 keys give queries of 300, 300 and 50. An
            // empty key list runs no query and returns an empty list.
            var inicio = 0;
            var taketPorVez = 300;
            var parceirosContratosNoVinculo = new List<Parceiro>();
            var parceirosTotalTamanho = parceirosAProcurarPor.Count;
            while (inicio < parceirosTotalTamanho)
            {
                var listaParceiros = parceirosAProcurarPor.Skip(inicio).Take(taketPorVez).ToList();
                // The root flag tells the lookup whether the keys are roots or full inscriptions.
                // Only partners of type Fornecedor are searched.
                var listaBusca = _todosOsParceiros.ObterSimplesPorCnpj(listaParceiros, null, contrato.IdentificarParceiroPorCnpjRaizVinculoAutomaticoDda, TipoDeParceiro.Fornecedor);
                parceirosContratosNoVinculo.AddRange(listaBusca);

                // Advancing by the real batch size makes the short last batch end the loop.
                inicio += listaParceiros.Count;
            }

            return parceirosContratosNoVinculo;
        }

        /// <summary>
        /// Builds the same cedente and avalista keys as ObterParceiroDoDda, then hands them to
        /// ObterParcelasFornecedores to get the open parcelas of the matching suppliers.
        /// </summary>
        private List<Parcela> ObterParcelasDosParceiros(List<Dda> ddasSelecionadas, ContratoBancarioDePagamento contrato)
        {
            // Keeps a CPF-length prefix for inputs shorter than a full CNPJ and the CNPJ root
            // otherwise. It is used only when the contract matches by root.
            Func<string, string> formatarInscricao = inscricao =>
            {
                var inscricaoSemSimbolos = inscricao.RemovaSimbolos();
                var tamanho = inscricaoSemSimbolos.Length;
                return tamanho < TamanhoDoCnpjSemMascara ? inscricaoSemSimbolos.PadLeft(TamanhoCpf, '0').Substring(0, TamanhoCpf) : inscricaoSemSimbolos.PadLeft(TamnhoRaizCnpj, '0').Substring(0, TamnhoRaizCnpj);
            };

            List<string> listaInscricaoParceirosContratos = ddasSelecionadas
                    .GroupBy(d => d.CedenteNumeroInscricao)
                    .Select(d => contrato.IdentificarParceiroPorCnpjRaizVinculoAutomaticoDda ? formatarInscricao.Invoke(d.Key) : d.Key.RemovaSimbolos()).ToList();

            if (contrato.VinculoAutomaticoParaTerceiro)
            {
                var cpfsCnpjsTerceiros =
                    ddasSelecionadas.GroupBy(d => d.SacadorAvalistaNumeroInscricao)
                        .Select(d => contrato.IdentificarParceiroPorCnpjRaizVinculoAutomaticoDda ? formatarInscricao.Invoke(d.Key) : d.Key.RemovaSimbolos()).Where(x => !string.IsNullOrEmpty(x?.TrimStart('0'))).ToList();
                
                listaInscricaoParceirosContratos.AddRange(cpfsCnpjsTerceiros);
            }

            return ObterParcelasFornecedores(ddasSelecionadas, listaInscricaoParceirosContratos, contrato);
        }

        /// <summary>
        /// Resolves the keys to suppliers in batches of 300, then asks for the open parcelas in the
        /// DDAs' due-date range that belong to those suppliers.
        /// </summary>
        private List<Parcela> ObterParcelasFornecedores(List<Dda> ddasSelecionadas, List<string> listaInscricaoParceirosContratos, ContratoBancarioDePagamento contrato)
        {
            var inicio = 0;
            var taketPorVez = 300;
            var parceirosContratosEncontrados = new List<Parceiro>();
            var totalDeItens = listaInscricaoParceirosContratos.Count;
            while (inicio < totalDeItens)
            {
                var listaParceiros = listaInscricaoParceirosContratos.Skip(inicio).Take(taketPorVez).ToList();
                var listaBusca =
                    _todosOsParceiros.ObterSimplesPorCnpj(listaParceiros, null, contrato.IdentificarParceiroPorCnpjRaizVinculoAutomaticoDda, TipoDeParceiro.Fornecedor).ToList();
                parceirosContratosEncontrados.AddRange(listaBusca);

                inicio += listaParceiros.Count;
            }



            // The range runs from the earliest to the latest DDA due date. DDAs due on the 5th,
            // 12th and 20th give the 5th through the 20th.
            var menorVencimento = ddasSelecionadas.Min(x => x.VencimentoTitulo);
            var maiorVencimento = ddasSelecionadas.Max(x => x.VencimentoTitulo);

            // These filter objects are fields shared across calls. Each call overwrites all four
            // values before it builds the filter array.
            _filtroPorVencimento.DataDeInicio = menorVencimento;
            _filtroPorVencimento.DataDeTermino = maiorVencimento;
            _filtroPorStatusDaParcela.ParcelasAbertas = true;
            _filtroPorStatusDaParcela.ParcelasFechadas = false;
            // Supplier codes come from every batch, so a supplier found through both a cedente key
            // and an avalista key can appear twice.
            _filtroPorCodigoFornecedor.CodigosDoFornecedor = parceirosContratosEncontrados.Select(p => p.Codigo).ToList();

            var listaDeFiltros = new List<IFiltroDaParcela>()
            {
                _filtroPorVencimento,
                _filtroPorStatusDaParcela,
                _filtroPorCodigoFornecedor
            };
            return _todasAsParcelas.ObtemAbertaPor(listaDeFiltros.ToArray());
        }

        /// <summary>
        /// Undoes the DDA-to-boleto link for each DDA whose boleto may be cancelled. It returns a
        /// success message, or a warning when some boletos were blocked; the other DDAs are still
        /// unlinked.
        /// </summary>
        public string DesfazerVinculo(List<Dda> listaDeDda)
        {
            // ChaveBoleto is widened to long for the boleto lookup. The false argument is passed
            // through as is.
            var idsBoletos = listaDeDda.Select(x => (long)x.ChaveBoleto).ToList();
            var listaBoletos = _servicoDePagamento.ObterPor(idsBoletos, false);

            var situacoesPermitidas = new List<BoletoSituacao>() { BoletoSituacao.Gerado, BoletoSituacao.Rejeitado, BoletoSituacao.Cancelado, BoletoSituacao.AguardandoAprovacao };
            var statusPermitidos = new List<BoletoStatus>() { BoletoStatus.Gerado, BoletoStatus.Cancelado };
            // A boleto is blocked only when neither its status nor its situation is in the allowed
            // lists. For example, a Gerado situation with any status is still allowed.
            var boletosNaoCancelaveis = listaBoletos.Where(x => !statusPermitidos.Contains(x.BoeStatusEnum) && !situacoesPermitidas.Contains((BoletoSituacao)x.SituacaoDoBoleto)).ToList();

            string msgDeRetorno = "Processo [Desfazer Vínculo de DDA] realizado com sucesso!";

            var idsDeBoletosNaoPermitidos = boletosNaoCancelaveis.Select(x => x.BoeKey).ToList();
            if (boletosNaoCancelaveis.Any())
            {
                msgDeRetorno = "Boleto(s) com situação diferente de [Gerado / Rejeitado] não podem ser cancelados!";
            }

            // Keeps the DDAs whose boleto key is not among the blocked ones. These include DDAs
            // whose boleto was not returned at all, and the null check below then skips those.
            var listaDdasPermitidos = listaDeDda.Where(d => !idsDeBoletosNaoPermitidos.Contains(d.ChaveBoleto)).ToList();
            foreach (var ddaPermitido in listaDdasPermitidos)
            {
                var boleto = listaBoletos.FirstOrDefault(x => x.BoeKey == ddaPermitido.ChaveBoleto);

                if (boleto == null)
                    continue;

                // Replaces any occurrences already on the boleto with this single cancellation
                // occurrence before Cancelar runs.
                boleto.ListaDeOcorrenciasDoPagamento = new List<OcorrenciasDoPagamento>()
                {
                    new OcorrenciasDoPagamento()
                    {
                        ChaveBoleto = boleto.BoeKey,
                        Ocorrencia = "Pagamento cancelado pelo processo [Desfazer Vínculo de DDA]",
                        Origem = ((int)EnumOrigemOcorrenciaDoPagamento.DesfazerVinculoDda).To<int>(),
                        DataProcesso = DateTime.Now,
                        UsuarioProcesso = _userName
                    }
                };

                // Each DDA has its own transaction, completed only after the boleto cancellation,
                // the DDA update and the occurrence insert have all run. A failure on one DDA does
                // not reach back to DDAs already processed.
                using (var controle = _controleDeTransacao.Crie())
                {
                    // A boleto that is already cancelled is not cancelled again, but its DDA is
                    // still reset.
                    if (boleto.BoeStatusEnum != BoletoStatus.Cancelado)
                        _servicoDePagamento.Cancelar(new List<Boleto>() { boleto });

                    // Zeroing the boleto and contas a pagar keys, the partner and the
                    // ContratoVinculo returns the DDA to the not-linked state.
                    ddaPermitido.CodigoDoContasAPagar = decimal.Zero.To<int>();
                    ddaPermitido.ChaveBoleto = decimal.Zero.To<int>();
                    ddaPermitido.CodigoParceiro = null;
                    ddaPermitido.StatusId = Convert.ToInt32(EnumDdaTipoStatus.NaoVinculado);
                    ddaPermitido.UsuarioDoProcesso = _userName;
                    ddaPermitido.DataDoProcesso = DateTime.Now;
                    ddaPermitido.MensagemDaUltimaOcorrencia = "Status alterado para não vinculado";
                    ddaPermitido.ContratoVinculo = 0;

                    var ocorrenciaDda = new OcorrenciasDDA()
                    {
                        Mensagem = "Ocorrência 02 - Status alterado para não vinculado",
                        DataDeAlteracao = DateTime.Now,
                        NomeDoArquivo = ddaPermitido.NomeDoArquivo,
                        UsuarioDoProcesso = ChamadoPeloServico ? "SERVIÇO" : _userName,
                        CodigoDoContrato = ddaPermitido.CodigoDoContrato
                    };
                    // The occurrence goes into the DDA's in-memory list and is also written on its
                    // own through _todasAsOcorrenciasDda.
                    ddaPermitido.ListaDeOcorrenciasDDA.Add(ocorrenciaDda);

                    _todosDda.Atualizar(ddaPermitido);

                    _todasAsOcorrenciasDda.Incluir(ocorrenciaDda);

                    controle.Complete();
                }
            }

            return msgDeRetorno;
        }
        /// <summary>
        /// Imports DDAs for the given contracts, or for all contracts when none are given. API
        /// contracts with automatic service linking are imported over the API; the others are
        /// imported from the files in their DDA directory.
        /// </summary>
        public void ImportarDdaAutomatico(List<ContratoBancarioDePagamento> listaDeContratos = null, Action<string, object> logDeErro = null)
        {
            if (listaDeContratos == null || !listaDeContratos.Any())
            {
                listaDeContratos = _servicoDoContrato.ObterTodos();
            }

            // Throws only when no contract is configured anywhere.
            if (!listaDeContratos.Any())
                throw new Exception("Nenhum contrato bancario configurado para o processamento do DDA");

            foreach (var itemContrato in listaDeContratos)
            {
                if (itemContrato != null && itemContrato.DdaOnlineApi && itemContrato.VinculoAutomaticoServicoDda)
                {
                    // MontaLista fills the factory's shared origin dictionary for this contract.
                    // The date window is then set on each origin it holds.
                    _fabricaDeOrigemDeImportacaoDeDdaApi.MontaLista(itemContrato);
                    foreach (var origemDeImportacaoApi in _fabricaDeOrigemDeImportacaoDeDdaApi.OrigemDeImportacaoDeDdaApi.Values)
                    {
                        origemDeImportacaoApi.DataVencimentoInicial = DateTime.Today;

                        // The window runs from today through today plus
                        // DiasParaBuscaAutomaticaDeDda. A value of 5 covers today and the next
                        // five days.
                        origemDeImportacaoApi.DataVencimentoFinal = DateTime.Today.AddDays(itemContrato.DiasParaBuscaAutomaticaDeDda);
                    }

                    logDeErro?.Invoke($"Importando arquivos DDA via API do contrato [{itemContrato.Codigo} - {itemContrato.DescricaoComContaEBanco}] da base da dados [{_empresaLogada.CompanyDb}]\n", new object());

                    // No file is passed for API imports, only the origins. Exceptions from this
                    // branch are not caught here.
                    ImportarDda(itemContrato, null, _fabricaDeOrigemDeImportacaoDeDdaApi.OrigemDeImportacaoDeDdaApi.Values.ToList());
                }
                else if (string.IsNullOrEmpty(itemContrato.DiretorioPadraoDeDda))
                    logDeErro?.Invoke($"Diretório para importação DDA do contrato [{itemContrato.Codigo} - {itemContrato.DescricaoComContaEBanco}] da base da dados [{_empresaLogada.CompanyDb}] não encontrado\n", new object());
                else
                {
                    // Files are picked from the contract directory using the contract's filter
                    // pattern.
                    var listaDeArquivos = _servicoDeInfraArquivo.BuscarArquivos(itemContrato.DiretorioPadraoDeDda, itemContrato.FiltroParaArquivoDeDda);
                    foreach (var arquivoAtual in listaDeArquivos)
                    {
                        try
                        {
                            logDeErro?.Invoke($"Importando arquivos DDA via arquivo do contrato [{itemContrato.Codigo} - {itemContrato.DescricaoComContaEBanco}] da base da dados [{_empresaLogada.CompanyDb}] do diretório {itemContrato.DiretorioPadraoDeDda}\n", new object());
                            ImportarDda(itemContrato, arquivoAtual);
                            // A file moves to the imported folder only after ImportarDda returns
                            // without an exception.
                            _servicoDeInfraArquivo.MoverParaImportados(arquivoAtual);
                        }
                        catch (Exception ex)
                        {
                            // A failed file moves to the error folder and is logged. Service runs
                            // go on to the next file. Other callers get the exception rethrown,
                            // which stops the remaining files and contracts.
                            _servicoDeInfraArquivo.MoverParaErros(arquivoAtual);
                            logDeErro?.Invoke($"Erro: Não foi possivel processar o arquivo [{Path.GetFileName(arquivoAtual)}], motivo {ex.Message}", ex);

                            if (ChamadoPeloServico)
                                continue;

                            throw;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the DDAs matching the filter. The due-date period is mandatory, and partner
        /// codes are filled in for contracts that use the CNPJ root.
        /// </summary>
        public List<Dda> ObterPor(FiltroDeDda filtroDeDda)
        {
            ValidaFiltrosDda(filtroDeDda);
            var filtros = ObterFitrosDda(filtroDeDda);

            var ddas = _todosDda.ObterPor(filtros.ToArray()).ToList();
            // This fills in only the in-memory DDAs and does not save them.
            ddas = PreencherCodigoParceiroCasoUsarCnpjRaizNoDda(ddas);
            PreencherCombo(filtroDeDda.PreencherCombo, ddas);

            return ddas;
        }

        /// <summary>
        /// For contracts with UsarCnpjRaizNoDda, fills in the missing CodigoParceiro by matching
        /// the cedente root or CPF against the suppliers. All roots go to the lookup in one call,
        /// without batching.
        /// </summary>
        private List<Dda> PreencherCodigoParceiroCasoUsarCnpjRaizNoDda(List<Dda> ddas)
        {
            var contratos = ObterContratosDosDdas(ddas);

            // Skips the partner lookup when no contract of these DDAs uses the CNPJ root.
            if (!contratos.Any(x => x.UsarCnpjRaizNoDda))
                return ddas;

            var codigosContratosComUsarCnpjRaizNoDda = new HashSet<int>(contratos.Where(x => x.UsarCnpjRaizNoDda).Select(x => x.Codigo));
            var ddasSemCodigoDoParceiro = FiltrarDdasSemCodigoDoParceiro(ddas, codigosContratosComUsarCnpjRaizNoDda);

            var cnpjCpfDosDdas = ObterCnpjCpfDosDdas(ddasSemCodigoDoParceiro);
            var parceirosPesquisadosPorCnpjCpf = _todosOsParceiros.ObterSimplesPorCnpj(cnpjCpfDosDdas, null, true, TipoDeParceiro.Fornecedor);

            // Maps each partner CpfCnpj to one code. When several partners share a CpfCnpj, the
            // first one wins.
            var cnpjCpfToCodigoParceiro = parceirosPesquisadosPorCnpjCpf
                .GroupBy(p => p.CpfCnpj)
                .ToDictionary(g => g.Key, g => g.First().Codigo);

            foreach (var dda in ddasSemCodigoDoParceiro)
            {
                PreencherCodigoDoParceiroNoDda(dda, cnpjCpfToCodigoParceiro);
            }

            return ddas;
        }

        private List<Dda> FiltrarDdasSemCodigoDoParceiro(List<Dda> ddas, HashSet<int> contratos)
        {
            return ddas
                .Where(dda => string.IsNullOrEmpty(dda.CodigoParceiro) && contratos.Contains(dda.CodigoDoContrato))
                .ToList();
        }

        private List<ContratoBancarioDePagamento> ObterContratosDosDdas(List<Dda> ddas)
        {
            // Contracts are loaded once per distinct contract code.
            var codigosContratos = ddas.Select(d => d.CodigoDoContrato).Distinct().ToArray();
            return _servicoDoContrato.ObterPor(codigosContratos);
        }

        private void PreencherCodigoDoParceiroNoDda(Dda dda, Dictionary<string, string> grupoParceirosPorCnpjCpf)
        {
            var cnpjDoDda = ObterInscricaoRaizOuCpf(dda.CedenteNumeroInscricao);
            // Matches by prefix, so several branches of the same root all fit. The first entry the
            // dictionary yields is taken. When nothing matches, the default entry has a null key
            // and the DDA is left unchanged.
            var parceiro = grupoParceirosPorCnpjCpf.FirstOrDefault(x => x.Key.StartsWith(cnpjDoDda));
            if (!string.IsNullOrEmpty(parceiro.Key))
                dda.CodigoParceiro = parceiro.Value;
        }

        private List<string> ObterCnpjCpfDosDdas(List<Dda> ddas)
        {
            return ddas.Select(dda => ObterInscricaoRaizOuCpf(dda.CedenteNumeroInscricao)).Distinct().ToList();
        }

        /// <summary>
        /// Unlike the formatting in ObterParcelasDosParceiros, this also removes spaces.
        /// </summary>
        private string ObterInscricaoRaizOuCpf(string numeroInscricao)
        {
            var inscricaoSemSimbolos = numeroInscricao.RemovaSimbolos().RemovaEspacos();
            // Inputs shorter than TamanhoDoCnpjSemMascara are treated as CPF and cut to TamanhoCpf
            // characters; longer ones keep only the first 8 digits, the CNPJ root. As in the other
            // root builders in this class, CPF inputs are first left-padded with zeros to
            // TamanhoCpf.
            return inscricaoSemSimbolos.Length < TamanhoDoCnpjSemMascara ? inscricaoSemSimbolos.PadLeft(TamanhoCpf, '0').Substring(0, TamanhoCpf) : inscricaoSemSimbolos.Substring(0, TamnhoRaizCnpj);
        }

        private void ValidaFiltrosDda(FiltroDeDda filtroDeDda)
        {
            // A due-date bound still at DateTime.MinValue counts as unset, and both bounds are
            // required. Their order is not checked here.
            if (filtroDeDda.DataVencimentoDe == DateTime.MinValue || filtroDeDda.DataVencimentoAte == DateTime.MinValue)
                throw new Exception("Informar o período de 'Data de Vencimento' para filtrar os DDAs");
        }
    }
}
