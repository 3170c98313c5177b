/*
 * Lets callers read and save migration processes, list earlier-add-on slips by wallet, status and
 * due date, and migrate a chosen list into a bank contract. Migrar checks the input and refuses
 * the whole batch if any slip already has a migration row. It then optionally resolves SAP
 * instalments for the settled slips and includes the new slips and their migration rows in one
 * transaction. Last, it posts the SAP write-off outside that transaction. The three filter objects
 * are injected once and reconfigured on every ObterBoletos call, so their values are state shared
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank.Filtros;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao
{
    /// <summary>
    /// Migrates the earlier add-on's (B1Bank) slips into the add-on's slips of a contract: the
    /// status is the slip's StatusEnum, the situation the process's, and a BoletoMigracao row (by
    /// the earlier slip's code and the process's origin) keeps a slip from being migrated twice.
    /// With BaixarBoletoSap the settled slips are written off in SAP by a transfer to the
    /// process's account, through the receivables write-off.
    /// </summary>
    public class ServicoDeMigracaoDeDados : IServicoDeMigracaoDeDados
    {
        private readonly ITodosOsProcessoDeMigracao _todosOsProcessoDeMigracao;
        private readonly ITodosOsBoletoB1Bank _todosOsBoletoB1Bank;
        private readonly ITodosOsBoletoMigracao _todosOsBoletoMigracao;
        private readonly ITodosOsBoletosDeCobranca _todosOsBoletosDeCobranca;
        /// <summary>
        /// These filters are mutated by ObterBoletos rather than built per call; a later call
        /// overwrites what an earlier one set.
        /// </summary>
        private readonly IFiltroBoletoB1BankPorCarteira _filtroPorCarteira;
        private readonly IFiltroBoletoB1BankPorStatus _filtroPorStatus;
        private readonly IFiltroBoletoB1BankPorVencimento _filtroPorVencimento;
        private readonly IServicoDeBaixarContaAReceber _servicoDeBaixarContaAReceber;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly IControleDeTransacao _controleDeTransacao;

        public ServicoDeMigracaoDeDados(ITodosOsProcessoDeMigracao todosOsProcessoDeMigracao, ITodosOsBoletoB1Bank todosOsBoletoB1Bank,
            ITodosOsBoletoMigracao todosOsBoletoMigracao, ITodosOsBoletosDeCobranca todosOsBoletosDeCobranca,
            IFiltroBoletoB1BankPorCarteira filtroPorCarteira, IFiltroBoletoB1BankPorStatus filtroPorStatus, IFiltroBoletoB1BankPorVencimento filtroPorVencimento,
            IServicoDeBaixarContaAReceber servicoDeBaixarContaAReceber, IUsuarioConectado usuarioConectado, IControleDeTransacao controleDeTransacao)
        {
            _todosOsProcessoDeMigracao = todosOsProcessoDeMigracao;
            _todosOsBoletoB1Bank = todosOsBoletoB1Bank;
            _todosOsBoletoMigracao = todosOsBoletoMigracao;
            _todosOsBoletosDeCobranca = todosOsBoletosDeCobranca;
            _filtroPorCarteira = filtroPorCarteira;
            _filtroPorStatus = filtroPorStatus;
            _filtroPorVencimento = filtroPorVencimento;
            _servicoDeBaixarContaAReceber = servicoDeBaixarContaAReceber;
            _usuarioConectado = usuarioConectado;
            _controleDeTransacao = controleDeTransacao;
        }

        public List<ProcessoDeMigracao> ObterProcessos() => _todosOsProcessoDeMigracao.ObterTodos();

        public void Atualizar(ProcessoDeMigracao processoDeMigracao) => _todosOsProcessoDeMigracao.Atualizar(processoDeMigracao);

        /// <summary>
        /// Status and due-date filters are set once, and then one query runs per wallet with the
        /// results concatenated. For example, wallets A and B give two queries, A's slips followed
        /// by B's. A null status list becomes an empty list, and an empty wallet list yields an
        /// empty result.
        /// </summary>
        public List<BoletoB1Bank> ObterBoletos(List<string> carteiraCodigos, List<int> statusIds, DateTime? vencimentoDe, DateTime? vencimentoAte)
        {
            _filtroPorStatus.StatusIds = statusIds ?? new List<int>();
            _filtroPorVencimento.DataDeInicio = vencimentoDe;
            _filtroPorVencimento.DataDeTermino = vencimentoAte;
            return carteiraCodigos.SelectMany(carteira =>
            {
                // The query runs inside the lambda right after the code is set, and ToList forces
                // each step, so every wallet's query sees its own code.
                _filtroPorCarteira.CarteiraCodigo = carteira;
                return _todosOsBoletoB1Bank.ObterPor(_filtroPorCarteira, _filtroPorStatus, _filtroPorVencimento);
            }).ToList();
        }

        public void Migrar(ProcessoDeMigracao processoDeMigracao, ContratoBancario contratoBancario, List<BoletoB1Bank> boletos)
        {
            // A null or empty selection is rejected before any lookup.
            if (boletos == null || !boletos.Any())
                throw new Exception("Nenhum boleto selecionado para a migração!");

            // Migration rows are looked up by the earlier slips' codes. A single hit aborts the
            // whole batch, and the message lists every slip already migrated.
            var migrados = _todosOsBoletoMigracao.ObterPor(boletos.Select(b => b.Codigo).ToList());
            if (migrados.Any())
                throw new Exception($"Boleto(s) [{string.Join(", ", migrados.Select(m => m.BoletoId))}] já migrado(s).");

            // The settled slips' instalments are found before anything is written, so a slip that
            // cannot be written off is not migrated either.
            var liquidados = boletos.Where(b => b.StatusEnum == StatusDeBoletoEnum.Liquidado).ToList();
            // Stays null when BaixarBoletoSap is off or no slip is settled. The null is what later
            // skips BaixarNoSap.
            var parcelas = processoDeMigracao.BaixarBoletoSap && liquidados.Any() ? ObterParcelasParaBaixar(contratoBancario, liquidados) : null;

            using (var controle = _controleDeTransacao.Crie())
            {
                // All new slips are included in one call, then one migration row per earlier slip
                // is added, stamped with the current time and the connected user's name.
                _todosOsBoletosDeCobranca.Incluir(boletos.Select(b => ObterBoleto(b, processoDeMigracao, contratoBancario)).ToList());
                boletos.ForEach(b => _todosOsBoletoMigracao.Incluir(new BoletoMigracao
                {
                    BoletoId = b.Codigo,
                    Origem = processoDeMigracao.Origem,
                    DataMigracao = DateTime.Now,
                    Usuario = _usuarioConectado.UserName
                }));
                // Complete is reached only if inclusion and every migration row succeed.
                controle.Complete();
            }

            // Runs after the transaction block, so it is not part of it. An SAP error thrown here
            // comes after the slips and migration rows were handed to Complete.
            if (parcelas != null)
                BaixarNoSap(processoDeMigracao, contratoBancario, parcelas);
        }

        /// <summary>
        /// Asks for open instalments of the contract's company, filtered by the distinct document
        /// ids and document types of the settled slips; a non-numeric type becomes 0. The ids and
        /// types alone can match other document and instalment combinations. The Where therefore
        /// keeps only instalments whose document and instalment pair equals that of some settled
        /// slip.
        /// </summary>
        private List<BaixarContaAReceberParcela> ObterParcelasParaBaixar(ContratoBancario contratoBancario, List<BoletoB1Bank> liquidados)
        {
            var parcelas = _servicoDeBaixarContaAReceber.ObterParcelasParaBaixar(new FiltroParcelaParaBaixa
                {
                    EmpresaLocal = contratoBancario.EmpresaLocal,
                    DocumentoIds = liquidados.Select(b => b.DocumentoId).Distinct().ToList(),
                    Tipos = liquidados.Select(b => int.TryParse(b.TipoDocumento, out var tipo) ? tipo : 0).Distinct().ToList()
                })
                .Where(p => liquidados.Any(b => b.DocumentoId == p.DocumentoId && b.ParcelaId == p.ParcelaId)).ToList();
            // Fewer matches than settled slips aborts before anything is written. For example,
            // three settled slips with only two matching open instalments throw here.
            if (parcelas.Count < liquidados.Count)
                throw new Exception("Nenhuma parcela em aberto no SAP para baixar os boletos liquidados.");
            return parcelas;
        }

        /// <summary>
        /// Writes the instalments off as a transfer to the process's ledger account, with the
        /// transfer, posting, document and due dates all set to today. Any returned errors are
        /// joined into one exception, one line per instalment in the form [document/instalment]
        /// log.
        /// </summary>
        private void BaixarNoSap(ProcessoDeMigracao processoDeMigracao, ContratoBancario contratoBancario, List<BaixarContaAReceberParcela> parcelas)
        {
            var erros = _servicoDeBaixarContaAReceber.Baixar(new BaixarContaAReceber
            {
                TipoDeBaixaContaAReceberEnum = TipoDeBaixarContaAReceberEnum.Transferencia,
                ContaContabilTransf = processoDeMigracao.ContaContabil,
                ContaContabilTransfNome = processoDeMigracao.ContaContabilDescricao,
                DataTransferencia = DateTime.Today,
                DataLancamento = DateTime.Today,
                DataDocumento = DateTime.Today,
                DataVencimento = DateTime.Today,
                Parcelas = parcelas
            }, contratoBancario.EmpresaLocal);
            if (erros.Any())
                throw new Exception("Erro na baixa no SAP: " + string.Join(Environment.NewLine, erros.Select(e => $"[{e.DocumentoId}/{e.ParcelaId}] {e.LogErro}")));
        }

        /// <summary>
        /// Slip data comes from the earlier slip, the situation from the process, and contract,
        /// company and modality from the contract. Both DataLancamento and DataDocumento take the
        /// earlier slip's DataLancamento. The document type is parsed with the same fallback to 0
        /// used for the SAP lookup.
        /// </summary>
        private static BoletoDeCobranca ObterBoleto(BoletoB1Bank boleto, ProcessoDeMigracao processoDeMigracao, ContratoBancario contratoBancario) => new BoletoDeCobranca
        {
            NossoNumero = boleto.NossoNumero,
            StatusEnum = boleto.StatusEnum,
            Situacao = processoDeMigracao.SituacaoBoleto,
            DocumentoId = boleto.DocumentoId,
            TipoDeDocumento = int.TryParse(boleto.TipoDocumento, out var tipo) ? tipo : 0,
            SerialDaNf = boleto.SerialNf,
            ParceiroCodigo = boleto.ParceiroCodigo,
            ParceiroNome = boleto.ParceiroNome,
            ContratoId = contratoBancario.Codigo,
            EmpresaId = contratoBancario.EmpresaId,
            ModalidadeId = contratoBancario.ModalidadeId,
            DataLancamento = boleto.DataLancamento,
            DataDocumento = boleto.DataLancamento,
            DataVencimento = boleto.DataVencimento,
            DataGeracaoBoleto = boleto.DataGeracao,
            ParcelaId = boleto.ParcelaId,
            ValorDaParcela = boleto.ValorParcela,
            Desconto = boleto.ValorDesconto,
            ImpostoRetinoNoPagamento = boleto.ImpostoRetido,
            ValorDocumento = boleto.ValorTotal,
            LinhaDigitavel = boleto.LinhaDigitavel,
            NumeroDeControle = boleto.NumeroControle,
            Observacoes = boleto.Observacao,
            CodigoDoContasReceber = boleto.ContaReceberId
        };
    }
}
