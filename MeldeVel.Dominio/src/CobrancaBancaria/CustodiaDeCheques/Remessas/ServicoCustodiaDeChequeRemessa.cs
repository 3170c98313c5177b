/*
 * Manages cheque-custody remittance batches: it creates a batch and attaches cheques to it,
 * cancels or removes the batch, and turns it into a bank remittance file whose bytes are stored
 * with the batch. Cheques arrive as CustodiaDeChequeRemessaCheque rows. For each row a
 * CustodiaDeCheque custody record is saved, read back by batch code and status, and matched by
 * CodigoCheque so the row can keep the custody code. Processar reloads the batch with its lines,
 * builds a free file name from the contract's name template, and has the contract's
 * current-account object write the file. It then reads that file back and only afterwards opens
 * one transaction that saves the contract sequence, the file, the batch and the cheque statuses.
 * Cancelar and Processar reload the batch by code instead of trusting the caller's copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;

using MeldeVel.Infra.Arquivos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas
{
    public class ServicoCustodiaDeChequeRemessa : IServicoCustodiaDeChequeRemessa
    {
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly ITodasAsCustodiaDeChequeRemessa _todasAsCustodiaDeChequeRemessa;
        private readonly ITodasAsCustodiaDeChequeRemessaArquivo _todasAsCustodiaDeChequeRemessaArquivo;
        private readonly ITodasAsCustodiaDeChequeRemessaCheque _todasAsCustodiaDeChequeRemessaCheque;
        private readonly IServicoCustodiaCheque _servicoCustodiaCheque;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly ITodosOsDeArquivosCobranca _todosOsDeArquivosCobranca;
        private readonly IServicoDeArquivoCobranca _servicoDeArquivoCobranca;
        private readonly IServicoDeContratoBancario _servicoDeContratoBancario;
        private readonly IServicoDeContaCorrente _servicoDeContaCorrente;
        private readonly IServicoDeInfraArquivo _servicoDeInfraArquivo;
        private readonly IServicoCobrancaLayout _servicoCobrancaLayout;
        private readonly ITodosOsContratoBancarioParametroCustodiaDeCheque _todosOsContratoBancarioParametroCustodiaDeCheque;
        private readonly IServicoVencimentoDiaUtil _servicoVencimentoDiaUtil;
        /// <summary>
        /// _relogio is the only source of the current time here: new batch dates, the processing
        /// date and the Date and MesRem file-name tokens all come from it.
        /// </summary>
        private readonly IRelogio _relogio;

        public ServicoCustodiaDeChequeRemessa(IControleDeTransacao controleDeTransacao,
                                              ITodasAsCustodiaDeChequeRemessa todasAsCustodiaDeChequeRemessa,
                                              ITodasAsCustodiaDeChequeRemessaArquivo todasAsCustodiaDeChequeRemessaArquivo,
                                              ITodasAsCustodiaDeChequeRemessaCheque todasAsCustodiaDeChequeRemessaCheque,
                                              IServicoCustodiaCheque servicoCustodiaCheque,
                                              IUsuarioConectado usuarioConectado,
                                              ITodosOsDeArquivosCobranca todosOsDeArquivosCobranca,
                                              IServicoDeArquivoCobranca servicoDeArquivoCobranca,
                                              IServicoDeContratoBancario servicoDeContratoBancario,
                                              IServicoDeContaCorrente servicoDeContaCorrente,
                                              IServicoDeInfraArquivo servicoDeInfraArquivo,
                                              IServicoCobrancaLayout servicoCobrancaLayout,
                                              ITodosOsContratoBancarioParametroCustodiaDeCheque todosOsContratoBancarioParametroCustodiaDeCheque,
                                              IServicoVencimentoDiaUtil servicoVencimentoDiaUtil,
                                              IRelogio relogio)
        {
            _controleDeTransacao = controleDeTransacao;
            _todasAsCustodiaDeChequeRemessa = todasAsCustodiaDeChequeRemessa;
            _todasAsCustodiaDeChequeRemessaArquivo = todasAsCustodiaDeChequeRemessaArquivo;
            _todasAsCustodiaDeChequeRemessaCheque = todasAsCustodiaDeChequeRemessaCheque;
            _servicoCustodiaCheque = servicoCustodiaCheque;
            _usuarioConectado = usuarioConectado;
            _todosOsDeArquivosCobranca = todosOsDeArquivosCobranca;
            _servicoDeArquivoCobranca = servicoDeArquivoCobranca;
            _servicoDeContratoBancario = servicoDeContratoBancario;
            _servicoDeContaCorrente = servicoDeContaCorrente;
            _servicoDeInfraArquivo = servicoDeInfraArquivo;
            _servicoCobrancaLayout = servicoCobrancaLayout;
            _todosOsContratoBancarioParametroCustodiaDeCheque = todosOsContratoBancarioParametroCustodiaDeCheque;
            _servicoVencimentoDiaUtil = servicoVencimentoDiaUtil;
            _relogio = relogio;
        }

        public void AdicionarChequesRemessa(CustodiaDeChequeRemessa remessa, List<CustodiaDeChequeRemessaCheque> chequesParaRemessa)
        {
            // The custody records are saved before the transaction below opens. They must exist
            // first because the next line finds them by batch code and EmAberto status.
            _servicoCustodiaCheque.Salvar(ObterCustodiaChequeDe(chequesParaRemessa, remessa));

            List<CustodiaDeCheque> custodiaChequesRemessa = _servicoCustodiaCheque.ObterPor(remessa.Codigo, CustodiaDeChequeStatusEnum.EmAberto);

            // Each incoming row is linked to its custody record by CodigoCheque; if none matches,
            // ObterCustodiaDoCheque throws and nothing below runs. The caller's list is changed in
            // place, so the caller sees the new RemessaId and CodigoCustodiaCheque.
            chequesParaRemessa.ForEach(c => {
                var custodia = ObterCustodiaDoCheque(custodiaChequesRemessa, c, remessa.Codigo);
                c.RemessaId = remessa.Codigo;
                c.CodigoCustodiaCheque = custodia.Codigo;
            });

            // Inserting the rows and recording the occurrence share one transaction.
            // GerarOcorrencia receives every EmAberto custody of the batch, which can include
            // cheques added by earlier calls as well as this list.
            using (var controle = _controleDeTransacao.Crie())
            {
                _todasAsCustodiaDeChequeRemessaCheque.Incluir(chequesParaRemessa);
                _servicoCustodiaCheque.GerarOcorrencia(custodiaChequesRemessa, $"Inclusão na remessa [{remessa.Codigo}]");
                controle.Complete();
            }
        }

        /// <summary>
        /// Returns the first custody whose CodigoCheque matches, so with duplicate cheque codes the
        /// earlier record wins. No match throws with the cheque and batch codes in the message.
        /// </summary>
        private static CustodiaDeCheque ObterCustodiaDoCheque(List<CustodiaDeCheque> custodias, CustodiaDeChequeRemessaCheque cheque, int remessaId)
        {
            var custodia = custodias.FirstOrDefault(x => x.CodigoCheque == cheque.CodigoCheque);
            if (custodia == null) throw new Exception($"Custódia do cheque [{cheque.CodigoCheque}] não encontrada para a remessa [{remessaId}].");
            return custodia;
        }

        /// <summary>
        /// Stores an empty open batch for the contract and copies the id returned by the insert
        /// into Codigo before returning it.
        /// </summary>
        public CustodiaDeChequeRemessa AdicionarRemessa(ContratoBancario contratroBancario)
        {
            CustodiaDeChequeRemessa novaRemessa = ObterNovaRemessa(contratroBancario);
            var remessaId = _todasAsCustodiaDeChequeRemessa.Incluir(novaRemessa);
            novaRemessa.Codigo = remessaId;
            return novaRemessa;
        }

        /// <summary>
        /// Builds an unsaved batch with Data set to the current time, status EmAberto and the
        /// connected user's name. AgenciaEntrega comes from the contract's custody parameter, or is
        /// empty when that parameter or its agency is null.
        /// </summary>
        private CustodiaDeChequeRemessa ObterNovaRemessa(ContratoBancario contratroBancario)
        {
            var novaRemessa = new CustodiaDeChequeRemessa
            {
                Data = _relogio.Agora(),
                StatusEnum = CustodiaDeChequeRemessaStatusEnum.EmAberto,
                ContratoId = contratroBancario.Codigo,
                Usuario = _usuarioConectado.UserName,
                AgenciaEntrega = contratroBancario.ParametroCustodiaDeCheque?.AgenciaEntrega ?? string.Empty
            };
            return novaRemessa;
        }

        /// <summary>
        /// Creates a batch and attaches the cheques, with the insert, the custody records and the
        /// remittance rows all inside one transaction.
        /// </summary>
        public CustodiaDeChequeRemessa AdicionarRemessa(List<CustodiaDeChequeRemessaCheque> custodiaDeChequeRemessaCheques, ContratoBancario contratroBancario)
        {
            CustodiaDeChequeRemessa novaRemessa = ObterNovaRemessa(contratroBancario);
            CustodiaDeChequeRemessa remessa;
            using (var controle = _controleDeTransacao.Crie())
            {
                var remessaId = _todasAsCustodiaDeChequeRemessa.Incluir(novaRemessa);
                // The batch is read back by its new id so ObterCustodiaChequeDe uses the stored
                // Codigo, ContratoId, Data and AgenciaEntrega rather than the unsaved object.
                remessa = ObterPor(remessaId);
                _servicoCustodiaCheque.Salvar(ObterCustodiaChequeDe(custodiaDeChequeRemessaCheques, remessa));

                List<CustodiaDeCheque> custodiaChequesRemessa = _servicoCustodiaCheque.ObterPor(remessaId, CustodiaDeChequeStatusEnum.EmAberto);
                // novaRemessa, not the reloaded copy, is what gets returned. It receives the id
                // here and the linked cheque rows below.
                novaRemessa.Codigo = remessaId;
                custodiaDeChequeRemessaCheques.ForEach(c =>
                {
                    var custodia = ObterCustodiaDoCheque(custodiaChequesRemessa, c, remessaId);
                    c.RemessaId = novaRemessa.Codigo;
                    c.CodigoCustodiaCheque = custodia.Codigo;
                });
                _todasAsCustodiaDeChequeRemessaCheque.Incluir(custodiaDeChequeRemessaCheques);

                novaRemessa.Cheques = custodiaDeChequeRemessaCheques;
                controle.Complete();
            }

            return novaRemessa;
        }

        /// <summary>
        /// Maps each remittance row to a new open custody record tied to the batch. It copies the
        /// cheque data and adds the batch date, the delivery agency and the contract's agency and
        /// account, loading the contract once for the whole list. DataCredito equals DataCheque for
        /// a cheque that is not pre-dated. For a pre-dated cheque the business-day search starts
        /// the day after DataCheque: a cheque dated the 10th gets the business-day service's answer
        /// for the 11th.
        /// </summary>
        private List<CustodiaDeCheque> ObterCustodiaChequeDe(List<CustodiaDeChequeRemessaCheque> custodiaDeChequeRemessaCheques, CustodiaDeChequeRemessa remessa)
        {
            ContratoBancario contratoRemessa = _servicoDeContratoBancario.ObterPor(remessa.ContratoId, true, false);

            return custodiaDeChequeRemessaCheques.Select(c => new CustodiaDeCheque
            {
                Agencia = c.Agencia,
                CodigoCheque = c.CodigoCheque,
                CodigoParceiro = c.CodigoParceiro,
                Conta = c.Conta,
                ContaContabil = c.ContaContabil,
                ContratoId = remessa.ContratoId,
                CotasAReceberId = c.CotasAReceberId,
                DataCheque = c.DataCheque,
                DataRecibo = c.DataRecibo,
                EhPreDatado = c.EhPreDatado,
                DataCredito = c.EhPreDatado ? _servicoVencimentoDiaUtil.ObterProximoVencimentoDiaUtil(c.DataCheque.AddDays(1), null) : c.DataCheque,
                NomeParceiro = c.NomeParceiro,
                ValorCheque = c.ValorCheque,
                NumeroBanco = c.NumeroBanco,
                PaisBanco = c.PaisBanco,
                Status = CustodiaDeChequeStatusEnum.EmAberto,
                NumeroCheque = c.NumeroCheque,
                RemessaId = remessa.Codigo,
                FilialId = c.FilialId,
                DataRemessa = remessa.Data,
                AgenciaEntrega = remessa.AgenciaEntrega,
                CodigoDeBarra = c.CodigoDeBarraCheque,
                AgenciaContrato = contratoRemessa.Agencia,
                ContaContrato = contratoRemessa.Conta
            }).ToList();
        }

        /// <summary>
        /// Updates the given remittance rows as they are, inside a transaction; custody records are
        /// not touched.
        /// </summary>
        public void AtualizarRemessaCheque(List<CustodiaDeChequeRemessaCheque> remessaCheques)
        {
            using (var controle = _controleDeTransacao.Crie())
            {
                _todasAsCustodiaDeChequeRemessaCheque.Atualizar(remessaCheques);
                controle.Complete();
            }
        }

        public bool Cancelar(CustodiaDeChequeRemessa remessa)
        {
            // Sempre obtenho a remessa para ter a versão mais atualizada, e não sobre escrever um registro antigo no banco.
            CustodiaDeChequeRemessa remessaAoCancelar = ObterPor(remessa.Codigo, true);
            // Cancelling keeps the batch and returns its status to EmAberto. That status is stored
            // only by the Atualizar call inside the transaction below.
            remessaAoCancelar.StatusEnum = CustodiaDeChequeRemessaStatusEnum.EmAberto;
            var codigosCustodiaCheque = remessaAoCancelar.Cheques.Select(c => c.CodigoCustodiaCheque).ToList();
            var custodiaCheques = _servicoCustodiaCheque.ObterPor(codigosCustodiaCheque);
            // Every custody in the batch must still be EmRemessa. A single custody in any other
            // status blocks the whole cancellation before anything is written.
            if (custodiaCheques.Exists(c => c.Status != CustodiaDeChequeStatusEnum.EmRemessa))
                throw new Exception("Existem cheques com status diferente de remessa. Essa remessa não pode ser cancelada.");

            // The stored remittance files are removed, the cheques go back to EmAberto with an
            // occurrence naming the batch, and the batch is updated. The remittance-cheque rows
            // stay linked to the batch.
            using (var controle = _controleDeTransacao.Crie())
            {
                _todasAsCustodiaDeChequeRemessaArquivo.Remover(remessaAoCancelar.Codigo);
                _servicoCustodiaCheque.AtualizarStatusCheques(custodiaCheques, CustodiaDeChequeStatusEnum.EmAberto, true, $"Cancelamento da remessa [{remessaAoCancelar.Codigo}]", false);
                _todasAsCustodiaDeChequeRemessa.Atualizar(remessaAoCancelar);
                controle.Complete();
            }
            // Returns true on success; every failure path throws instead of returning false.
            return true;
        }

        /// <summary>
        /// Lists open custodies, optionally filtered by company, as candidate rows for a batch.
        /// RemessaId and CodigoCustodiaCheque are left unset here; AdicionarChequesRemessa or
        /// AdicionarRemessa fill them later. LogCheque carries a warning when agency, account or
        /// barcode is null or empty.
        /// </summary>
        public List<CustodiaDeChequeRemessaCheque> ObterChequesDisponivelParaRemessa(EmpresaLocal empresaLocal = null)
        {
            List<CustodiaDeCheque> custodias = _servicoCustodiaCheque.ObterEmAbertosPor(empresaLocal);
            return custodias.Select(c => new CustodiaDeChequeRemessaCheque
            {
                Agencia = c.Agencia,
                CodigoCheque = c.CodigoCheque,
                CodigoParceiro = c.CodigoParceiro,
                Conta = c.Conta,
                ContaContabil = c.ContaContabil,
                CotasAReceberId = c.CotasAReceberId,
                DataCheque = c.DataCheque,
                DataRecibo = c.DataRecibo,
                EhPreDatado = c.EhPreDatado,
                NomeParceiro = c.NomeParceiro,
                NumeroBanco = c.NumeroBanco,
                NumeroCheque = c.NumeroCheque,
                PaisBanco = c.PaisBanco,
                ValorCheque = c.ValorCheque,
                FilialId = c.FilialId,
                LogCheque = string.IsNullOrEmpty(c.Agencia) || string.IsNullOrEmpty(c.Conta) || string.IsNullOrEmpty(c.CodigoDeBarra) ? "Cheque sem Agência ou Conta ou Código de Barras" : string.Empty,
                CodigoDeBarraCheque = c.CodigoDeBarra
            }).ToList();
        }

        /// <summary>
        /// Expands a file-name template by replacing the first occurrence of each token, in the
        /// order Date, SeqFile, SeqRem, MesRem; a null or empty template is returned unchanged. For
        /// example, the template CB{Date:ddMM}{SeqFile:N2}.REM on 5 March with sequenciaDoArquivo 3
        /// gives CB050303.REM.
        /// </summary>
        public string ObterNomeDoArquivo(string formatoDoArquivo, int sequenciaDoArquivo, int sequenciaDaRemessa)
        {
            if (string.IsNullOrEmpty(formatoDoArquivo))
                return formatoDoArquivo;

            int indexDe;
            int indexAte;

            // The text between {Date: and the next closing brace is used as a custom DateTime
            // format for the current time. The whole token, braces included, is then replaced by
            // the result.
            if (formatoDoArquivo.Contains("{Date:"))
            {
                indexDe = formatoDoArquivo.IndexOf("{Date:", StringComparison.Ordinal);
                indexAte = formatoDoArquivo.IndexOf("}", indexDe, StringComparison.Ordinal);
                var valorParaSubstituir = formatoDoArquivo.Substring(indexDe + "{Date:".Length, indexAte - (indexDe + "{Date:".Length));
                var valorDeData = _relogio.Agora().ToString(valorParaSubstituir);
                formatoDoArquivo = formatoDoArquivo.Remove(indexDe, indexAte - indexDe + 1);
                formatoDoArquivo = formatoDoArquivo.Insert(indexDe, valorDeData);
            }
            if (formatoDoArquivo.Contains("{SeqFile:"))
            {
                indexDe = formatoDoArquivo.IndexOf("{SeqFile:", StringComparison.Ordinal);
                indexAte = formatoDoArquivo.IndexOf("}", indexDe, StringComparison.Ordinal);
                var valorParaSubstituir = formatoDoArquivo.Substring(indexDe + "{SeqFile:".Length, indexAte - (indexDe + "{SeqFile:".Length));
                // The width is the token's text with every N removed, read as an integer, and the
                // number is left-padded with zeros to that width. {SeqFile:N4} with 7 gives 0007,
                // and a number already longer than the width is not cut.
                var valorSequencia = sequenciaDoArquivo.ToString().PadLeft(valorParaSubstituir.Replace("N", "").To<int>(), '0');
                formatoDoArquivo = formatoDoArquivo.Remove(indexDe, indexAte - indexDe + 1);
                formatoDoArquivo = formatoDoArquivo.Insert(indexDe, valorSequencia);
            }
            if (formatoDoArquivo.Contains("{SeqRem:"))
            {
                indexDe = formatoDoArquivo.IndexOf("{SeqRem:", StringComparison.Ordinal);
                indexAte = formatoDoArquivo.IndexOf("}", indexDe, StringComparison.Ordinal);
                var valorParaSubstituir = formatoDoArquivo.Substring(indexDe + "{SeqRem:".Length, indexAte - (indexDe + "{SeqRem:".Length));
                // The batch sequence follows the same rule: {SeqRem:N3} with 12 gives 012.
                var valorSequencia = sequenciaDaRemessa.ToString().PadLeft(valorParaSubstituir.Replace("N", "").To<int>(), '0');
                formatoDoArquivo = formatoDoArquivo.Remove(indexDe, indexAte - indexDe + 1);
                formatoDoArquivo = formatoDoArquivo.Insert(indexDe, valorSequencia);
            }
            // Whatever follows {MesRem: is ignored. The token becomes the current month as one
            // character: 1 to 9 without a leading zero, and O, N, D for October, November and
            // December, so March gives 3.
            if (formatoDoArquivo.Contains("{MesRem:"))
            {
                indexDe = formatoDoArquivo.IndexOf("{MesRem:", StringComparison.Ordinal);
                indexAte = formatoDoArquivo.IndexOf("}", indexDe, StringComparison.Ordinal);
                var tempMonth = _relogio.Agora().ToString("MM").To<int>();
                var valorParaSubstituir = tempMonth == 10 ? "O" : (tempMonth == 11 ? "N" : (tempMonth == 12 ? "D" : tempMonth.ToString()));

                formatoDoArquivo = formatoDoArquivo.Remove(indexDe, indexAte - indexDe + 1);
                formatoDoArquivo = formatoDoArquivo.Insert(indexDe, valorParaSubstituir);
            }
            return formatoDoArquivo;
        }

        /// <summary>
        /// With comLinhas false only the batch row is returned, and Cheques and Arquivos are
        /// whatever the store sets. Cancelar, Processar and SalvarArquivo read those lists, so they
        /// pass true to load them by the batch id.
        /// </summary>
        public CustodiaDeChequeRemessa ObterPor(int remessaId, bool comLinhas = false)
        {
            var custodiaDeChequeRemessa = _todasAsCustodiaDeChequeRemessa.ObterPor(remessaId);
            if (!comLinhas)
                return custodiaDeChequeRemessa;

            custodiaDeChequeRemessa.Cheques = _todasAsCustodiaDeChequeRemessaCheque.ObterPor(remessaId);
            custodiaDeChequeRemessa.Arquivos = _todasAsCustodiaDeChequeRemessaArquivo.ObterPor(remessaId);
            return custodiaDeChequeRemessa;
        }

        /// <summary>
        /// Delegates to the store for the batches of a contract in the given status.
        /// </summary>
        public List<CustodiaDeChequeRemessa> ObterPor(int contratoId, CustodiaDeChequeRemessaStatusEnum statusEnum)
        {
            return _todasAsCustodiaDeChequeRemessa.ObterPor(contratoId, statusEnum);
        }

        public List<CustodiaDeChequeRemessaCheque> ObterRemessaChequesPor(int remessaId)
        {
            return _todasAsCustodiaDeChequeRemessaCheque.ObterPor(remessaId);
        }

        /// <summary>
        /// Turns a stored batch into a remittance file and marks it processed; it returns true or
        /// throws. From the caller's object only Codigo and AgenciaEntrega are used, and everything
        /// else comes from the database. progressoArgs, when given, receives status messages with
        /// both counters left at 0. remessaArquivos, when given, is cleared and refilled with the
        /// files created.
        /// </summary>
        public bool Processar(CustodiaDeChequeRemessa remessaCheque, EmpresaLocal empresaLocal = null, List<CustodiaDeChequeRemessaArquivo> remessaArquivos = null, Action<int, int, string> progressoArgs = null)
        {
            var progress = 0;
            var total = 0;
            progressoArgs?.Invoke(total, progress, "Iniciando processamento da remessa aguarde...");
            ContratoBancario contratoBancarioNaRemessa = _servicoDeContratoBancario.ObterPor(remessaCheque.ContratoId, true, false);
            // Contracts whose licence origin is OrigemArquivo cannot produce remittances. The
            // check runs before the batch is read or anything is written.
            if (contratoBancarioNaRemessa.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemArquivo)
                throw new Exception("Não e permitido gerar Remessa para contrato com a licença [" + contratoBancarioNaRemessa.OrigemDaLicencaEnum.GetDescription() + "]");

            // Obtendo a remessa para ter sempre a versão mais atualizada no banco de dados, para não sobreescrever um dado mais antigo vindo do GTK.
            CustodiaDeChequeRemessa remessa = ObterPor(remessaCheque.Codigo, true);
            remessa.AgenciaEntrega = remessaCheque.AgenciaEntrega;
            // A batch with no remittance-cheque rows is refused before the contract sequence is
            // raised.
            if (remessa.Cheques.Count == 0)
            {
                throw new Exception("O arquivo de remessa que está sendo processado não possui cheques.");
            }
            // Date and Processada status are set only in memory here and saved by the transaction
            // at the end. The same Data is passed to the count below and stamped on the stored
            // file.
            remessa.Data = _relogio.Agora();
            remessa.StatusEnum = CustodiaDeChequeRemessaStatusEnum.Processada;

            List<CustodiaDeChequeRemessaArquivo> listaDeArquivos = new List<CustodiaDeChequeRemessaArquivo>();
            // seqRemessa is the store's count of Processada batches for this contract and this
            // Data, plus one, and it is the last file sequence tried when looking for a free name.
            // With two already processed, SeqFile 1, 2 and 3 are tried in turn.
            var remessaProcessadas = _todasAsCustodiaDeChequeRemessa.ObterPor(contratoBancarioNaRemessa.Codigo, CustodiaDeChequeRemessaStatusEnum.Processada, remessa.Data);
            var seqRemessa = remessaProcessadas.Count();

            List<CustodiaDeCheque> chequesParaRemessa = _servicoCustodiaCheque.ObterPor(remessa.Cheques.Select(b => b.CodigoCustodiaCheque).ToList());
            seqRemessa++;

            // A remittance directory must be set in the contract's custody parameter. The
            // null-conditional also covers a contract with no custody parameter at all, which the
            // following lines dereference.
            if (string.IsNullOrEmpty(contratoBancarioNaRemessa.ParametroCustodiaDeCheque?.DiretorioParaRemessa))
                throw new Exception($"Não foi encontrado o diretório para salvar a remessa na configuração do contrato [{contratoBancarioNaRemessa.Codigo} - {contratoBancarioNaRemessa.Descricao}]");

            // obtendo o numero de sequencia da remessa
            contratoBancarioNaRemessa.ParametroCustodiaDeCheque.SequenciaDeRemessa++;
            // The contract sequence is raised in memory and copied to the batch. It is persisted
            // only by AtualizarOuIncluirParametroCustodiaDeCheque in the transaction, so if any
            // step before that throws, the stored sequence keeps its old value.
            remessa.SequenciaRemessa = contratoBancarioNaRemessa.ParametroCustodiaDeCheque.SequenciaDeRemessa;

            // The contract sequence fills the SeqRem token and the loop index fills SeqFile. An
            // empty result means every candidate name was already recorded as processed for this
            // contract.
            string arquivoParaRemessa = ObterNomeDoArquivo(contratoBancarioNaRemessa, remessa.SequenciaRemessa, 1, seqRemessa);
            if (string.IsNullOrEmpty(arquivoParaRemessa))
                throw new Exception($"Não foi possível gerar um nome de arquivo de remessa que ainda não tenha sido processado para o contrato [{contratoBancarioNaRemessa.Codigo} - {contratoBancarioNaRemessa.Descricao}]");

            remessa.Descricao = arquivoParaRemessa;
            // The contract's current-account object does the layout work. The following lines give
            // it the layout code of the first layout the layout service returns for the contract's
            // bank, the batch number, the delivery agency, the cheque agreement (empty when null)
            // and the first configured remittance action.
            IContaCorrenteCobranca contaCorrenteCobranca = _servicoDeContaCorrente.ObterContaCorrente(contratoBancarioNaRemessa, contratoBancarioNaRemessa.ModalidadeId, true, null, true, null);
            contaCorrenteCobranca.LayoutDeCobranca = _servicoCobrancaLayout.ObterPor(new List<int> { 14, 12, 13 }, contratoBancarioNaRemessa.BancoNumero).FirstOrDefault().CodigoDoLayout;

            string arquivoParaRemessaComPath = _servicoDeInfraArquivo.Combinar(contratoBancarioNaRemessa.ParametroCustodiaDeCheque.DiretorioParaRemessa, arquivoParaRemessa);
            contaCorrenteCobranca.NumeroRemessa = remessa.SequenciaRemessa;
            contaCorrenteCobranca.AgenciaEntrega = remessa.AgenciaEntrega;
            contaCorrenteCobranca.ConvenioCheque = contratoBancarioNaRemessa.ParametroCustodiaDeCheque.ConvenioCheque ?? string.Empty;
            contaCorrenteCobranca.AcaoRemessa = contratoBancarioNaRemessa.AcoesDaRemessa.FirstOrDefault().OcorrenciaCodigo;
            // Documents are built from the custody records and CalcularBoleto runs on them. Only
            // then does GeraArquivoDeRemessa write the file to the directory joined with the
            // generated name.
            List<DocumentoCobranca> documentosCobranca = _servicoCustodiaCheque.ObterDocumentosDeCobranca(contratoBancarioNaRemessa, contaCorrenteCobranca, chequesParaRemessa, empresaLocal, true);
            contaCorrenteCobranca.DocumentosCobranca = documentosCobranca;
            contaCorrenteCobranca.CalcularBoleto(documentosCobranca);
            progressoArgs?.Invoke(total, progress, "Iniciando a geração do aquivo de remessa aguarde...");
            contaCorrenteCobranca.GeraArquivoDeRemessa(arquivoParaRemessaComPath);

            // The written file is read back into memory here, so the database keeps its content
            // even when the contract setup deletes it from disk.
            CustodiaDeChequeRemessaArquivo remessaArquivo = ObterRemessaArquivo(contratoBancarioNaRemessa, remessa, chequesParaRemessa, arquivoParaRemessaComPath);

            listaDeArquivos.Add(remessaArquivo);
            progressoArgs?.Invoke(total, progress, "Finalizando a geração do aquivo de remessa aguarde...");

            // All database changes of processing happen together: the custody parameter with its
            // new sequence, the file and its link to the batch, the batch itself, each cheque's
            // delivery agency, and the move of every cheque to EmRemessa with an occurrence naming
            // the batch.
            using (var controle = _controleDeTransacao.Crie())
            {
                AtualizarOuIncluirParametroCustodiaDeCheque(contratoBancarioNaRemessa);
                IncluirRemessaArquivo(listaDeArquivos);
                _todasAsCustodiaDeChequeRemessa.Atualizar(remessa);
                chequesParaRemessa.ForEach(c => c.AgenciaEntrega = remessa.AgenciaEntrega);
                _servicoCustodiaCheque.Salvar(chequesParaRemessa);
                _servicoCustodiaCheque.AtualizarStatusCheques(chequesParaRemessa, CustodiaDeChequeStatusEnum.EmRemessa, true, $"Processamento da remessa [{remessa.Codigo}]", false);
                controle.Complete();
            }

            // The caller's list object is reused rather than replaced, so references the caller
            // already holds see the new files.
            if (remessaArquivos != null)
            {
                remessaArquivos.Clear();
                listaDeArquivos.ForEach(remessaArquivos.Add);
            }
            return true;
        }

        /// <summary>
        /// A custody parameter with Codigo 0 has not been stored yet. It is tied to the contract,
        /// inserted, and read back by contract so the contract object holds the stored copy with
        /// its code; otherwise it is simply updated.
        /// </summary>
        private void AtualizarOuIncluirParametroCustodiaDeCheque(ContratoBancario contratoBancario)
        {
            if (contratoBancario.ParametroCustodiaDeCheque.Codigo != 0)
            {
                _todosOsContratoBancarioParametroCustodiaDeCheque.Atualizar(contratoBancario.ParametroCustodiaDeCheque);
                return;
            }
            contratoBancario.ParametroCustodiaDeCheque.ContratoId = contratoBancario.Codigo;
            _todosOsContratoBancarioParametroCustodiaDeCheque.Incluir(contratoBancario.ParametroCustodiaDeCheque);
            var param = _todosOsContratoBancarioParametroCustodiaDeCheque.ObterPor(contratoBancario.Codigo);
            contratoBancario.ParametroCustodiaDeCheque = param;
        }

        /// <summary>
        /// Each file content is stored first because its returned id becomes ArquivoId on the link
        /// row, which is inserted right after.
        /// </summary>
        private void IncluirRemessaArquivo(List<CustodiaDeChequeRemessaArquivo> listaDeArquivos)
        {
            listaDeArquivos.ForEach(ra =>
            {
                var arquivoId = _todosOsDeArquivosCobranca.Incluir(ra.ArquivoCobranca);
                ra.ArquivoId = arquivoId;
                _todasAsCustodiaDeChequeRemessaArquivo.Incluir(ra);
            });
        }

        /// <summary>
        /// Builds the link row and the ArquivoCobranca from the file on disk. Name, extension and
        /// bytes are read from the path, and Data is the batch's processing date.
        /// </summary>
        private CustodiaDeChequeRemessaArquivo ObterRemessaArquivo(ContratoBancario contratoBancario, CustodiaDeChequeRemessa remessa, List<CustodiaDeCheque> cheques, string arquivoParaRemessa)
        {
            var remessaArquivo = new CustodiaDeChequeRemessaArquivo
            {
                RemessaId = remessa.Codigo,
            };

            // Reading must come before the optional deletion below, because the path is the only
            // source of the content.
            var bytes = _servicoDeInfraArquivo.LerArquivo(arquivoParaRemessa);
            var extensao = _servicoDeInfraArquivo.ObterExtensaoDoArquivo(arquivoParaRemessa);
            var nome = _servicoDeInfraArquivo.ObterNomeDoArquivo(arquivoParaRemessa);

            ArquivoCobranca arquivoCobranca = new ArquivoCobranca { Nome = nome, Data = remessa.Data, Conteudo = bytes, Tipo = extensao };

            remessaArquivo.ArquivoCobranca = arquivoCobranca;

            // Verificando se marcou para não salvar o arquivo de remessa no diretorio, e apagando
            if (contratoBancario.IntegracaoVanApi && contratoBancario.VanApiNaoSalvarArquivoRemessaDiretorio)
            {
                _servicoDeInfraArquivo.Remover(arquivoParaRemessa);
            }

            return remessaArquivo;
        }

        /// <summary>
        /// Tries file sequences from arquivoSequenciaInicial to arquivoSequenciaInicialFinal
        /// inclusive, with sequenciaRemessa fixed. It returns the first name the store has not
        /// recorded as processed for the contract. An empty string is returned when all names are
        /// taken or when the start is above the end.
        /// </summary>
        private string ObterNomeDoArquivo(ContratoBancario contratoBancario, int sequenciaRemessa, int arquivoSequenciaInicial, int arquivoSequenciaInicialFinal)
        {
            for (var i = arquivoSequenciaInicial; i <= arquivoSequenciaInicialFinal; ++i)
            {
                var nomeDoArquivo = ObterNomeDoArquivo(contratoBancario.ParametroCustodiaDeCheque.NomeDoArquivoDeRemessa, i, sequenciaRemessa);
                if (!ExisteArquivoProcessado(nomeDoArquivo, contratoBancario.Codigo))
                    return nomeDoArquivo;
            }
            return string.Empty;
        }

        private bool ExisteArquivoProcessado(string nomeDoArquivo, int contratoId)
        {
            return _todasAsCustodiaDeChequeRemessa.ExisteArquivoProcessado(nomeDoArquivo, contratoId);
        }

        /// <summary>
        /// Cancels the custody records of the batch that are still EmAberto, with a fixed
        /// occurrence message, then removes the batch and all its remittance-cheque rows in one
        /// transaction. Custodies in other statuses are not looked up, so they are left as they
        /// are.
        /// </summary>
        public void Remover(CustodiaDeChequeRemessa remessa)
        {
            var custodiaCheques = _servicoCustodiaCheque.ObterPor(remessa.Codigo, CustodiaDeChequeStatusEnum.EmAberto);
            using (var controle = _controleDeTransacao.Crie())
            {
                _servicoCustodiaCheque.CancelarCheque(custodiaCheques, "Atualização Status por ter sido removido da remessa!");
                _todasAsCustodiaDeChequeRemessa.Remover(remessa);
                _todasAsCustodiaDeChequeRemessaCheque.Remover(remessa.Codigo);
                controle.Complete();
            }
        }

        /// <summary>
        /// Removes individual rows from a batch. The custody records are found through each row's
        /// CodigoCustodiaCheque and cancelled, and then the rows are deleted by their own Codigo.
        /// No status check is made on the custodies first.
        /// </summary>
        public void RemoverRemessaCheques(List<CustodiaDeChequeRemessaCheque> remessaCheques)
        {
            var custodiaCheques = _servicoCustodiaCheque.ObterPor(remessaCheques.Select(c => c.CodigoCustodiaCheque).ToList());
            using (var controle = _controleDeTransacao.Crie())
            {
                _servicoCustodiaCheque.CancelarCheque(custodiaCheques, "Atualização Status por ter sido removido da remessa!");
                _todasAsCustodiaDeChequeRemessaCheque.Remover(remessaCheques.Select(c => c.Codigo).ToList());

                controle.Complete();
            }
        }

        /// <summary>
        /// Exports the stored remittance files of a batch to a chosen directory from the database
        /// copy, so it works even after the file was deleted from disk during processing. A batch
        /// with no stored files throws.
        /// </summary>
        public void SalvarArquivo(CustodiaDeChequeRemessa remessaCheque, string diretorioSelecionado)
        {
            CustodiaDeChequeRemessa remessa = ObterPor(remessaCheque.Codigo, true);
            if (remessa.Arquivos.IsEmpty())
                throw new Exception("Não foi encontrado arquivos de remessas no banco de dados para a remessa selecionada.");

            foreach (var arquivoRemessa in remessa.Arquivos)
            {
                // The link row carries only ArquivoId, so each file's content is fetched before it
                // is exported.
                arquivoRemessa.ArquivoCobranca = _todosOsDeArquivosCobranca.ObterPor(arquivoRemessa.ArquivoId);
                _servicoDeArquivoCobranca.Exportar(arquivoRemessa.ArquivoCobranca, diretorioSelecionado, true, false);
            }
        }

        /// <summary>
        /// Fills empty bank, agency and account fields and a non-positive cheque number from a
        /// cheque barcode string, leaving values already present untouched. Nothing happens for a
        /// null or empty string, for one under 34 characters after trimming that has no '&lt;', or
        /// for one under 32 characters.
        /// </summary>
        public void PrencherDadosChequeComCodigoDeBarras(CustodiaDeChequeRemessaCheque custodiaDeChequeRemessaCheque, string codigoDeBarraCheque)
        {
            if (string.IsNullOrEmpty(codigoDeBarraCheque))
                return;

            if (codigoDeBarraCheque.Trim().Length < 34 && !codigoDeBarraCheque.Contains("<")) return;
            if (codigoDeBarraCheque.Length < 32) return;

            // Fields sit at fixed zero-based positions: bank 1 to 3, agency 4 to 7, cheque number
            // 13 to 18 and account 25 to 31, and the first character is skipped. The account field
            // is why at least 32 characters are required.
            string campoBanco = codigoDeBarraCheque.Substring(1, 3);
            string campoAgencia = codigoDeBarraCheque.Substring(4, 4);
            string nossoNumero = codigoDeBarraCheque.Substring(13, 6);
            string campoConta = codigoDeBarraCheque.Substring(25, 7);

            if (string.IsNullOrEmpty(custodiaDeChequeRemessaCheque.NumeroBanco))
                custodiaDeChequeRemessaCheque.NumeroBanco = campoBanco;

            if (string.IsNullOrEmpty(custodiaDeChequeRemessaCheque.Agencia))
                custodiaDeChequeRemessaCheque.Agencia = campoAgencia;

            if (string.IsNullOrEmpty(custodiaDeChequeRemessaCheque.Conta))
                custodiaDeChequeRemessaCheque.Conta = campoConta;

            // The six characters at position 13 become NumeroCheque only when no positive number
            // is set yet.
            if (custodiaDeChequeRemessaCheque.NumeroCheque <= 0)
                custodiaDeChequeRemessaCheque.NumeroCheque = nossoNumero.To<int>();
        }
    }
}
