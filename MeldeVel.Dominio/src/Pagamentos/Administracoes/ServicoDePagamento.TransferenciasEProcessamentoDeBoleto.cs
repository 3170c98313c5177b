/*
 * Fills transfer records with payer and beneficiary bank, address and tax data, and posts a paid
 * bank slip in one of two modes. Transfers to clients take the beneficiary from the partner's bank
 * account, address and fiscal data. Transfers between accounts take the beneficiary from a company
 * branch. Both take the payer from the origin payment contract, grouped by ContratoOrigem, and
 * throw if that contract is missing. Slip processing either writes SAP payables, compensations and
 * payment postings inside one transaction, or hands a status-transition record to the write-off
 * transaction store; a posting-period check runs before either writes.
 */
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Infra.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento : IServicoDePagamento
    {
        /// <summary>
        /// Mutates each transfer in place and returns nothing, so callers read the filled fields
        /// from the list they passed. Any missing contract, partner, partner address or fiscal data
        /// throws and stops the whole batch, and transfers already handled keep their new values.
        /// </summary>
        public void AtualizaDadosTransferenciasParaCliente(List<TransferenciaParaCliente> transfereneciaParaClientes)
        {
            // Holds one code per transfer, duplicates included, so every partner's bank accounts
            // are fetched in a single call.
            List<string> codigosDosParceiros = transfereneciaParaClientes.Select(c => c.CodigoCliente).ToList();
            List<Dominio.Bancos.Banco> todosOsBancos = _todosOsBancos.ObterTodos();
            // Sorting by ContaPadrao descending puts the accounts with the higher flag value
            // first, so the FirstOrDefault per transfer below picks that account when a partner
            // has several.
            List<ContaBancariaDoParceiro> contasDoParceiro = _todasAsContasBancariasDoParceiro.ObterPor(codigosDosParceiros)
                .OrderByDescending(c => c.ContaPadrao).ToList();
            // Grouping by origin contract lets partners be loaded with the address type of each
            // contract, since that type is set per contract.
            IEnumerable<IGrouping<int, TransferenciaParaCliente>> transferenciaClientesPorContrato =
                transfereneciaParaClientes.GroupBy(x => x.ContratoOrigem);
            List<ContratoBancarioDePagamento> contratosBancarios = _todosContratos.ObterTodos();
            // Accumulates partners across all contract groups; the lookup below takes the first
            // match, so a client in two contracts uses the copy loaded for the earlier group.
            List<Parceiro> parceiros = new List<Parceiro>();
            foreach (IGrouping<int, TransferenciaParaCliente> gropContrato in transferenciaClientesPorContrato)
            {
                ContratoBancarioDePagamento contratoBancario =
                    contratosBancarios.FirstOrDefault(c => c.Codigo == gropContrato.Key);
                if (contratoBancario == null)
                    throw new Exception($"Contrato [{gropContrato.Key}] não encontrado");

                List<TransferenciaParaCliente> transferenciasParaCliente = gropContrato.ToList();
                // Loads only the distinct client codes of this group, with addresses of the
                // contract's TipoDeEnderecoEnum.
                parceiros.AddRange(_servicoDeParceiro.ObterParceirosComEnderecoEDadosFiscais(contratoBancario.TipoDeEnderecoEnum,
                    transferenciasParaCliente.GroupBy(x => x.CodigoCliente).Select(x => x.Key).ToList()));
                foreach (TransferenciaParaCliente transferenciaCliente in transferenciasParaCliente)
                {
                    // A partner without any bank account is not an error: the bank, agency and
                    // account fields become empty strings below.
                    ContaBancariaDoParceiro contaBancariaDoParceiro = contasDoParceiro.FirstOrDefault(c =>
                        c.CodigoDoParceiro == transferenciaCliente.CodigoCliente);

                    Parceiro parceiro =
                        parceiros.FirstOrDefault(p => p.Codigo == transferenciaCliente.CodigoCliente);

                    if (parceiro == null)
                        throw new Exception("Parceiro [" + transferenciaCliente.CodigoCliente +
                                            "] não encontrado para a transferencia para cliente Nr [" +
                                            transferenciaCliente.NrTransferencia + "]");

                    // Takes the first loaded address belonging to this client; which one is first
                    // depends on the load order.
                    EnderecoDoParceiro enderecoOperacao =
                        parceiro.Enderecos.FirstOrDefault(x => x.CodigoDoParceiro == transferenciaCliente.CodigoCliente);

                    if (enderecoOperacao == null)
                        throw new Exception("Parceiro [" + transferenciaCliente.CodigoCliente +
                                            "] sem endereço para a transferencia para cliente Nr [" +
                                            transferenciaCliente.NrTransferencia + "]");

                    // By operator precedence this reads "no fiscal data, or both CNPJ and CPF
                    // blank", so a partner with only a CPF or only a CNPJ passes.
                    if (parceiro.DadosFiscais == null ||
                        string.IsNullOrEmpty(parceiro.DadosFiscais?.Cnpj?.Trim()) &&
                        string.IsNullOrEmpty(parceiro.DadosFiscais?.Cpf?.Trim()))
                        throw new Exception("Parceiro [" + transferenciaCliente.CodigoCliente +
                                            "] sem dados fiscais para a transferencia para cliente Nr [" +
                                            transferenciaCliente.NrTransferencia + "]");

                    // The CNPJ wins whenever it is non-blank, even if a CPF is also filled.
                    EnumTipoDeInscricaoGenerico tipoInscricao =
                        !string.IsNullOrEmpty(parceiro.DadosFiscais?.Cnpj?.Trim())
                            ? EnumTipoDeInscricaoGenerico.Cnpj
                            : EnumTipoDeInscricaoGenerico.Cpf;

                    // Uses the same CNPJ-first test as the type above, so the number always
                    // matches FavorecidoTipoInscricao; the number is trimmed and passed through
                    // RemovaSimbolos and the CPF or CNPJ cleaner.
                    string inscricao = string.IsNullOrEmpty(parceiro.DadosFiscais?.Cnpj?.Trim())
                        ? parceiro.DadosFiscais?.Cpf?.Trim().RemovaSimbolos().LimparCpf()
                        : parceiro.DadosFiscais?.Cnpj?.Trim().RemovaSimbolos().LimparCnpj();

                    // The null-conditional defaults keep the bank fields as empty strings rather
                    // than null when no account was found.
                    transferenciaCliente.FavorecidoBanco = contaBancariaDoParceiro?.CodigoDoBanco ?? string.Empty;
                    transferenciaCliente.FavorecidoAgencia = contaBancariaDoParceiro?.NumeroDaAgencia ?? string.Empty;
                    transferenciaCliente.FavorecidoConta = contaBancariaDoParceiro?.NumeroDaConta ?? string.Empty;
                    transferenciaCliente.FavorecidoTipoInscricao = (int) tipoInscricao;
                    transferenciaCliente.FavorecidoInscricao = inscricao;
                    transferenciaCliente.FavorecidoEnderecoBairro = enderecoOperacao.Bairro ?? string.Empty;
                    transferenciaCliente.FavorecidoEnderecoCep = enderecoOperacao.Cep?.Trim() ?? string.Empty;
                    transferenciaCliente.FavorecidoEnderecoComplemento = enderecoOperacao.Complemento ?? string.Empty;
                    transferenciaCliente.FavorecidoEnderecoLogradouro = enderecoOperacao.Logradouro ?? string.Empty;
                    transferenciaCliente.FavorecidoEnderecoMunicipio = enderecoOperacao.Municipio?.Nome ?? string.Empty;
                    transferenciaCliente.FavorecidoEnderecoNumero = enderecoOperacao.Numero ?? string.Empty;
                    transferenciaCliente.FavorecidoEnderecoTipoLogradouro =
                        enderecoOperacao.TipoDeLogradouro ?? string.Empty;
                    transferenciaCliente.FavorecidoEnderecoUf = enderecoOperacao.Estado ?? string.Empty;
                    transferenciaCliente.FavorecidoNome = parceiro.RazaoSocial ?? string.Empty;
                    // Joins agency and check digit with a hyphen only when a digit exists, e.g.
                    // "0123" and "4" give "0123-4", while "0123" with no digit stays "0123"; the
                    // account below follows the same rule.
                    transferenciaCliente.SacadoBancoAgencia = string.IsNullOrEmpty(contratoBancario.AgenciaDigito)
                        ? contratoBancario.Agencia
                        : contratoBancario.Agencia + "-" + contratoBancario.AgenciaDigito;
                    transferenciaCliente.SacadoBancoCodigo = contratoBancario.CodigoDoBanco;
                    transferenciaCliente.SacadoBancoConta = string.IsNullOrEmpty(contratoBancario.ContaDigito)
                        ? contratoBancario.ContaCorrente
                        : contratoBancario.ContaCorrente + "-" + contratoBancario.ContaDigito;
                    transferenciaCliente.SacadoBancoPais = contratoBancario.PaisDoBanco ?? string.Empty;
                    // Falls back to an empty name when no bank has the contract's code.
                    transferenciaCliente.SacadoBancoNome = todosOsBancos?
                        .FirstOrDefault(c => c.Codigo == contratoBancario.CodigoDoBanco)?.Nome ?? string.Empty;
                    // Without a partner account TipoContaFornecedor keeps whatever value the
                    // transfer already had.
                    if (contaBancariaDoParceiro != null)
                        transferenciaCliente.TipoContaFornecedor = contaBancariaDoParceiro.TipoConta;
                }
            }
        }

        /// <summary>
        /// Works like the client version, but the beneficiary is a company branch instead of a
        /// partner. Here several fields can end up null instead of empty.
        /// </summary>
        public void AtualizaTransferenciasComDadosDasContasDeOrigemEDestino(
            List<TransferenciaEntreConta> transferenciasEntreContas)
        {
            // An empty list returns before any repository is queried.
            if (!transferenciasEntreContas.Any())
                return;

            IEnumerable<IGrouping<int, TransferenciaEntreConta>> transferenciaPorContrato =
                transferenciasEntreContas.GroupBy(x => x.ContratoOrigem);
            List<ContratoBancarioDePagamento> todosOsContratos = _todosContratos.ObterTodos();
            List<Dominio.Bancos.Banco> todosOsBancos = _todosOsBancos.ObterTodos();
            DetalheDaEmpresa detalheDaEmpresa = _detalhesDaEmpresa.Obter();
            List<Filial> filiais;

            // With multiple branches active every branch is a candidate destination; otherwise the
            // company itself, converted to one branch, is the only one.
            if (detalheDaEmpresa.MultiplasFiliaisAtivada)
            {
                filiais = _todasAsFiliais.ObterTodas();
            }
            else
            {
                Filial filialMatriz = detalheDaEmpresa.ConvertEmpresaEmFilial();
                filiais = new List<Filial>() {filialMatriz};
            }

            foreach (IGrouping<int, TransferenciaEntreConta> contratoOrigem in transferenciaPorContrato)
            {
                ContratoBancarioDePagamento contrato = todosOsContratos.FirstOrDefault(c => c.Codigo == contratoOrigem.Key);
                if (contrato == null)
                    throw new Exception($"Contrato de origem [{contratoOrigem.Key}] não encontrado");

                List<TransferenciaEntreConta> transferencias = contratoOrigem.ToList();

                foreach (TransferenciaEntreConta transferencia in transferencias)
                {
                    transferencia.SacadoBancoAgencia = string.IsNullOrEmpty(contrato.AgenciaDigito)
                        ? contrato.Agencia
                        : contrato.Agencia + "-" + contrato.AgenciaDigito;
                    transferencia.SacadoBancoCodigo = contrato.CodigoDoBanco;
                    transferencia.SacadoBancoConta = string.IsNullOrEmpty(contrato.ContaDigito)
                        ? contrato.ContaCorrente
                        : contrato.ContaCorrente + "-" + contrato.ContaDigito;
                    transferencia.SacadoBancoNome =
                        todosOsBancos.FirstOrDefault(x => x.Codigo == contrato.CodigoDoBanco)?.Nome;
                    transferencia.SacadoBancoPais = contrato.PaisDoBanco;

                    // The default destination is the branch named on the transfer, or the single
                    // branch. This lookup may yield null, and that is tolerated when no
                    // destination contract is given.
                    Filial filialDeDestino = detalheDaEmpresa.MultiplasFiliaisAtivada
                        ? filiais.FirstOrDefault(f => f.Codigo == transferencia.FilialDestinoCodigo)
                        : filiais.FirstOrDefault();

                    // A positive destination contract overrides the branch above with the
                    // contract's own branch. In that case a missing contract or branch throws.
                    if (transferencia.ContratoDestino > 0)
                    {
                        ContratoBancarioDePagamento contratoDeDestino =
                            todosOsContratos.FirstOrDefault(c => c.Codigo == transferencia.ContratoDestino);

                        if (contratoDeDestino == null)
                            throw new Exception($"Contrato de destino [{transferencia.ContratoDestino}] não encontrado");

                        filialDeDestino = detalheDaEmpresa.MultiplasFiliaisAtivada
                            ? filiais.FirstOrDefault(f => f.Codigo == contratoDeDestino.CodigoDaFilial)
                            : filiais.FirstOrDefault();

                        if (filialDeDestino == null)
                            throw new Exception(
                                $"Filial [{contratoDeDestino.CodigoDaFilial}] do contrato [{contratoDeDestino.Codigo}] de destino não encontrada");
                    }

                    // A null branch or a blank CNPJ yields the CPF type. With no branch at all,
                    // the inscription is "" under that type. Unlike client transfers, the number
                    // is only trimmed, not stripped of symbols.
                    transferencia.FavorecidoTipoInscricao =
                        string.IsNullOrEmpty(filialDeDestino?.Cnpj?.Trim())
                            ? (int) EnumTipoDeInscricaoGenerico.Cpf
                            : (int) EnumTipoDeInscricaoGenerico.Cnpj;
                    transferencia.FavorecidoInscricao =
                        string.IsNullOrEmpty(filialDeDestino?.Cnpj?.Trim())
                            ? filialDeDestino?.Cpf?.Trim() ?? ""
                            : filialDeDestino.Cnpj.Trim();
                    // Only the name defaults to empty; the address fields are copied as-is and
                    // stay null when the branch is null.
                    transferencia.FavorecidoNome = filialDeDestino?.NomeDaEmpresa ?? string.Empty;
                    transferencia.FavorecidoEnderecoTipoLogradouro = filialDeDestino?.TipoDoEndereco;
                    transferencia.FavorecidoEnderecoLogradouro = filialDeDestino?.Endereco;
                    transferencia.FavorecidoEnderecoNumero = filialDeDestino?.Numero;
                    transferencia.FavorecidoEnderecoComplemento = filialDeDestino?.Complemento;
                    transferencia.FavorecidoEnderecoBairro = filialDeDestino?.Bairro;
                    transferencia.FavorecidoEnderecoCep = filialDeDestino?.Cep;
                    transferencia.FavorecidoEnderecoMunicipio = filialDeDestino?.Cidade;
                    transferencia.FavorecidoEnderecoUf = filialDeDestino?.Uf;
                }
            }
        }

        /// <summary>
        /// Thin wrappers used as method groups in the ForEach calls inside the transaction below.
        /// </summary>
        private void SalvarPagamentoSap(ContaPagar contaPagar) => _todosOsContaPagarDoSap.Incluir(contaPagar);

        private void SalvarCompensacao(LancamentoContabil lancamentoContabil) => _todosOsLancamentosContabil.Incluir(lancamentoContabil);

        private void SalvarLancamentosPagamento(LancamentoPagamento lancamentoPagamento) =>
            _todosOsLancamentoPagamento.IncluirListaDeLancamento(lancamentoPagamento);

        /// <summary>
        /// Posts a slip payment. With NaoUtilizarFuncionalidadeBoletosSap set it writes SAP
        /// payables and postings, but only for a Pago destination. Otherwise it records a status
        /// transition from statusOrigem to statusDestino for any destination.
        /// </summary>
        public void ProcessarBoletoPagamento(ContratoBancarioDePagamento contrato, Boleto boleto, DateTime dataProcessamento,
            StatusDasTransacaosDeBaixa statusOrigem, StatusDasTransacaosDeBaixa statusDestino, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento, string codigoRetorno = null, bool ehAntecipacao = false, DateTime dataRealVencimento = default)
        {
            // Installments must be in place before the next two lines read boleto.Parcelas.
            PreencherParcelasDoBoletoSeNecessario(contrato, boleto);
            // Every installment gets the same real due date; when the caller omits it, that is
            // default(DateTime), i.e. DateTime.MinValue.
            boleto.Parcelas.ForEach(p => p.DataRealVencimento = dataRealVencimento);
            // The licence check covers the companies of the installments and runs before either
            // mode writes anything.
            _validadorDeLicenca.VerificarLicenciamento(ObterEmpresasParaValidarLicenca(boleto.Parcelas));
            if (_parametrosPagamento.NaoUtilizarFuncionalidadeBoletosSap)
            {
                // In this mode any destination status other than Pago returns silently, with no
                // validation and no writes.
                if (statusDestino != StatusDasTransacaosDeBaixa.Pago)
                    return;

                var lancamentosPagamento = new List<LancamentoPagamento>();
                var contaBancariaEmpresa = ObterContaBancariaDaEmpresa(contrato);
                var pagamento = ObterPagamento(boleto);
                // lancamentosPagamento is handed in empty here and is the same list saved inside
                // the transaction, so it carries whatever postings this call and the link step
                // add.
                List<ContaPagar> contasPagar = ObterContasPagarAPartirDoPagamento(pagamento, dataProcessamento, contrato, contaBancariaEmpresa, codigoRetorno.To<int>(), lancamentosPagamento, ehAntecipacao);
                IEnumerable<IGrouping<int, Parcela>> groupParcelasPorFilial =
                    boleto.Parcelas.GroupBy(p => p.CodigoDaFilial);
                var todasAsParcelasComPagamento = groupParcelasPorFilial.Where(c => c.Any(t => t.ValorPago > 0)).ToList();
                var listaLancamentoCompensacao = new List<LancamentoContabil>();
                var lancamentoCompensacao = new List<LancamentoContabilLinha>();
                if (todasAsParcelasComPagamento.Any() &&
                    !contrato.AgrupaBaixaTipoPag) //Não gerar compensações com valores zerados!
                {
                    todasAsParcelasComPagamento.ForEach(todasAsParcelasPorFilial =>
                    {
                    });
                }

                var parceiroRiscoSacado = _servicoDeParceiro.ObterPorCodigos(new List<string>()
                    {contrato.ParceiroRiscoSacadoCodigo}).FirstOrDefault();
                var parcelasDoPagamento = _todosOsPagamentoParcela.ObterPor(boleto.BoeKey);
                var listaLancamentoContabilRiscoSacado = new List<LancamentoContabil>();
                var dataDePagamento = dataProcessamento != DateTime.MinValue ? dataProcessamento : boleto.DataVencimento;
                    
                // Every payable's posting date is checked against the period restriction before
                // the transaction opens, so a blocked date stops the run before any payable is
                // saved.
                _servicoDeAutorizacaoDePeriodoContabil.ValidarLancamentoNasDatas(restricaoDeLancamento,
                    contasPagar.Select(contaPagar => contaPagar.DataDeLancamento));
                using (IControleDeTransacao transacao = _controleDeTransacao.Crie())
                {
                    // Each payment posting links the new payable of its branch, and the slip
                    // takes the payable's key, which the callers copy after the call (the online
                    // payments to the payment, the payment return to its occurrence).
                    contasPagar.ForEach(contaPagar =>
                    {
                        SalvarPagamentoSap(contaPagar);
                        PreencherContasAPagarDoLancamentoPagamento(lancamentosPagamento, contaPagar);
                        // With several payables (one per branch) the slip keeps only the key of
                        // the last one processed.
                        boleto.ContaPagarId = contaPagar.NumeroInterno;
                    });
                    listaLancamentoCompensacao.ForEach(SalvarCompensacao);
                    lancamentosPagamento.ForEach(SalvarLancamentosPagamento);
                    transacao.Complete();
                }
            }
            else
            {
                // This mode checks only the processing date, not per-payable posting dates.
                _servicoDeAutorizacaoDePeriodoContabil.ValidarLancamentoNasDatas(restricaoDeLancamento, new[] { dataProcessamento });
                using (IControleDeTransacao transacao = _controleDeTransacao.Crie())
                {
                    // DataPagamento keeps only the date part of the processing timestamp, dropping
                    // the time.
                    var dto = new TransacaoDeStatusDeBaixa()
                    {
                        StatusDeOrigem = statusOrigem,
                        StatusDeDestino = statusDestino,
                        DataPagamento = dataProcessamento.Date,
                    };
                    var contasAPagar = new List<ContaAPagarBoletoSap>() {
                        new ContaAPagarBoletoSap() {
                            // The journal note is built only when the contract processes
                            // write-offs individually on return, from the first installment and
                            // the contract's template; otherwise it stays null.
                            CodigoDoBoleto = boleto.BoeNum,
                            CodigoDoParceiro = boleto.CardCode,
                            NomeDoParceiro = boleto.CardName,
                            Pagamento = boleto,
                            ObervacoesDoDiario = contrato.ProcessarBaixaIndividualRetorno ? ObterObservacaoDiario(boleto.Parcelas.FirstOrDefault(), contrato.TemplateObservacaoDiario): null,
                        },
                    };
                    if (!contasAPagar.Any())
                        return;
                    dto.Contrato = contrato;
                    dto.ContasAPagas = contasAPagar;
                    // The status store receives the contract and the one slip entry, and the
                    // transaction is completed only after it returns.
                    _todasAsTransacoesDeStatusDeBaixa.AtualizarStatus(dto);
                    transacao.Complete();
                }
            }
        }

    }
}
