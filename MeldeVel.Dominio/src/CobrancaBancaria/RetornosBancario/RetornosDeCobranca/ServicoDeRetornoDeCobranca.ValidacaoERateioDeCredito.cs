/*
 * Holds the validation part of the bank-return service and the helpers that turn parsed bank
 * occurrences into stored ones. ValidarRetorno reloads a return and matches every occurrence to a
 * slip of its contract. It then derives status, situation and mode from the bank configuration,
 * sums the bank debit, and fills credit splits across branches, saving splits, occurrences and
 * header in one transaction. CancelarValidacao undoes a validation while no occurrence has a
 * receivable code, and Remover deletes an open return with its occurrences and splits. Splits are
 * read and written in chunks of 1000.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Excecoes;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public partial class ServicoDeRetornoDeCobranca :IServicoDeRetornoDeCobranca
    {
        /// <summary>
        /// Moves the occurrence date to the next business day only for contracts whose bank number
        /// EhBeldeLor accepts and that register slips online through the API; any other contract
        /// keeps the date as read.
        /// </summary>
        private void AtualizarDataOcorrenciaParaOProximoDiaUtilSeNecessario(RetornoCobrancaOcorrencia ocorrenciaCobranca, ContratoBancario contratoBancario)
        {
            if (!_servicoDeContratoBancario.EhBeldeLor(contratoBancario.BancoNumero) || !contratoBancario.RegistrarBoletoOnlineApi)
                return;

            ocorrenciaCobranca.DataOcorrencia = _servicoVencimentoDiaUtil.ObterProximoVencimentoDiaUtil(ocorrenciaCobranca.DataOcorrencia);
        }
        /// <summary>
        /// Copies each credit split of the parsed occurrence, field by field, into a new split row
        /// appended to the stored occurrence's RateiosCredito list, which the constructor has
        /// already created.
        /// </summary>
        private void PrencherRateiosCredito(OcorrenciaCobranca ocorrencia, RetornoCobrancaOcorrencia novaOcorrencia)
        {
            ocorrencia.OcorrenciasRateioCredito.ForEach(r =>
            {
                RetornoCobrancaOcorrenciaRateioCredito ocorrenciaRateioCredito = new RetornoCobrancaOcorrenciaRateioCredito()
                {
                    NossoNumero = r.NossoNumero,
                    NumeroControle = r.NumeroControle,
                    Banco = r.Banco,
                    Agencia = r.Agencia,
                    Conta = r.Conta,
                    ValorCredito = r.ValorCredito,
                    ValorEncargo = r.ValorEncargo
                };

                novaOcorrencia.RateiosCredito.Add(ocorrenciaRateioCredito);
            });
        }
        /// <summary>
        /// Falls back in order: the occurrence date if it parses under the current culture,
        /// otherwise the credit date if that parses, otherwise the current time, so parsing never
        /// throws here. For example, an unparseable occurrence date with a parseable credit date
        /// returns the credit date.
        /// </summary>
        private static DateTime ObterDataDaOcorrencia(OcorrenciaCobranca ocorrencia)
        {
            return DateTime.TryParse(ocorrencia.DataOcorrencia, out DateTime oDataDaOcorrencia)
                ? oDataDaOcorrencia
                : DateTime.TryParse(ocorrencia.DataCredito, out DateTime dataCredito)
                    ? dataCredito
                    : DateTime.Now;
        }
        /// <summary>
        /// Stricter than ObterDataDaOcorrencia: TryParse on the credit date only decides which
        /// field to read, and that field is then parsed exactly as dd/MM/yyyy under pt-BR. A credit
        /// date that TryParse accepts in another layout, or an occurrence date not in that layout,
        /// throws, and the error is rewrapped with the NossoNumero and the inner message.
        /// </summary>
        private DateTime ObterDataDeCredito(OcorrenciaCobranca occr)
        {
            try
            {
                var ptBr = new CultureInfo("pt-BR");

                return !DateTime.TryParse(occr.DataCredito, out DateTime dataDeCredito)
                    ? DateTime.ParseExact(occr.DataOcorrencia, "dd/MM/yyyy", ptBr)
                    : DateTime.ParseExact(occr.DataCredito, "dd/MM/yyyy", ptBr);
            }
            catch (Exception e)
            {
                throw new Exception("Houve um erro ao tentar obter a data da ocorrência [Nosso Número : " + occr.NossoNumero + "] [" + e.Message + "] ", e);
            }
        }

        /// <summary>
        /// Special-cases two parsed fields by their Nome, and only when bancoSifra is set. The slip
        /// identification drops its first three characters and passes the rest through
        /// MaxLength(12) as NossoNumero; an identification shorter than three characters makes
        /// Substring throw. An occurrence identification of 02 marks the occurrence paid; other
        /// fields are left untouched.
        /// </summary>
        private void DefinirRetornoDoBancoCifra(bool bancoSifra, DadoOcorrencia item, RetornoCobrancaOcorrencia newoccur)
        {
            var bancoCefNaoAceitaNossoNumeroMaiorQueDoze = bancoSifra && item.Nome == "Identificação do Título no Banco";
            if (bancoCefNaoAceitaNossoNumeroMaiorQueDoze)
            {
                newoccur.NossoNumero = item.ValorTexto.Substring(3).MaxLength(12);
            }

            var bancoSifraAceitaNossoNumeroMenorQueDoze = bancoSifra && item.Nome == "Identificação de Ocorrência" && item.ValorTexto == "02";
            if (bancoSifraAceitaNossoNumeroMenorQueDoze)
            {
                newoccur.Pago = true;
            }
        }

        /// <summary>
        /// Takes the bank code from the parsed occurrence, or from the stored one when that is null
        /// or empty. It relies on newoccur.Desconto already being set, so call it after the
        /// discount is copied. For example, with EhSantander true, credit 105, paid 100 and
        /// discount 5 give credit 100; with discount 0 it stays 105.
        /// </summary>
        private void AtualizarValorDoCredito(OcorrenciaCobranca occr, RetornoCobrancaOcorrencia newoccur)
        {
            var codigoDoBanco = string.IsNullOrEmpty(occr.Banco) ? newoccur.Banco : occr.Banco;
            if (_servicoDeContratoBancario.EhSantander(codigoDoBanco ?? ""))
            {
                newoccur.ValorCredito = occr.ValorCredito > occr.ValorPago && newoccur.Desconto > 0 ? occr.ValorPago : occr.ValorCredito;
            }
            else
            {
                newoccur.ValorCredito = occr.ValorCredito;
            }
        }
        /// <summary>
        /// Rejects a file already imported, looked up by its name plus the date part of the file's
        /// creation time. With NaoValidarArquivoImportadoOutroContrato set, the name clashes only
        /// with imports for this contract; otherwise any earlier import under any contract throws
        /// NomeDoArquivoDeRetornoJaExiste, naming the existing return's code.
        /// </summary>
        private void ValidarArquivoParaImportacao(string nomeDoArquivo, FileInfo infoArquivo, ContratoBancario contratoBancario)
        {
            DateTime dataCadastroArquivo = infoArquivo.CreationTime.Date;
            var retornosImportadosPeloNome = _todosOsRetornoCobranca.ObterPor(nomeDoArquivo, dataCadastroArquivo);
            if (contratoBancario.NaoValidarArquivoImportadoOutroContrato)
            {
                var retornoExistente = retornosImportadosPeloNome.FirstOrDefault(x => x.ContratoId == contratoBancario.Codigo);
                if (retornoExistente != null)
                    throw new NomeDoArquivoDeRetornoJaExiste($"Arquivo {dataCadastroArquivo} já cadastrado para o retorno {retornoExistente.Codigo}");
            }
            else
            {
                var retornoExistente = retornosImportadosPeloNome.FirstOrDefault();
                if (retornoExistente != null)
                    throw new NomeDoArquivoDeRetornoJaExiste($"Arquivo {dataCadastroArquivo} já cadastrado para o retorno {retornoExistente.Codigo}");
            }
        }
        /// <summary>
        /// Only an open return may be removed; any other status throws with its description. The
        /// occurrences are read before the transaction because their codes are needed to delete the
        /// splits after the occurrences are gone. Occurrences, header and splits are deleted
        /// together, and nothing is committed unless Complete is reached.
        /// </summary>
        public void Remover(RetornoCobranca retornoCobranca)
        {
            if (retornoCobranca.StatusEnum != RetornoCobrancaStatusEnum.EmAberto)
                throw new Exception("Erro: Remoção não permitida para retorno com Status [" + retornoCobranca.StatusEnum.GetDescription() + "]");

            var ocorrenciaRateioCredito = _todosOsRetornoCobrancaOcorrencia.ObterPor(retornoCobranca.Codigo);
            using (var tc = _controleDeTransacao.Crie())
            {
                _todosOsRetornoCobrancaOcorrencia.Remover(new List<int> { retornoCobranca.Codigo });
                _todosOsRetornoCobranca.Remover(retornoCobranca);
                _todosOsRetornoCobrancaOcorrenciaRateioCredito.Remover(ocorrenciaRateioCredito.Select(x => x.Codigo).ToList());
                tc.Complete();
            }
        }
        /// <summary>
        /// Refused as soon as one occurrence has a receivable code above zero. Otherwise it clears
        /// the divergence, grouping and value flags of every occurrence and returns the header to
        /// EmAberto, saving both in one transaction.
        /// </summary>
        public void CancelarValidacao(RetornoCobranca retornoCobranca)
        {
            var ocorrencias = ObterOcorrencias(retornoCobranca.Codigo, false);

            var podeCancelar = ocorrencias.Where(o => o.CodigoContaReceber > 0).ToList().Count == 0;
            if (podeCancelar == false)
            {
                throw new Exception("Cancelamento não permitido para retorno bancário com processamento em andamento..!\n" +
                                    "Detalhes:\n" +
                                    "Existem boletos com baixas já processadas por esse retorno!\n" +
                                    "Existem ocorrencias pedentes de processamento nesse retorno!\n" +
                                    "Clique na opção processar para terminar o processamento desse retorno!");
            }

            ocorrencias.ForEach(o =>
            {
                o.Divergencia = null;
                o.ParcelasAgrupadas = false;
                o.ValorBoletoDivergenteRetorno = false;
            });

            retornoCobranca.StatusEnum = RetornoCobrancaStatusEnum.EmAberto;

            using (var tc = _controleDeTransacao.Crie())
            {
                Atualizar(retornoCobranca);
                AtualizarOcorrencias(ocorrencias);
                tc.Complete();
            }
        }
        /// <summary>
        /// Always reloads the return by its code, so the caller's object serves only as a key and
        /// its unsaved changes are ignored. A copy taken right after reloading is what gets saved
        /// back on a failed service run. Matching and every check run in memory, and nothing is
        /// written until the single transaction at the end.
        /// </summary>
        public void ValidarRetorno(RetornoCobranca retornoCobranca, DateTime? dataDeCredito, bool chamadoPeloServico = false, Action<int, int, string> barraDeProgresso = null)
        {
            // Stored on the instance, so the flag stays set for later calls on the same service.
            ChamadoPeloServico = chamadoPeloServico;
            // Starts as a blank return so the catch block has an object to flag even if reloading
            // itself fails.
            var retornoOriginal = new RetornoCobranca();
            try
            {
                #region [VAR]

                retornoCobranca = ObterPor(retornoCobranca.Codigo);
                retornoCobranca.ErroProcessamento = false;
                retornoOriginal = retornoCobranca.Copy();
                var contrato = _servicoDeContratoBancario.ObterPor(retornoCobranca.ContratoId, true);
                var configuracoesBanco = _servicoDeRetornoBancoConfiguracao.ObterPor(contrato.BancoId);
                var banco = _todosOsBancos.ObterPor(contrato.BancoId, contrato.EmpresaLocal?.BancoDeDados);
                var configuracoesGeral = _servicoDeConfiguracoesGerais.Obter();
                decimal debitoDoBanco = 0;
                int i = 0;
                string message = "Iniciando procedimento de validação de ocorrências!";
                barraDeProgresso?.Invoke(i, retornoCobranca.Ocorrencias.Count, message);
                // Slips are loaded once for the whole return and their installments attached
                // before the loop, so each occurrence is matched in memory.
                var boletos = ObterBoletosDoRetorno(retornoCobranca, contrato, barraDeProgresso);
                var parcelasDoBoleto = ObterParcelasDosBoletos(boletos, barraDeProgresso);
                message = "Aguarde...Vinculando as pacelas nos boletos!";
                barraDeProgresso?.Invoke(parcelasDoBoleto.Count, parcelasDoBoleto.Count, message);
                PreencherParcelasDosBoletos(boletos, parcelasDoBoleto);
                var ocorrenciaRateioCreditos = new List<RetornoCobrancaOcorrenciaRateioCredito>();
                var empresas = new List<EmpresaLocal>();
                // Branch splits and the company list are loaded only when the contract splits
                // credit between branches; otherwise both stay empty and the final split update
                // makes no call.
                if (contrato.UtilizarRateioCreditoEntreFilial)
                {
                    empresas = _servicoDeEmpresaLocal.ObterPor(contrato.EmpresaLocal?.BancoDeDados);
                    ocorrenciaRateioCreditos = ObterOcorrenciaRateioCredito(retornoCobranca.Ocorrencias);
                }

                // ReSharper disable once SimplifyLinqExpression
                var parceiros = _todosOsParceiros.ObterTodosPor(boletos.GroupBy(b => b.ParceiroCodigo).Select(c => c.Key).ToList());

                var totalDeRecordsDoRetorno = retornoCobranca.Ocorrencias.Count;
                var limiteAtualizacaoDeProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();

                #endregion [VAR]

                foreach (var ocorrencia in retornoCobranca.Ocorrencias)
                {
                    BoletoDeCobranca boleto;
                    // Above the limit, progress is reported only every limit-th occurrence: with a
                    // limit of 100 and 250 occurrences, at 0, 100 and 200. Smaller returns report
                    // every occurrence by its Nosso Número.
                    if (totalDeRecordsDoRetorno > limiteAtualizacaoDeProgresso)
                    {
                        if (i % limiteAtualizacaoDeProgresso == 0)
                        {
                            message = $"Validando ocorrencias {i} de {totalDeRecordsDoRetorno}";
                            barraDeProgresso?.Invoke(i, totalDeRecordsDoRetorno, message);
                        }
                    }
                    else
                    {
                        message = "Validando a ocorrência do Nosso Número[" + ocorrencia.NossoNumero + "]";
                        barraDeProgresso?.Invoke(i, retornoCobranca.Ocorrencias.Count, message);
                    }

                    // A null result means no slip of the contract fits this occurrence.
                    boleto = ObterBoletoPelaOcorrencia(boletos, contrato, ocorrencia);

                    // Reset before the checks so each run starts from an empty note; later checks
                    // overwrite it, so only the last applicable message remains, except split
                    // notes, which append.
                    ocorrencia.Divergencia = "";
                    i++;
                    // An unmatched occurrence keeps no slip data and adds nothing to the debit,
                    // but still counts towards progress.
                    if (boleto == null)
                    {
                        ocorrencia.Identificado = false;
                        ocorrencia.Situacao = 0;
                        ocorrencia.StatusEnum = StatusDeBoletoEnum.NaoInformado;
                    }
                    else
                    {
                        ocorrencia.Identificado = true;
                        ocorrencia.BoletoId = boleto.Codigo;
                        ocorrencia.ParcelasAgrupadas = boleto.ParcelasAgrupadas;
                        ocorrencia.DocumentoId = boleto.DocumentoId;
                        ocorrencia.TipoDeDocumento = boleto.TipoDeDocumento;
                        ocorrencia.Documento = boleto.SerialDaNf;
                        ocorrencia.EmpresaId = boleto.EmpresaId;
                        ocorrencia.ParcelaId = boleto.ParcelaId;
                        ocorrencia.ParceiroCodigo = boleto.ParceiroCodigo;
                        ocorrencia.ParceiroNome = boleto.ParceiroNome ?? " ";
                        ocorrencia.Uf = boleto.Uf;
                        ocorrencia.ValorBoletoDivergenteRetorno = false;
                        ocorrencia.VencimentoBoleto = boleto.DataVencimento;
                        ocorrencia.ValorDaParcela = boleto.ValorDaParcela == 0 ? boleto.ValorDocumento : boleto.ValorDaParcela;
                        ocorrencia.DataDoDocumento = boleto.DataDocumento;
                        ocorrencia.SerialNf = boleto.SerialDaNf;

                        if (boleto.DataLancamento > ocorrencia.DataOcorrencia)
                        {
                            ocorrencia.StatusEnum = StatusDeBoletoEnum.NaoAlterar;
                            ocorrencia.Divergencia = "Data de documento posterior à data de lançamento";
                            ocorrencia.LogDoProcessamento = ocorrencia.Divergencia;
                        }

                        // Cancelled and settled slips get a divergence note; a settled slip also
                        // skips the payment checks further down.
                        switch (boleto.StatusEnum)
                        {
                            case StatusDeBoletoEnum.Cancelado:
                                ocorrencia.Divergencia = "Boleto com status Cancelado não pode ser processado";
                                ocorrencia.StatusEnum = StatusDeBoletoEnum.NaoAlterar;
                                break;
                            case StatusDeBoletoEnum.Liquidado:
                                ocorrencia.Divergencia = "Boleto com status Liquidado não pode ser processado";
                                ocorrencia.StatusEnum = StatusDeBoletoEnum.NaoAlterar;
                                break;
                        }

                        ValidacaoParaParceiroInativo(parceiros, ocorrencia);

                        // An occurrence without a mode takes the slip's mode before the
                        // configuration lookup, which then supplies the final mode.
                        if (ocorrencia.ModalidadeEnum == ModalidadeDeBoletoEnum.NaoDefinido)
                            ocorrencia.ModalidadeEnum = boleto.ModalidadeEnum;

                        var configuracao = ObterConfiguracaoDeBancoOcorrencia(configuracoesGeral, ocorrencia, configuracoesBanco, contrato);
                        VerificaSeAhOcorrenciaFoiEncontrada(configuracao, ocorrencia, banco);
                        ocorrencia.ModalidadeEnum = configuracao.ModalidadeEnum;
                        ocorrencia.OcorrenciaNome = configuracao.OcorrenciaNome;
                        // Discount statuses are allowed only on the Descontado mode; otherwise the
                        // whole validation aborts with the Nosso Número, and the catch below
                        // records the failure.
                        if ((configuracao.BoletoStatusEnum == StatusDeBoletoEnum.BaixaDescontado ||
                             configuracao.BoletoStatusEnum == StatusDeBoletoEnum.DebitoDescontado) &&
                            ocorrencia.ModalidadeEnum != ModalidadeDeBoletoEnum.Descontado)
                                throw new Exception(string.Format("Os status relacionados a desconto de duplicata, somente podem ser aplicados a modalidade de desconto. Nosso Número [{0}]", ocorrencia.NossoNumero));

                        ocorrencia.Situacao = configuracao.Situacao;
                        ocorrencia.StatusEnum = configuracao.BoletoStatusEnum;

                        // For notary settlement, the notary charge is stored and the paid value
                        // added to the debit here, which is why the payment branch below skips
                        // that status.
                        if (ocorrencia.StatusEnum == StatusDeBoletoEnum.BaixaEmCartorio)
                        {
                            ocorrencia.BaixaEmCartorio = ObterBaixaEmCartorio(ocorrencia, boleto, contrato);
                            debitoDoBanco += ObterValorPago(ocorrencia, boleto, contrato);
                        }

                        // When the contract refuses settlement without payment, a Liquidado
                        // occurrence not flagged as paid becomes NaoAlterar and keeps a copy of
                        // the contract setting.
                        if (contrato.NaoProcessarOcorrenciaDeBaixaSemPagamento && ocorrencia.StatusEnum == StatusDeBoletoEnum.Liquidado && !ocorrencia.Pago)
                        {
                            ocorrencia.StatusEnum = StatusDeBoletoEnum.NaoAlterar;
                            ocorrencia.NaoProcessarOcorrenciaSemPagamento = contrato.NaoProcessarOcorrenciaDeBaixaSemPagamento;
                        }

                        // Payment statuses record whether the installment is closed; the payment
                        // check, the amount check and the debit sum run only while the slip is not
                        // already settled.
                        if (EhStatusDoTipoPagamento(ocorrencia.StatusEnum))
                        {
                            ocorrencia.ParcelaFechada = ObterSeAParcelaEstaFechada(boleto, contrato);
                            if (boleto.StatusEnum != StatusDeBoletoEnum.Liquidado)
                            {
                                VerificaSeEhPagamento(boleto, ocorrencia, contrato.NaoProcessarOcorrenciaDeBaixaSemPagamento);
                                VerificaSeOValorDoBoletoEhDiferenteDoValorDoRetorno(contrato, ocorrencia, boleto);

                                if (ocorrencia.StatusEnum != StatusDeBoletoEnum.BaixaEmCartorio)
                                    debitoDoBanco += ObterValorPago(ocorrencia, boleto, contrato);
                            }
                        }

                        // A supplied credit date replaces the bank's only for Liquidado or
                        // BaixaEmCartorio occurrences, and only when the contract allows it.
                        var statusQuePodemTerDataDeCredito = new List<StatusDeBoletoEnum> { StatusDeBoletoEnum.Liquidado, StatusDeBoletoEnum.BaixaEmCartorio };
                        if (dataDeCredito.HasValue && contrato.PermitirDefinirDataCreditoNoRetorno && statusQuePodemTerDataDeCredito.Contains(ocorrencia.StatusEnum))
                            ocorrencia.DataCredito = dataDeCredito.Value;

                        if (ocorrencia.ParcelasAgrupadas && ocorrencia.ValorBoletoDivergenteRetorno)
                        {
                            ocorrencia.Divergencia = "Parcelas Agrupadas com divergência de valor não será processado!";
                        }

                        // A Cedido slip may only move to Cancelado; any other target becomes
                        // NaoAlterar with a note naming the slip status.
                        if (boleto.StatusEnum == StatusDeBoletoEnum.Cedido && ocorrencia.StatusEnum != StatusDeBoletoEnum.Cancelado)
                        {
                            ocorrencia.Divergencia = "Boleto com status " + boleto.StatusNome + " não pode ser processado para um status diferente de cancelado";
                            ocorrencia.StatusEnum = StatusDeBoletoEnum.NaoAlterar;
                        }

                        // Without branch splitting, the split step is skipped for this occurrence.
                        if (!contrato.UtilizarRateioCreditoEntreFilial)
                            continue;

                        // Splits belong to this occurrence when their OcorrenciaCodigo equals its
                        // code.
                        var rateios = ocorrenciaRateioCreditos.Where(x => x.OcorrenciaCodigo == ocorrencia.Codigo).ToList();
                        PreencherDadosRateioCreditoSeNecessario(rateios, contrato, ocorrencia, empresas);
                    }
                }

                // Runs after the loop so it sees the closed-installment flag of every occurrence.
                CriarCreditoParaParcelaFechadaSeNecessario(contrato, retornoCobranca.Ocorrencias);

                retornoCobranca.StatusEnum = RetornoCobrancaStatusEnum.Validado;
                retornoCobranca.DebitoDoBanco = debitoDoBanco;
                retornoCobranca.ErroProcessamento = false;
                retornoCobranca.NrTentativaProcessamento = 0;
                retornoCobranca.DataProcesso = DateTime.Now;
                retornoCobranca.UsuarioProcesso = ObterUsuarioDoProcesso();

                message = "Finalizando a atualização do retorno bancário!";
                barraDeProgresso?.Invoke(i, retornoCobranca.Ocorrencias.Count, message);

                // Splits, occurrences and header are saved together, and nothing persists unless
                // Complete is reached.
                using (var tc = _controleDeTransacao.Crie())
                {
                    AtualizarOcorrenciasRateioCredito(ocorrenciaRateioCreditos);
                    AtualizarOcorrencias(retornoCobranca.Ocorrencias);
                    Atualizar(retornoCobranca);
                    tc.Complete();
                }
            }
            catch (Exception)
            {

                // Marks the pre-validation copy as failed. On a service run, the copy is saved
                // back as EmAberto with one more attempt in its own transaction. The exception is
                // always rethrown to the caller.
                retornoOriginal.ErroProcessamento = true;

                if (chamadoPeloServico)
                {
                    using (var tc = _controleDeTransacao.Crie())
                    {

                        retornoOriginal.StatusEnum = RetornoCobrancaStatusEnum.EmAberto;
                        retornoOriginal.NrTentativaProcessamento++;
                        Atualizar(retornoOriginal);

                        tc.Complete();
                    }
                }

                throw;
            }
            finally
            {
                // Forces a collection after every run, successful or failed, before the method
                // returns or rethrows.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            if (!retornoOriginal.ErroProcessamento) return;

            using (var transacaoErro = _controleDeTransacao.Crie())
            {
                retornoOriginal.StatusEnum = RetornoCobrancaStatusEnum.EmAberto;
                retornoOriginal.NrTentativaProcessamento++;
                Atualizar(retornoOriginal);
                transacaoErro.Complete();
            }
        }

        /// <summary>
        /// For each split, finds the contract company whose bank branch and account, after
        /// RemovaSimbolos, contain the split's branch and account with leading zeros trimmed. For
        /// example, branch 0123 and account 00456 match a company with branch 12345 and account
        /// 45678. A miss appends a comma-separated divergence note; a hit sets the branch code (0
        /// when the company is not in the list) and the bank ledger account.
        /// </summary>
        private static void PreencherDadosRateioCreditoSeNecessario(List<RetornoCobrancaOcorrenciaRateioCredito> rateiosDaOcorrencia, ContratoBancario contratoBancario, RetornoCobrancaOcorrencia ocorrencia, List<EmpresaLocal> empresasLocais)
        {
            if (!contratoBancario.UtilizarRateioCreditoEntreFilial) return;

            rateiosDaOcorrencia.ForEach(@or =>
            {
                var contratoEmpresa = contratoBancario.Empresas?.FirstOrDefault(e => (e.AgenciaBanco?.RemovaSimbolos() ?? "").Contains(@or.Agencia?.TrimStart('0') ?? "") &&
                                                                                      (e.ContaBanco?.RemovaSimbolos() ?? "").Contains(@or.Conta?.TrimStart('0') ?? ""));
                if (contratoEmpresa == null)
                {
                    var divergencia = $"Agencia/Conta [{@or.Agencia}/{@or.Conta}] do Rateio de Credito não encontrada no contrato[{contratoBancario.Codigo}]";
                    ocorrencia.Divergencia = string.IsNullOrEmpty(ocorrencia.Divergencia) ? divergencia : ocorrencia.Divergencia + "," + divergencia;

                }
                else
                {
                    var empresa = empresasLocais.FirstOrDefault(e => e.Codigo == contratoEmpresa.EmpresaCodigo);

                    @or.FilialId = empresa?.CodigoDaFilial ?? 0;
                    @or.ContaContabil = contratoEmpresa.ContaContabilBanco;
                }
            });
        }

        /// <summary>
        /// Writes the splits in chunks of 1000 rows, advancing by the size of each chunk, so 2500
        /// rows go as 1000, 1000 and 500; an empty list makes no call.
        /// </summary>
        private void AtualizarOcorrenciasRateioCredito(List<RetornoCobrancaOcorrenciaRateioCredito> ocorrenciaRateioCreditos)
        {
            var take = 1000;
            var i = 0;
            int total = ocorrenciaRateioCreditos.Count;

            while (i < total)
            {
                var lista = ocorrenciaRateioCreditos.Skip(i).Take(take).ToList();
                i += lista.Count;
                _todosOsRetornoCobrancaOcorrenciaRateioCredito.Atualizar(lista);
            }
        }

        /// <summary>
        /// Reads the splits of the given occurrences in chunks of 1000 occurrence codes and
        /// concatenates the results, keeping each query's code list bounded. With no occurrences it
        /// returns an empty list without querying.
        /// </summary>
        private List<RetornoCobrancaOcorrenciaRateioCredito> ObterOcorrenciaRateioCredito(List<RetornoCobrancaOcorrencia> ocorrencias)
        {
            var retornoCobrancaOcorrenciasRateioCredito = new List<RetornoCobrancaOcorrenciaRateioCredito>();
            if (!ocorrencias.Any()) return retornoCobrancaOcorrenciasRateioCredito;

            var take = 1000;
            var i = 0;
            int total = ocorrencias.Count;

            while (i < total)
            {
                var lista = ocorrencias.Skip(i).Take(take).Select(x => x.Codigo).ToList();
                i += lista.Count;
                var constitudas = _todosOsRetornoCobrancaOcorrenciaRateioCredito.ObterPor(lista);
                retornoCobrancaOcorrenciasRateioCredito.AddRange(constitudas);
            }

            return retornoCobrancaOcorrenciasRateioCredito;
        }
    }
}
