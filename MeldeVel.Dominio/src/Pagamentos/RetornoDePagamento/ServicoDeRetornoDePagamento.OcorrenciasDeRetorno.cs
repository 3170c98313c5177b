/*
 * Matches occurrences read from bank payment-return files to the slips and inter-account transfers
 * they refer to, and imports those files. ProcessarRetornoAutomatico walks the contracts and their
 * return folders and calls Aberto once per file. Aberto parses the file through the shared
 * _contaCorrente field, checks the bank code, then stores a return header plus one occurrence for
 * each occurrence code of each payment, all inside one transaction. The two
 * AtualizaOcorrenciaDeRetorno methods group occurrences by Documento, pick the first or last of
 * each group according to the bank's MultiplasOcorrencias setting, look up the target and decide
 * whether the configured situation is allowed; AtualizarDadosOcorrenciaDuplicada then marks the
 * rest of each group. ObterListaDeChavesDeBoletos must derive keys exactly as the slip method
 * does, because fetched slips are matched by BoeKey.
 */
namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using MeldeVel.Dominio.Integridade;
    using MeldeVel.Dominio.Pagamentos.Administracoes;
    using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
    using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
    using MeldeVel.Dominio.Pagamentos.Bancos;
    using MeldeVel.Dominio.Pagamentos.Contratos;
    using MeldeVel.Dominio.Pagamentos.Parametros;
    using MeldeVel.Infra.Arquivos.Arquivos;
    using MeldeVel.Infra.Arquivos.Pagamento;
    using MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.NovaYork;
    using MeldeVel.Infra.Arquivos.Pagamento.CNAB240;
    using MeldeVel.Infra.Tipos.Extensoes;

    public partial class ServicoDeRetornoDePagamento : IServicoDeRetornoDePagamento
    {
        /// <summary>
        /// Works in place: each occurrence object in the list is changed, and nothing is returned
        /// or stored here. It throws when a matched slip's occurrence code has no configuration or
        /// has a zero SituacaoDoBoleto, which stops the remaining groups.
        /// </summary>
        private void AtualizaOcorrenciaDeRetornoDeBoleto(List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasDoRetorno, List<OcorrenciaDeRetorno> configuracoesDaOcorrencia, ContratoBancarioDePagamento contrato, ConfiguracaoDeBanco configuracaoDeBanco)
        {
            // Empty documents and those starting with "TEC" or "TPC" are left out; "TEC" documents
            // are handled by AtualizaOcorrenciaDeRetornoDeTransferenciaEntreContas.
            // Whitespace-only documents still pass this filter.
            var ocorrenciasBoleto = ocorrenciasDoRetorno.Where(x => !string.IsNullOrEmpty(x.Documento) && !x.Documento.StartsWith("TEC") && !x.Documento.StartsWith("TPC")).ToList();

            // Building the key list first lets all slips be fetched in one call. As a side effect
            // it rewrites blank documents to "0", and this happens before the grouping below.
            var listaDeChavesDeBoletos = ObterListaDeChavesDeBoletos(contrato, ocorrenciasBoleto);

            // Slips of another contract that share a key are dropped, so such an occurrence ends
            // up not identified.
            var boletos = _servicoDePagamento.ObterPor(listaDeChavesDeBoletos, false).Where(x => x.CodigoDoContrato == contrato.Codigo).ToList();

            // Each distinct Documento yields one group. Only the chosen occurrence of a group gets
            // the full update. The others are marked as duplicates at the end of the iteration.
            foreach (var baixaRetorno in ocorrenciasBoleto.GroupBy(c => c.Documento))
            {
                var occs = baixaRetorno.ToList();
                // Example: a group holding occurrences with codes A, B and C gives A under
                // UsarAPrimeiraOcorrencia and C under any other setting.
                var occ = configuracaoDeBanco.MultiplasOcorrencias == TiposDeMultiplasOcorrencias.UsarAPrimeiraOcorrencia
                    ? occs.FirstOrDefault()
                    : occs.LastOrDefault();

                if (occ == null) continue;

                // The null check on this configuration waits until a slip is found. An unknown
                // code on an unidentified document therefore only gets the not-identified note
                // instead of throwing.
                var configuracaoDaOcorrencia = ObterOcorrenciaDeRetorno(configuracoesDaOcorrencia, occ.Ocorrencia.Trim(), configuracaoDeBanco.MultiplasOcorrencias);

                if (string.IsNullOrWhiteSpace(occ.Documento)) occ.Documento = decimal.Zero.ToString("0");
                var boeKey = 0L;
                string numeroDoBoleto;
                // The prefix is removed case-insensitively, by upper-casing both strings. Every
                // occurrence of it is removed, not only a leading one. Example: prefix "nf" and
                // document "NF000123" give "000123".
                var numero = string.IsNullOrEmpty(contrato.PrefixoNrDocumento) ? occ.Documento : occ.Documento?.ToUpper().Replace(contrato.PrefixoNrDocumento?.ToUpper().Trim() ?? string.Empty, string.Empty);
                if (ExtensoesDeString.EhSomenteNumeros(numero))
                {
                    // Numbers longer than NumeroQuinze digits once leading zeros are stripped are
                    // cut to their first NumeroQuinze digits before parsing. The same rule in
                    // ObterListaDeChavesDeBoletos keeps both key sets equal. Example: "000123"
                    // parses to 123, so numeroDoBoleto is "123".
                    boeKey = numero?.TrimStart('0').Length > NumeroQuinze ? (numero.TrimStart('0').Substring(0, NumeroQuinze)).To<long>() : numero.To<long>();
                    numeroDoBoleto = boeKey.ToString();
                }
                else
                {
                    // Non-numeric documents keep boeKey at 0. The upper-cased text only feeds the
                    // not-identified message, and the lookup below searches for BoeKey 0.
                    numeroDoBoleto = occ.Documento?.ToUpper().TrimEnd();
                }

                var boletoDoPagamento = boletos.FirstOrDefault(x => x.BoeKey == boeKey);

                // The continue skips the duplicate marking at the end of the loop. The other
                // members of an unidentified group therefore keep their values from the file.
                if (boletoDoPagamento == null)
                {
                    occ.Observacao = "Boleto de Chave [ " + numeroDoBoleto + " ] não identificado!";
                    occ.Identificado = false;
                    occ.Validado = false;
                    continue;
                }

                if (configuracaoDaOcorrencia == null) throw new Exception("Não foi encontrado ocorrência configurada para o código [" + occ.Ocorrencia + "], entre em Configuração de Dados Bancários e inclua a ocorrência para o banco do contrato.");

                if (Convert.ToDecimal(configuracaoDaOcorrencia.SituacaoDoBoleto) == 0)
                {
                    throw new Exception("Ocorrencia [" + occ.Ocorrencia.Trim() + " - " + configuracaoDaOcorrencia.Descricao + "] sem configuraçao de situação ");
                }

                // Copies the slip's identity onto the occurrence. CodigoContasAPagar is filled
                // only when NaoUtilizarFuncionalidadeBoletosSap is false.
                occ.Boleto = boletoDoPagamento.BoeKey;
                occ.NumeroDoBoleto = boletoDoPagamento.BoeNum;
                occ.ParceiroCodigo = boletoDoPagamento.CardCode;
                occ.ParceiroNome = boletoDoPagamento.CardName;
                occ.CodigoDaFilial = boletoDoPagamento.CodigoDaFilial;
                if(!_parametrosPagamento.NaoUtilizarFuncionalidadeBoletosSap)
                    occ.CodigoContasAPagar = boletoDoPagamento.PmntNum;
                occ.Identificado = true;
                occ.Validado = true;

                var boletosSapRetornoAceito = new List<BoletoSituacao> { BoletoSituacao.Liquidado, BoletoSituacao.Remessa };

                // Occurrences in situation 8 are accepted only when the slip is Liquidado or
                // Remessa. Otherwise the note is written and the iteration ends, leaving
                // Identificado and Validado true and Situacao as read from the file. The duplicate
                // and divergence updates are skipped as well.
                if (occ.Situacao == 8 && !boletosSapRetornoAceito.Contains((BoletoSituacao)boletoDoPagamento.SituacaoDoBoleto))
                {
                    occ.Observacao = $"{BoletoSituacao.Estorno} não permitido para pagamentos com situação [{(BoletoSituacao)boletoDoPagamento.SituacaoDoBoleto}]";
                    continue;
                }


                // occ.Situacao still holds the value taken from the file here. A Gerado slip is
                // therefore also accepted in any situation when the file already reports
                // BaixadoDevidoAArquivosEmDuplicidade.
                var situacaoGeradoOcorrenciaLiquidada = boletoDoPagamento.BoeStatusEnum == BoletoStatus.Gerado &&
                                                        (boletoDoPagamento.SituacaoDoBoleto == (int)BoletoSituacao.Remessa ||
                                                         boletoDoPagamento.SituacaoDoBoleto == (int)BoletoSituacao.Agendado ||
                                                         boletoDoPagamento.SituacaoDoBoleto == (int)BoletoSituacao.Liquidado ||
                                                         occ.Situacao == (int)BoletoSituacao.BaixadoDevidoAArquivosEmDuplicidade);

                // Reversing a Pago slip is allowed only when the slip is Liquidado and
                // the occurrence is situation 8.
                var situacaoPagoOcorrenciaBaixada = boletoDoPagamento.BoeStatusEnum == BoletoStatus.Pago && boletoDoPagamento.SituacaoDoBoleto == (int)BoletoSituacao.Liquidado && occ.Situacao == 8;

                // Only two cases let the configured situation through as accepted: a Gerado slip
                // that matches the rule above, or a Pago and Liquidado slip receiving situation 8.
                var situacaoPermitida = situacaoGeradoOcorrenciaLiquidada || situacaoPagoOcorrenciaBaixada;

                // Status keeps the slip's current situation and Situacao becomes the configured
                // one. Pago is true only when that configured situation is Liquidado.
                if (situacaoPermitida)
                {
                    occ.Status = boletoDoPagamento.SituacaoDoBoleto;
                    occ.Situacao = Convert.ToInt32(configuracaoDaOcorrencia.Situacao);
                    occ.DescricaoDaOcorrencia = configuracaoDaOcorrencia.Descricao;
                    occ.Pago = occ.Situacao == (int)BoletoSituacao.Liquidado;
                }
                else
                {
                    // Situacao is still replaced by the configured value and Validado stays true.
                    // In this branch the refusal shows only in Observacao and in Status, which
                    // comes from ObterSituacaoPorStatus.
                    occ.Status = ObterSituacaoPorStatus(boletoDoPagamento);
                    occ.Situacao = Convert.ToInt32(configuracaoDaOcorrencia.Situacao);
                    occ.Observacao = $"{ObterDescricaoDaSituacaoParaRetorno(configuracaoDaOcorrencia.Situacao)} não permitido(a) para Boleto com situação [{(BoletoSituacao)boletoDoPagamento.SituacaoDoBoleto}]!";
                }

                // The count is compared with decimal.One, so any group of two or more occurrences
                // is handled here.
                if (occs.Count > decimal.One) AtualizarDadosOcorrenciaDuplicada(occs, configuracoesDaOcorrencia, occ);

                // Runs in both branches. When the configured situation is Liquidado and the values
                // differ, the divergence note replaces any refusal note written above.
                AtualizarObservacaoDeDivergenciaDeValores(occ, boletoDoPagamento, contrato);

            }
        }

        /// <summary>
        /// Writes a value-divergence note only for write-offs whose paid value differs from the
        /// slip total. Contracts using the BeldeLor Nova York remittance layout are always
        /// skipped.
        /// </summary>
        private void AtualizarObservacaoDeDivergenciaDeValores(OcorrenciaDoRetornoDeOrdemDePagamento occ, Boleto boletoDoPagamento, ContratoBancarioDePagamento contrato)
        {
            // Example: BoeSum 150.00, ValorPago 149.90 and Situacao Liquidado produce a note
            // quoting both amounts. Equal values, or any other situation, leave Observacao
            // unchanged.
            if (contrato.CodigoDoLayoutDaRemessa == _beldeLorNovaYorkLayout.CodigoDoLayout
                || occ.ValorPago == boletoDoPagamento.BoeSum
                || occ.Situacao != (int)BoletoSituacao.Liquidado) return;

            occ.Observacao = $"Divergência de valores: valor do boleto [ R$ {boletoDoPagamento.BoeSum} ], valor pago [ R$ {occ.ValorPago} ]";
        }

        /// <summary>
        /// The chosen occurrence is recognised by Codigo. Every other member of the group is marked
        /// not validated, gets the duplicate note and copies identity fields and Status from the
        /// chosen one. Its Situacao comes from the configuration of its own code. When no
        /// configuration matches, the null passed to Convert.ToInt32 becomes 0.
        /// </summary>
        private void AtualizarDadosOcorrenciaDuplicada(List<OcorrenciaDoRetornoDeOrdemDePagamento> listaOcc, List<OcorrenciaDeRetorno> configuracaoDeRetorno, OcorrenciaDoRetornoDeOrdemDePagamento occ)
        {
            listaOcc
                .Where(c => c.Codigo != occ.Codigo)
                .ToList()
                .ForEach(o =>
                {
                    o.Validado = false;
                    o.Identificado = occ.Identificado;
                    o.ParceiroCodigo = occ.ParceiroCodigo;
                    o.ParceiroNome = occ.ParceiroNome;
                    o.CodigoDaFilial = occ.CodigoDaFilial;
                    o.TecId = occ.TecId;
                    o.NumeroDoBoleto = occ.NumeroDoBoleto;
                    o.ContratoOrigem = occ.ContratoOrigem;
                    o.Observacao = "Duplicidade de ocorrências no retorno";
                    o.NrTransferencia = occ.NrTransferencia;
                    o.CodigoDaFilial = occ.CodigoDaFilial;
                    o.Status = occ.Status;
                    o.Situacao = Convert.ToInt32(configuracaoDeRetorno.FirstOrDefault(c => c.Codigo == o.Ocorrencia)?.Situacao);
                });
        }

        /// <summary>
        /// Static, but it changes its input: blank documents are set to "0". Non-numeric documents
        /// add no key, and repeated documents add repeated keys.
        /// </summary>
        private static List<long> ObterListaDeChavesDeBoletos(ContratoBancarioDePagamento contrato, List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasBoleto)
        {
            var listaDeChavesDeBoletos = new List<long>();

            ocorrenciasBoleto.ForEach(o =>
            {
                // Because this runs before the caller groups by Documento, every blank document
                // falls into one group with the document "0".
                if (string.IsNullOrWhiteSpace(o.Documento)) o.Documento = decimal.Zero.ToString("0");

                var numero = string.IsNullOrEmpty(contrato.PrefixoNrDocumento) ? o.Documento : o.Documento?.ToUpper().Replace(contrato.PrefixoNrDocumento?.ToUpper().Trim() ?? string.Empty, string.Empty);

                if (!ExtensoesDeString.EhSomenteNumeros(numero)) return;
                if (numero?.TrimStart('0').Length > NumeroQuinze)
                {
                    numero = numero.TrimStart('0').Substring(0, NumeroQuinze);
                }

                var boeKey = numero.To<long>();
                listaDeChavesDeBoletos.Add(boeKey);
            });

            return listaDeChavesDeBoletos;
        }

        /// <summary>
        /// Counterpart of the slip method for documents starting with "TEC". It is not limited to
        /// one contract; the transfer's origin contract is looked up per occurrence. An
        /// unidentified transfer leaves Validado as it was.
        /// </summary>
        private void AtualizaOcorrenciaDeRetornoDeTransferenciaEntreContas(List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasDoRetorno, List<OcorrenciaDeRetorno> configuracoesDaOcorrencia, ConfiguracaoDeBanco configuracaoDeBanco)
        {

            foreach (var baixaRetorno in ocorrenciasDoRetorno.Where(x => !string.IsNullOrEmpty(x.Documento) && x.Documento.StartsWith("TEC")).GroupBy(c => c.Documento))
            {
                var occs = baixaRetorno.ToList();
                var occ = configuracaoDeBanco.MultiplasOcorrencias == TiposDeMultiplasOcorrencias.UsarAPrimeiraOcorrencia
                    ? occs.FirstOrDefault()
                    : occs.LastOrDefault();

                if (occ == null) continue;

                var configuracaoDaOcorrencia = ObterOcorrenciaDeRetorno(configuracoesDaOcorrencia, occ.Ocorrencia.Trim(), configuracaoDeBanco.MultiplasOcorrencias);

                if (string.IsNullOrWhiteSpace(occ.Documento)) occ.Documento = decimal.Zero.ToString("0");
                var boeKey = 0L;
                string numeroDaTransferencia;
                // Every "TEC" is removed. Example: "TEC0042" becomes "0042" and then key 42.
                // Unlike slips, no length cut is applied.
                var numero = occ.Documento.Replace("TEC", "");
                if (ExtensoesDeString.EhSomenteNumeros(numero))
                {
                    boeKey = numero.To<long>();
                    numeroDaTransferencia = boeKey.ToString();
                }
                else
                {
                    numeroDaTransferencia = numero;
                }

                // A non-numeric document searches with key 0.
                var transferencia = _todasTransferenciaEntreConta.ObterPor(boeKey);

                if (transferencia == null)
                {
                    occ.Observacao = "Transferencia entre contas de Chave [ " + numeroDaTransferencia + " ] não identificado!";
                    occ.Identificado = false;
                    continue;
                }

                // Clears any earlier note, so a later refusal note is the only text left.
                occ.Observacao = string.Empty;
                occ.Identificado = true;
                occ.Validado = true;

                if (configuracaoDaOcorrencia == null) throw new Exception("Não foi encontrado ocorrência configurada para o código [" + occ.Ocorrencia + "], entre em Configuração de Dados Bancários e inclua a ocorrência para o banco do contrato.");

                if (Convert.ToDecimal(configuracaoDaOcorrencia.SituacaoDoBoleto) == 0)
                {
                    throw new Exception("Ocorrencia [" + occ.Ocorrencia.Trim() + " - " + configuracaoDaOcorrencia.Descricao + "] sem configuraçao de situação ");
                }

                // The origin contract is loaded only to take its CodigoDaFilial.
                var contrato = _todosOsContratos.ObterPor(transferencia.ContratoOrigem);
                occ.TecId = transferencia.Id;
                occ.ContratoOrigem = transferencia.ContratoOrigem;
                occ.ContratoDestino = transferencia.ContratoDestino;
                occ.NrTransferencia = transferencia.NrTransferencia;
                occ.CodigoDaFilial = contrato.CodigoDaFilial;
                occ.Identificado = true;
                occ.Validado = true;

                // Accepted only for a Gerado transfer in Agendado or Remessa. Pago is set when the
                // configured situation equals 5.
                if (transferencia.StatusEnum == BoletoStatus.Gerado && (
                    transferencia.Situacao == (int)BoletoSituacao.Agendado || transferencia.Situacao == (int)BoletoSituacao.Remessa))
                {
                    occ.Status = transferencia.Situacao;
                    occ.Situacao = Convert.ToInt32(configuracaoDaOcorrencia.Situacao);
                    occ.DescricaoDaOcorrencia = configuracaoDaOcorrencia.Descricao;
                    occ.Pago = occ.Situacao == 5;
                }
                else
                {
                    // Status takes the transfer's situation in both branches. The message quotes
                    // occ.Situacao as set on the previous line.
                    occ.Status = transferencia.Situacao;
                    occ.Situacao = Convert.ToInt32(configuracaoDaOcorrencia.Situacao);
                    occ.Observacao = $"{ObterDescricaoDaSituacaoParaRetorno(configuracaoDaOcorrencia.Situacao)} não permitido(a) para Boleto com situação [{(BoletoSituacao)occ.Situacao}]!";
                }

                if (occs.Count > 1M) AtualizarDadosOcorrenciaDuplicada(occs, configuracoesDaOcorrencia, occ);
            }

        }

        /// <summary>
        /// Maps BoeStatus "P" to Liquidado and "C" to Cancelado. "G" and any other value fall back
        /// to the slip's own SituacaoDoBoleto.
        /// </summary>
        private int ObterSituacaoPorStatus(Boleto boletoDoPagamento)
        {
            switch (boletoDoPagamento.BoeStatus)
            {
                case "P":
                    return (int)BoletoSituacao.Liquidado;
                case "C":
                    return (int)BoletoSituacao.Cancelado;
                case "G":
                    return boletoDoPagamento.SituacaoDoBoleto;
                default:
                    return boletoDoPagamento.SituacaoDoBoleto;
            }
        }

        /// <summary>
        /// Produces the noun used in the refusal messages; situations not listed give "Nenhuma".
        /// </summary>
        private static string ObterDescricaoDaSituacaoParaRetorno(BoletoSituacao situacaoDoBoleto) =>
            situacaoDoBoleto switch
            {
                BoletoSituacao.Agendado => "Agendamento",
                BoletoSituacao.Rejeitado => "Rejeição",
                BoletoSituacao.Liquidado => "Liquidação",
                BoletoSituacao.Cancelado => "Cancelamento",
                BoletoSituacao.Estorno => "Estorno",
                _ => "Nenhuma"
            };

        /// <summary>
        /// Only a non-null contract with a non-zero Codigo is processed alone; otherwise every
        /// contract from _servicoDoContrato is used. limiteDeLinhas is passed through to
        /// BuscarArquivos.
        /// </summary>
        public void ProcessarRetornoAutomatico(ContratoBancarioDePagamento contratoBancario = null, Action<string, object> logDeErro = null, int limiteDeLinhas = 0)
        {
            var contratos = new List<ContratoBancarioDePagamento>();
            // The pattern rejects both a null Codigo and 0, so passing an unsaved contract falls
            // back to all contracts.
            if (contratoBancario?.Codigo is not null and not 0) contratos.Add(contratoBancario);

            if (!contratos.Any())
            {
                contratos = _servicoDoContrato.ObterTodos();
            }

            if (!contratos.Any()) throw new Exception("Nenhum contrato bancario selecionado para processamento de retorno de pagamento");

            foreach (var contrato in contratos)
            {
                var files = _servicoDeInfraArquivo.BuscarArquivos(contrato.DiretorioPadraoDoDeRetorno, contrato.FiltroParaArquivoDeRetorno, limiteDeLinhas);
                foreach (var f in files)
                {
                    try
                    {
                        // The file is moved to the imported folder only after Aberto returns. A
                        // failure moves it to the errors folder and logs it. Unless
                        // ChamadoPeloServico is set, the exception is rethrown, which stops the
                        // remaining files and contracts.
                        Aberto(contrato, f);
                        _servicoDeInfraArquivo.MoverParaImportados(f);
                    }
                    catch (Exception e)
                    {
                        _servicoDeInfraArquivo.MoverParaErros(f);
                        logDeErro?.Invoke($"Erro: Não foi possivel processar o arquivo [{Path.GetFileName(f)}], motivo {e.Message}", e);
                        if (!ChamadoPeloServico) throw;
                    }
                }
            }
        }

        /// <summary>
        /// Each return is set to Validado, flagged with a processing error, has its attempt counter
        /// increased by one, records the current user and is saved one at a time.
        /// </summary>
        public void AtualizarStatusRetornoComoErroNoProcessamento(List<RetornoDeOrdemDePagamento> retornos)
        {
            retornos.ForEach(r =>
            {
                r.StatusEnum = StatusDoRetornoDeOrdemDePagamento.Validado;
                r.ErroDeProcessamento = true;
                r.NrTentativaProcessamento += 1;
                r.UsuarioProcesso = ObterUsuarioDoProcesso();
                _todosOsRetornoDePagamento.Atualizar(r);
            });
        }

        /// <summary>
        /// Same as the processing-error update, except the status goes back to Aberto.
        /// </summary>
        public void AtualizarStatusRetornoComoErroNaValidacao(List<RetornoDeOrdemDePagamento> retornos)
        {
            retornos.ForEach(r =>
            {
                r.StatusEnum = StatusDoRetornoDeOrdemDePagamento.Aberto;
                r.ErroDeProcessamento = true;
                r.NrTentativaProcessamento += 1;
                r.UsuarioProcesso = ObterUsuarioDoProcesso();
                _todosOsRetornoDePagamento.Atualizar(r);
            });
        }

        /// <summary>
        /// l.Complete is called only after every occurrence is stored. Any exception before it,
        /// such as a bank mismatch or an unknown code, leaves the transaction uncompleted and
        /// reaches the caller.
        /// </summary>
        public void Aberto(ContratoBancarioDePagamento contrato, string fileName)
        {
            if (contrato == null || contrato.Codigo == decimal.Zero) throw new Exception("Não existe contrato selecionado!");

            using (var l = _controleDeTransacao.Crie())
            {
                var file = new FileInfo(fileName);

                // The hash feeds both the existence check and the new return header built by
                // InstanciaRetornoDePagamento.
                var hashDoArquivo = _servicoDeInfraArquivo.ObterHashCodeDoArquivo(fileName);

                ValidaSeExisteRetornoParaArquivo(file, contrato, hashDoArquivo);

                // _contaCorrente is a field shared by this class and is replaced for each file
                // before the file is read.
                _contaCorrente = ObterInstanciaContaCorrente(contrato);
                _contaCorrente.LeiaArquivoDeRetornoDePagamento(fileName);

                // Both codes go through int.Parse, so "001" and "1" compare equal; a non-numeric
                // code throws FormatException.
                var codigoBancoDoArquivo = int.Parse(_contaCorrente.NumeroDaConta.CodigoDoBanco);
                var codigoBancoDoContrato = int.Parse(contrato.CodigoDoBanco);
                if (!codigoBancoDoArquivo.Equals(codigoBancoDoContrato))
                    throw new Exception(
                        $"O arquivo [{fileName}] não se refere ao banco [{codigoBancoDoContrato}] do contrato [{contrato.DescricaoComContaEBanco}] selecionado, " +
                        "verifique o contrato selecionado");

                // Only configurations for the contract's bank and return layout are searched for
                // the file's codes.
                var ocorrencias = _todasAsOcorrenciasDeRetorno.ObterPor(contrato.CodigoDoBanco)
                    .Where(x => x.Layout == contrato.CodigoDoLayoutDeRetorno).ToList();

                var retornoDoPagamento = InstanciaRetornoDePagamento(contrato, file, hashDoArquivo);

                // The header is stored first so its id can be set as RetornoPagamento_Id on every
                // occurrence.
                var id = _todosOsRetornoDePagamento.Incluir(retornoDoPagamento);

                var ocorrenciasDoRetornoDePagamento = new List<OcorrenciaDoRetornoDeOrdemDePagamento>();
                foreach (var pagamento in _contaCorrente.ListaDePagamentos)
                {
                    // FormaDePagamento is kept only when the contract groups write-offs by payment
                    // type; otherwise 0 is stored.
                    var formaDePagamento = contrato.AgrupaBaixaTipoPag ? pagamento.FormaDePagamento : 0;
                    foreach (var ocorrencia in pagamento.OcorrenciasDeRetorno)
                    {
                        var ocorrenciaDeRetorno = ocorrencias.FirstOrDefault(x => x.Codigo == ocorrencia?.Trim());
                        // Any code missing from the configuration aborts the whole file.
                        if (ocorrenciaDeRetorno?.Codigo == null) throw new Exception($"Ocorrencia [{ocorrencia?.Trim()}] não cadastrada para o banco [{_contaCorrente.NumeroDaConta.CodigoDoBanco}], para o Layout [{contrato.CodigoDoLayoutDeRetorno}]");

                        // Each code of a payment becomes its own record with the same payment
                        // values. Example: a payment with two codes yields two records with the
                        // same Documento, which the matching methods later treat as a duplicate
                        // group. The initial Situacao is the configuration's SituacaoDoBoleto.
                        var entidadePersistencia = new OcorrenciaDoRetornoDeOrdemDePagamento
                        {
                            AutenticacaoDoPagamento = pagamento.AutenticacaoDoPagamento ?? "",
                            Data = pagamento.DataDePagamento,
                            DataRealVencimento = pagamento.DataDeVencimento,
                            Status = 1,
                            Pago = false,
                            NossoNumero = pagamento.NossoNumero ?? "",
                            Desconto = pagamento.ValorDoDesconto,
                            Juros = pagamento.ValorDoAcrescimo,
                            Multa = pagamento.ValorDaMulta,
                            OutrasTaxas = pagamento.ValorDaMora,
                            ValorPago = pagamento.ValorDoPagamento,
                            TaxaBancaria = decimal.Zero,
                            ValorLancamento = pagamento.ValorDoPagamento,
                            JurosDeDesconto = decimal.Zero,
                            IofDeDesconto = 0,
                            TipoDePagamento = pagamento.TipoPagamento.ToString(),
                            TipoDePagamentoAnterior = "",
                            Ocorrencia = ocorrenciaDeRetorno.Codigo,
                            DescricaoDaOcorrencia = string.IsNullOrEmpty(pagamento.Observacoes)
                                ? ocorrenciaDeRetorno.Descricao
                                : ocorrenciaDeRetorno.Descricao + " - " + pagamento.Observacoes,
                            RetornoPagamento_Id = id,
                            Situacao = ocorrenciaDeRetorno.SituacaoDoBoleto,
                            Documento = pagamento.SeuNumero?.Trim(),
                            FormaDePagamento = (short)formaDePagamento,
                            NumeroDoBoleto = 0
                        };
                        ocorrenciasDoRetornoDePagamento.Add(entidadePersistencia);
                    }
                }

                // All occurrences of the file are inserted in a single call after parsing
                // succeeds.
                _todasAsOcorreceniasDeRetornoDePagamento.IncluirListaDeOcorrencia(ocorrenciasDoRetornoDePagamento.ToList());
                l.Complete();
            }
        }
    }
}
