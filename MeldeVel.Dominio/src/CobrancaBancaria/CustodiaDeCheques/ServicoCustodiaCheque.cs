/*
 * Reads and changes cheques held in custody through the _todosAsCustodiaDeCheque repository,
 * records one occurrence row per cheque for each status change, builds the collection documents of
 * a custody remittance, and posts reversals of custody journal entries. Searches go through
 * ObterFiltros, which turns a FiltroCustodiaDeCheque into the list of injected filter objects
 * whose criteria are filled in. Status changes first write the cheques and then call
 * GerarOcorrencia, which stamps every occurrence of the batch with one date from _dataDoServidor
 * and the connected user. EstornarChequeCustodiado reads each cheque's custody entry, posts its
 * mirror image, and only then updates the reversed cheques and records their occurrences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Ocorrencias;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques
{
    /// <summary>
    /// Cheques held in custody: their lookups, status changes with an occurrence for each, the
    /// collection documents a custody remittance file is written from, and the reversal of the
    /// custody journal entry.
    /// </summary>
    public class ServicoCustodiaCheque : IServicoCustodiaCheque
    {
        /// <summary>
        /// Layout types of cheque custody files (remittance and return), as the custody
        /// remittance asks for them.
        /// </summary>
        private static readonly List<int> TiposDeLayoutDeCheque = new List<int> { 12, 13, 14 };

        private readonly ITodosAsCustodiaDeCheque _todosAsCustodiaDeCheque;
        private readonly ITodasAsCustodiaDeChequeOcorrencia _todasAsCustodiaDeChequeOcorrencia;
        /// <summary>
        /// The six filter fields are single injected instances; ObterFiltros sets their properties
        /// on every search, and those values stay on the instance until a later call sets them
        /// again.
        /// </summary>
        private readonly IFiltraCustodiaDeChequePorCodigoParceiro _filtroPorParceiro;
        private readonly IFiltraCustodiaDeChequePorContratoId _filtroPorContrato;
        private readonly IFiltraCustodiaDeChequePorData _filtroPorData;
        private readonly IFiltraCustodiaDeChequePorFilial _filtroPorFilial;
        private readonly IFiltraCustodiaDeChequePorNumerosCheques _filtroPorNumeros;
        private readonly IFiltraCustodiaDeChequePorStatus _filtroPorStatus;
        private readonly IServicoDeParceiro _servicoDeParceiro;
        private readonly IServicoCobrancaLayout _servicoCobrancaLayout;
        private readonly ITodosOsBancos _todosOsBancos;
        private readonly ITodosOsLancamentoContabilDoSap _todosOsLancamentosContabil;
        /// <summary>
        /// Source of the current date for occurrence process dates and for the default reversal
        /// posting date.
        /// </summary>
        private readonly IDataDoServidor _dataDoServidor;
        private readonly IUsuarioConectado _usuarioConectado;

        public ServicoCustodiaCheque(ITodosAsCustodiaDeCheque todosAsCustodiaDeCheque,
            ITodasAsCustodiaDeChequeOcorrencia todasAsCustodiaDeChequeOcorrencia,
            IFiltraCustodiaDeChequePorCodigoParceiro filtroPorParceiro,
            IFiltraCustodiaDeChequePorContratoId filtroPorContrato,
            IFiltraCustodiaDeChequePorData filtroPorData,
            IFiltraCustodiaDeChequePorFilial filtroPorFilial,
            IFiltraCustodiaDeChequePorNumerosCheques filtroPorNumeros,
            IFiltraCustodiaDeChequePorStatus filtroPorStatus,
            IServicoDeParceiro servicoDeParceiro,
            IServicoCobrancaLayout servicoCobrancaLayout,
            ITodosOsBancos todosOsBancos,
            ITodosOsLancamentoContabilDoSap todosOsLancamentosContabil,
            IDataDoServidor dataDoServidor,
            IUsuarioConectado usuarioConectado)
        {
            _todosAsCustodiaDeCheque = todosAsCustodiaDeCheque;
            _todasAsCustodiaDeChequeOcorrencia = todasAsCustodiaDeChequeOcorrencia;
            _filtroPorParceiro = filtroPorParceiro;
            _filtroPorContrato = filtroPorContrato;
            _filtroPorData = filtroPorData;
            _filtroPorFilial = filtroPorFilial;
            _filtroPorNumeros = filtroPorNumeros;
            _filtroPorStatus = filtroPorStatus;
            _servicoDeParceiro = servicoDeParceiro;
            _servicoCobrancaLayout = servicoCobrancaLayout;
            _todosOsBancos = todosOsBancos;
            _todosOsLancamentosContabil = todosOsLancamentosContabil;
            _dataDoServidor = dataDoServidor;
            _usuarioConectado = usuarioConectado;
        }

        public List<CustodiaDeCheque> ObterPor(List<int> codigos) => _todosAsCustodiaDeCheque.ObterPor(codigos);

        public CustodiaDeCheque ObterPor(int codigo) => _todosAsCustodiaDeCheque.ObterPor(codigo);

        public List<CustodiaDeCheque> ObterPor(int remessaId, CustodiaDeChequeStatusEnum statusEnum) =>
            _todosAsCustodiaDeCheque.ObterTodosPor(remessaId, statusEnum);

        /// <summary>
        /// A null filter is replaced by an empty one, so ObterFiltros returns an empty list and the
        /// repository receives no criteria at all.
        /// </summary>
        public List<CustodiaDeCheque> ObterPor(FiltroCustodiaDeCheque filtroCustodiaDeCheque) =>
            _todosAsCustodiaDeCheque.ObterPor(ObterFiltros(filtroCustodiaDeCheque ?? new FiltroCustodiaDeCheque()).ToArray());

        /// <summary>
        /// New cheques (code 0) are inserted, the others updated.
        /// </summary>
        public void Salvar(List<CustodiaDeCheque> custodiaDeCheques)
        {
            // Codigo 0 marks a cheque not yet stored. A list holding both kinds makes two
            // repository calls, with the insert first.
            var novos = custodiaDeCheques.Where(c => c.Codigo == 0).ToList();
            var existentes = custodiaDeCheques.Where(c => c.Codigo != 0).ToList();

            // Each empty group is skipped, so the repository is never called with an empty list.
            if (novos.Any()) _todosAsCustodiaDeCheque.Incluir(novos);
            if (existentes.Any()) _todosAsCustodiaDeCheque.Atualizar(existentes);
        }

        /// <summary>
        /// Open cheques, of the company's branch when a company is given.
        /// </summary>
        public List<CustodiaDeCheque> ObterEmAbertosPor(EmpresaLocal empresaLocal = null)
        {
            // Only the open status is requested. With no company, FilialId is 0, and ObterFiltros
            // adds a branch filter only above 0, so every branch is returned. For example, a
            // company of branch 3 gives StatusIds {EmAberto} and FilialId 3.
            var filtro = new FiltroCustodiaDeCheque
            {
                StatusIds = new List<int> { (int)CustodiaDeChequeStatusEnum.EmAberto },
                FilialId = empresaLocal?.CodigoDaFilial ?? 0
            };

            return ObterPor(filtro);
        }

        public void GerarOcorrencia(List<CustodiaDeCheque> custodiaDeCheques, string mensagem)
        {
            // An empty list returns before the date is read, so nothing is inserted.
            if (!custodiaDeCheques.Any())
                return;

            // Read once so that every occurrence of the batch carries the same process time.
            var dataDoProcesso = _dataDoServidor.DataAgora();
            // Each occurrence copies the cheque's StatusId at this moment, so callers must set the
            // new status before calling.
            _todasAsCustodiaDeChequeOcorrencia.Incluir(custodiaDeCheques.Select(c => new CustodiaDeChequeOcorrencia
            {
                CustodiaDeChequeId = c.Codigo,
                NumeroCheque = c.NumeroCheque,
                RemessaId = c.RemessaId,
                StatusId = c.StatusId,
                Ocorrencia = mensagem,
                UsuarioProcesso = _usuarioConectado.UserName,
                DataProcesso = dataDoProcesso
            }).ToList());
        }

        /// <summary>
        /// A manual change is recorded as such in the occurrence text.
        /// </summary>
        public void AtualizarStatusCheques(List<CustodiaDeCheque> custodiaDeCheques, CustodiaDeChequeStatusEnum statusEnum, bool gerarHistorico = true,
            string mensagemHistorico = "Atualização manual do Status do Cheque", bool ehAtualizacaoManual = true)
        {
            // The status is set on the in-memory objects first, so the update and the occurrences
            // both carry the new status.
            custodiaDeCheques.ForEach(c => c.Status = statusEnum);
            _todosAsCustodiaDeCheque.Atualizar(custodiaDeCheques);

            // With the defaults the text becomes "Atualização manual do Status do Cheque
            // (manual)". With ehAtualizacaoManual false the message goes unchanged.
            if (gerarHistorico)
                GerarOcorrencia(custodiaDeCheques, ehAtualizacaoManual ? $"{mensagemHistorico} (manual)" : mensagemHistorico);
        }

        /// <summary>
        /// Passes ehAtualizacaoManual false, so the occurrence reads "Cancelamento do cheque: "
        /// followed by the reason, with no manual suffix.
        /// </summary>
        public void CancelarCheque(List<CustodiaDeCheque> custodiaDeCheques, string motivo) =>
            AtualizarStatusCheques(custodiaDeCheques, CustodiaDeChequeStatusEnum.Cancelado, true, $"Cancelamento do cheque: {motivo}", false);

        /// <summary>
        /// Posts for each custodied cheque the reverse of its custody journal entry (debits and
        /// credits swapped) on the given date, or today; the cheque keeps the reversal's number and
        /// goes back to open. Cheques without a custody entry are left out of the result.
        /// </summary>
        public List<CustodiaDeCheque> EstornarChequeCustodiado(List<CustodiaDeCheque> custodiaDeCheques, string processo = "Manual", DateTime? dataLancamento = null)
        {
            var estornados = new List<CustodiaDeCheque>();
            // The time of day is dropped, so all four dates of the reversal fall on the same
            // calendar day.
            var data = (dataLancamento ?? _dataDoServidor.DataAgora()).Date;

            // Cheques with LancamentoCustodiaId of 0 or less are skipped without error and are not
            // returned.
            foreach (var cheque in custodiaDeCheques.Where(c => c.LancamentoCustodiaId > 0))
            {
                var lancamentoDeCustodia = _todosOsLancamentosContabil.ObterPor(cheque.LancamentoCustodiaId);
                // A missing entry stops the whole call. Reversals already posted for earlier
                // cheques in this loop stay posted, while those cheques are neither updated nor
                // given occurrences.
                if (lancamentoDeCustodia == null)
                    throw new Exception($"Lançamento de custódia [{cheque.LancamentoCustodiaId}] do cheque [{cheque.NumeroCheque}] não encontrado.");

                var historico = $"Estorno da custódia do cheque {cheque.NumeroCheque} - {processo}";
                var estorno = new LancamentoContabil
                {
                    DataLancamento = data,
                    DataDocumento = data,
                    DataVencimento = data,
                    DataReferencia = data,
                    Referencia = lancamentoDeCustodia.Referencia,
                    Historico = historico,
                    Projeto = lancamentoDeCustodia.Projeto
                };
                // Each line keeps its account, partner, branch and project but swaps the sides. A
                // line with debit 150.00 and credit 0 becomes debit 0 and credit 150.00, so the
                // two entries cancel out.
                estorno.Linhas.AddRange(lancamentoDeCustodia.Linhas.Select(linha => new LancamentoContabilLinha
                {
                    ContaContabil = linha.ContaContabil,
                    ParceiroCodigo = linha.ParceiroCodigo,
                    FilialId = linha.FilialId,
                    Projeto = linha.Projeto,
                    ValorDebito = linha.ValorCredito,
                    ValorCredito = linha.ValorDebito,
                    Historico = historico
                }));

                // The value returned by Incluir is kept on the cheque in LancamentoEstrono, and
                // the cheque is then set back to EmAberto.
                cheque.LancamentoEstrono = _todosOsLancamentosContabil.Incluir(estorno);
                cheque.Status = CustodiaDeChequeStatusEnum.EmAberto;
                estornados.Add(cheque);
            }

            // The cheques are written, and each gets one occurrence, only when at least one was
            // reversed.
            if (estornados.Any())
            {
                _todosAsCustodiaDeCheque.Atualizar(estornados);
                GerarOcorrencia(estornados, $"Estorno da custódia do cheque ({processo})");
            }

            return estornados;
        }

        public List<CustodiaDeChequeOcorrencia> ObterOcorrenciaPor(int custodiaDeChequeId) =>
            _todasAsCustodiaDeChequeOcorrencia.ObterPor(custodiaDeChequeId);

        /// <summary>
        /// One collection document a cheque: the company as beneficiary with the account of the
        /// current account, the issuer as payer with the cheque's bank, agency and account, the
        /// cheque's CMC7, value and good-for date.
        /// </summary>
        public List<DocumentoCobranca> ObterDocumentosDeCobranca(ContratoBancario contrato, IContaCorrenteCobranca contaCorrente, List<CustodiaDeCheque> custodiaDeCheques,
            EmpresaLocal empresaLocal = null, bool ehRemessa = false)
        {
            // Partners are read in one call for all distinct codes rather than once per cheque.
            var parceiros = _servicoDeParceiro.ObterPorCodigos(custodiaDeCheques.Select(c => c.CodigoParceiro).Distinct().ToList());

            return custodiaDeCheques.Select(cheque =>
            {
                // When the partner is not found, the payer takes the cheque's NomeParceiro, has no
                // CPF/CNPJ, and is typed as CNPJ.
                var parceiro = parceiros.FirstOrDefault(p => p.Codigo == cheque.CodigoParceiro);
                // The cheque's good-for date is used as both document date and due date.
                // NumeroControle carries the stored cheque's Codigo.
                return new DocumentoCobranca
                {
                    NumeroBanco = contaCorrente.BancoNumero,
                    CodigoConvenio = contaCorrente.CodigoConvenio,
                    Cedente = contaCorrente.Cedente,
                    AgenciaCedente = contaCorrente.ContaCedente?.NumeroDaAgencia,
                    ContaCedente = contaCorrente.ContaCedente?.NumeroDaConta,
                    Sacado = new EntidadeBancaria
                    {
                        Nome = parceiro?.RazaoSocial ?? cheque.NomeParceiro,
                        CnpjCpf = parceiro?.CpfCnpj,
                        TipoDeInscricao = parceiro != null && parceiro.PessoaFisica ? EnumTipoDeInscricaoGenerico.Cpf : EnumTipoDeInscricaoGenerico.Cnpj
                    },
                    ContaCorrenteSacado = new IdentificacaoDaContaCorrente { CodigoDoBanco = cheque.NumeroBanco, NumeroDaAgencia = cheque.Agencia, NumeroDaConta = cheque.Conta },
                    NumeroControle = cheque.Codigo.ToString(),
                    NumeroDoCheque = cheque.NumeroCheque.ToString(),
                    ChequeCodigoDeBarra = cheque.CodigoDeBarra,
                    ValorDocumento = cheque.ValorCheque,
                    DataDocumento = cheque.DataCheque,
                    DataVencimento = cheque.DataCheque
                };
            }).ToList();
        }

        /// <summary>
        /// The banks that have a cheque custody layout.
        /// </summary>
        public List<Banco> ObterBancosLayoutCheque() =>
            _todosOsBancos.ObterTodos()
                .Where(banco => !string.IsNullOrEmpty(banco.Codigo) && _servicoCobrancaLayout.ObterPor(TiposDeLayoutDeCheque, banco.Codigo).Any())
                .ToList();

        public void AtualizarCamposRetornoCustodiaCheque(CustodiaDeCheque custodiaDeCheques) =>
            _todosAsCustodiaDeCheque.AtualizarCamposRetornoCustodiaCheque(custodiaDeCheques);

        /// <summary>
        /// Builds only the criteria that are filled in. The same filter instances are reused, so
        /// each call overwrites their properties before adding them.
        /// </summary>
        private List<IFiltraCustodiaDeCheque> ObterFiltros(FiltroCustodiaDeCheque filtro)
        {
            var filtros = new List<IFiltraCustodiaDeCheque>();

            // A criterion is left out for an empty partner code, a ContratoId or FilialId of 0 or
            // less, a null or empty list, or a date range with neither end given.
            if (!string.IsNullOrEmpty(filtro.CodigoParceiro))
            {
                _filtroPorParceiro.CodigoParceiro = filtro.CodigoParceiro;
                filtros.Add(_filtroPorParceiro);
            }

            if (filtro.ContratoId > 0)
            {
                _filtroPorContrato.ContratoId = filtro.ContratoId;
                filtros.Add(_filtroPorContrato);
            }

            // One open end is allowed. Giving only DataChequeDe, or only DataChequeAte, still adds
            // the date filter, with the other bound null.
            if (filtro.DataChequeDe.HasValue || filtro.DataChequeAte.HasValue)
            {
                _filtroPorData.DataDeInicio = filtro.DataChequeDe;
                _filtroPorData.DataDeTermino = filtro.DataChequeAte;
                filtros.Add(_filtroPorData);
            }

            if (filtro.FilialId > 0)
            {
                _filtroPorFilial.FilialId = filtro.FilialId;
                filtros.Add(_filtroPorFilial);
            }

            if (filtro.NumerosCheques != null && filtro.NumerosCheques.Any())
            {
                _filtroPorNumeros.NumerosDoCheques = filtro.NumerosCheques;
                filtros.Add(_filtroPorNumeros);
            }

            if (filtro.StatusIds != null && filtro.StatusIds.Any())
            {
                _filtroPorStatus.StatusIds = filtro.StatusIds;
                filtros.Add(_filtroPorStatus);
            }

            return filtros;
        }
    }
}
