/*
 * Creates and cancels SAP Business One outgoing vendor payments, using the DI API `Payments`
 * object, for a payable split into installments. `Incluir` opens a transaction, and
 * `IncluirContasAPagar` builds the payment through `ObterPayment`. That payment holds one invoice
 * line per installment, bill-of-exchange data from `PreencherDadosDoBoletoSap`, and the company
 * bank account matched to the contract. It then calls `Add`, retrying on two specific return
 * codes, and returns the bill-of-exchange key linked to the new payment. `Cancelar` loads a
 * payment by key, cancels it and, when the company database differs from the connected one,
 * commits any open company transaction. The payment parameters are read once in the constructor
 * and shared by every call.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.OrdensDePagamentoADisposicao;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using MeldeVel.Infra.Tipos.Extensoes;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.ContasAPagar;

public class TodasAsContasAPagar : ITodasAsContasAPagar
{
    private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioConectado;
    private readonly IControleDeTransacao _controleDeTransacao;
    /// <summary>
    /// Read once at construction and may be null; `ObterPayment` checks for null before using it.
    /// </summary>
    private readonly Parametro _parametro;
    private readonly ITodasAsContasBancariasDaEmpresa _todasAsContasDaEmpresa;

    public TodasAsContasAPagar(IControleDeTransacao controleDeTransacao,
        ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados,
        IEmpresaDoSapConectada empresaDoSapConectada,
        IUsuarioConectado usuarioConectado,
        ITodosOsParametros todosOsParametros, ITodasAsContasBancariasDaEmpresa todasAsContasDaEmpresa)
    {
        _tiposDeConexaoComBancoDeDados = tiposDeConexaoComBancoDeDados;
        _empresaDoSapConectada = empresaDoSapConectada;
        _usuarioConectado = usuarioConectado;
        _controleDeTransacao = controleDeTransacao;
        // `Obter` runs only here, so later parameter changes are not seen by an existing instance.
        _parametro = todosOsParametros.Obter();
        _todasAsContasDaEmpresa = todasAsContasDaEmpresa;
    }

    /// <summary>
    /// Returns the bill-of-exchange key found by `GetBoeKey`, not the payment's own key. `Complete`
    /// is reached only when `IncluirContasAPagar` returns normally; if an exception escapes, the
    /// transaction is disposed without it.
    /// </summary>
    public int Incluir(ContaAPagarBoletoSap contaAPagarBoletoSap, ContratoBancarioDePagamento contrato)
    {
        int codigoDoDocumentoCriado;
        using (IControleDeTransacao transacao = _controleDeTransacao.Crie())
        {
            codigoDoDocumentoCriado = IncluirContasAPagar(transacao, contaAPagarBoletoSap, contrato);
            transacao.Complete();
        }

        return codigoDoDocumentoCriado;
    }

    /// <summary>
    /// Builds a new `Payments` object on each call, so every retry in `IncluirContasAPagar` starts
    /// from a fresh object rather than one that already failed `Add`.
    /// </summary>
    private Payments ObterPayment(ICompany empresaDoSap, ContaAPagarBoletoSap contaAPagarBoletoSap,
        ContratoBancarioDePagamento contrato)
    {
        var payments = (Payments)empresaDoSap.GetBusinessObject(BoObjectTypes.oVendorPayments);
        payments.DocObjectCode = BoPaymentsObjectType.bopot_OutgoingPayments;
        payments.DocType = BoRcptTypes.rSupplier;

        bool ehPrimeiraParcela = true;
        ContaBancariaDaEmpresa contaBancariaArrecadadora = ObterContaBancariaDaEmpresa(contrato);

        foreach (Parcela parcela in contaAPagarBoletoSap.Parcelas)
        {
            // The invoice collection already holds one line, so a new line is added only from the
            // second installment onward.
            if (!ehPrimeiraParcela)
                payments.Invoices.Add();

            // Points the collection at its last line, the one just added or the initial one,
            // before its fields are written.
            payments.Invoices.SetCurrentLine(payments.Invoices.Count - 1);
            payments.Invoices.DocEntry = parcela.NumeroInterno;
            payments.Invoices.InvoiceType = (BoRcptInvTypes)parcela.TipoDeDocumento;

            // Journal-entry lines are addressed by document line; every other document type is
            // addressed by installment number.
            if (payments.Invoices.InvoiceType == BoRcptInvTypes.it_JournalEntry)
            {
                payments.Invoices.DocLine = parcela.NumeroDaParcela;
            }
            else
            {
                payments.Invoices.InstallmentId = parcela.NumeroDaParcela;
            }

            // Copies the installment's computed amounts into user-defined fields of the line;
            // `TipoDeJurosId` is written as a string and the others as double.
            payments.Invoices.UserFields.Fields.Item("U_TotalAPagar").Value = parcela.TotalAPagar.To<double>();
            payments.Invoices.UserFields.Fields.Item("U_ValorDoDesconto").Value = parcela.ValorDoDesconto.To<double>();
            payments.Invoices.UserFields.Fields.Item("U_PorcentMulta").Value = parcela.PorcentagemMulta.To<double>();
            payments.Invoices.UserFields.Fields.Item("U_ValorMulta").Value = parcela.ValorMulta.To<double>();
            payments.Invoices.UserFields.Fields.Item("U_PrcJurosMora").Value = parcela.PorcentagemJurosMora.To<double>();
            payments.Invoices.UserFields.Fields.Item("U_TipoDeJurosId").Value =
                parcela.TipoDeJurosId.To<string>();
            payments.Invoices.UserFields.Fields.Item("U_ValorDoJurosMora").Value =
                parcela.ValorTotalJurosMora.To<double>();
            payments.Invoices.UserFields.Fields.Item("U_TotalDoPagamento").Value =
                parcela.TotalDoPagamento.To<double>();
            payments.Invoices.UserFields.Fields.Item("U_ImpostoRetidoPag").Value =
                parcela.ValorDoImpostoRetido.To<double>();
            if (!string.IsNullOrEmpty(parcela.ChaveDeAcesso))
                payments.Invoices.UserFields.Fields.Item("U_ChaveAcesso").Value = parcela.ChaveDeAcesso;

            // The discount is sent through `DiscountPercent` and `TotalDiscount` only when it is
            // nonzero and the document is not a manual journal entry. The percentage is rounded to
            // 6 decimals.
            if (parcela.ValorDoDesconto != 0 && parcela.TipoDeDocumento !=
                TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento)
            {
                payments.Invoices.DiscountPercent = Math.Round(parcela.PercentualDescontoMoedaEstrangeira, 6).To<double>();
                payments.Invoices.TotalDiscount = parcela.ValorDescontoMoedaEstrangeira.To<double>();
            }

            double valorADescontar
                = parcela.TotalMoedaEstrangeira.To<double>();

            // For tax payments with withheld tax, the withheld amount is taken off the applied
            // value, e.g. total 1000 and retained 150 give 850.
            if (parcela.ValorDoImpostoRetido > 0 && parcela.TipoDeDocumento == TiposDeDocumentosDaParcelaEnum.TaxPayment)
            {
                valorADescontar = (parcela.TotalMoedaEstrangeira - parcela.ValorDoImpostoRetido).To<double>();
            }

            // `SumApplied` and `AppliedFC` always receive the same value.
            payments.Invoices.SumApplied = payments.Invoices.AppliedFC = valorADescontar;

            // Manual journal entries cannot take the discount fields, so a positive discount is
            // added to the applied amount instead, e.g. 1000 plus a discount of 50 gives 1050.
            if (parcela.ValorDoDesconto > 0 && parcela.TipoDeDocumento == TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento)
            {
                payments.Invoices.SumApplied = payments.Invoices.AppliedFC =
                    valorADescontar + parcela.ValorDescontoMoedaEstrangeira.To<double>();
            }

            // Each distribution rule is set only when its dimension is non-blank, leaving the line
            // default otherwise.
            if (!string.IsNullOrWhiteSpace(parcela.Dimensao1))
                payments.Invoices.DistributionRule = parcela.Dimensao1;
            if (!string.IsNullOrWhiteSpace(parcela.Dimensao2))
                payments.Invoices.DistributionRule2 = parcela.Dimensao2;
            if (!string.IsNullOrWhiteSpace(parcela.Dimensao3))
                payments.Invoices.DistributionRule3 = parcela.Dimensao3;
            if (!string.IsNullOrWhiteSpace(parcela.Dimensao4))
                payments.Invoices.DistributionRule4 = parcela.Dimensao4;
            if (!string.IsNullOrWhiteSpace(parcela.Dimensao5))
                payments.Invoices.DistributionRule5 = parcela.Dimensao5;

            ehPrimeiraParcela = false;

            // Header and bill-of-exchange fields are rewritten on every iteration. Values that
            // depend on the installment, such as the project when the contract assigns it, end up
            // taken from the last installment.
            PreencherDadosDoBoletoSap(contaAPagarBoletoSap, contrato, payments, parcela, contaBancariaArrecadadora);

            payments.CardCode = contaAPagarBoletoSap.CodigoDoParceiro;

            if (!string.IsNullOrWhiteSpace(contaAPagarBoletoSap.NomeDoParceiro))
            {
                payments.CardName = contaAPagarBoletoSap.NomeDoParceiro;
            }

            if (!string.IsNullOrWhiteSpace(contaAPagarBoletoSap.Observacoes))
            {
                payments.Remarks = contaAPagarBoletoSap.Observacoes.MaxLength(250);
            }

            // Falls back to the supplier name of the first installment when no name has been set.
            if (string.IsNullOrEmpty(payments.CardName))
            {
                payments.CardName = contaAPagarBoletoSap.Parcelas.FirstOrDefault()?.NomeFornecedor;
            }

            payments.DocDate = contaAPagarBoletoSap.DataDeLancamento;
            payments.TaxDate = contaAPagarBoletoSap.DataDeLancamento;
            payments.DueDate = contaAPagarBoletoSap.Pagamento.MeioDePagamento.DataDePagamento;

            // When the parameter is enabled, the posting and tax dates move from the entry date to
            // the payment date.
            if (_parametro != null && _parametro.LancamentoPrevisaoDataPagamento)
            {
                payments.DocDate = contaAPagarBoletoSap.Pagamento.MeioDePagamento.DataDePagamento;
                payments.TaxDate = contaAPagarBoletoSap.Pagamento.MeioDePagamento.DataDePagamento;
            }

            // The branch is set only for a nonzero branch code.
            if (contaAPagarBoletoSap.CodigoDaFilial != 0)
                payments.BPLID = contaAPagarBoletoSap.CodigoDaFilial;

            if (!string.IsNullOrEmpty(contaAPagarBoletoSap.ObervacoesDoDiario))
                payments.JournalRemarks = contaAPagarBoletoSap.ObervacoesDoDiario;
        }

        // With no installments the loop never runs, and only the object and document types are
        // set.
        return payments;
    }

    /// <summary>
    /// Loads the company accounts for the contract's bank code. It matches by `ContaBancariaId`
    /// when one is given, otherwise by agency and account number, and throws when nothing matches.
    /// </summary>
    private ContaBancariaDaEmpresa ObterContaBancariaDaEmpresa(ContratoBancarioDePagamento contrato)
    {
        List<ContaBancariaDaEmpresa> contas
            = _todasAsContasDaEmpresa.ObterTodasPor(new List<string>() { contrato.CodigoDoBanco });

        ContaBancariaDaEmpresa? contaBancariaEmpresa = !string.IsNullOrEmpty(contrato.ContaBancariaId)
            ? contas.FirstOrDefault(x => x.ContaBancariaId == contrato.ContaBancariaId)
            : ObterContaPorAgenciaENumero(contas, contrato);

        return contaBancariaEmpresa
            ?? throw new Exception(
                $"Conta bancária [{ObterContaCompleta(contrato)}], agência [{ObterAgenciaCompleta(contrato)}] do contrato não foi encontrada.");
    }

    private ContaBancariaDaEmpresa ObterContaPorAgenciaENumero(
        List<ContaBancariaDaEmpresa> contasBancarias, ContratoBancarioDePagamento contrato)
    {
        var contaCompleta = ObterContaCompleta(contrato);
        var agenciaCompleta = ObterAgenciaCompleta(contrato);

       
        // Tries the exact formatted match first and only then the match that ignores zeros.
        return ObterContaBancariaEmpresa(contasBancarias, ObterContaCorrespondeAoContratoFormatado(contrato, agenciaCompleta, contaCompleta))
            ?? ObterContaBancariaEmpresa(contasBancarias, ObterContaCorrespondeAoContratoIgnorandoZerosEsquerda(contrato, agenciaCompleta, contaCompleta));
    }

    private static ContaBancariaDaEmpresa? ObterContaBancariaEmpresa(
        List<ContaBancariaDaEmpresa> contasBancarias,
        Func<ContaBancariaDaEmpresa, bool>?
            exepresao)
    {
        // A null predicate or list yields null, which the caller turns into the not-found
        // exception.
        if (exepresao is null || contasBancarias is null)
            return null;

        return contasBancarias
            .FirstOrDefault(exepresao);
    }

    private static Func<ContaBancariaDaEmpresa, bool> ObterContaCorrespondeAoContratoFormatado(
        ContratoBancarioDePagamento contrato, string agenciaCompleta,
        string contaCompleta)
    {
        // Matches when the SAP account number before its hyphen equals the contract account before
        // its hyphen, or when the account stripped of symbols equals the account-plus-digit
        // string. In addition, the agency stripped of symbols, with X replaced by 0, must equal
        // the full agency.
        return x =>
            (x.NumeroDaContaSap.Split('-')[0] == contrato.ContaCorrente.Split('-')[0] || x.NumeroDaConta.RemovaSimbolos() == contaCompleta)
            && x.NumeroDaAgencia.RemovaSimbolos().Replace("X", "0") == agenciaCompleta;
    }

    private static Func<ContaBancariaDaEmpresa, bool> ObterContaCorrespondeAoContratoIgnorandoZerosEsquerda(
        ContratoBancarioDePagamento contrato, string agenciaCompleta, string contaCompleta)
    {
        // Same test with zeros removed: leading zeros only on the SAP account number, but both
        // ends for the account and agency strings, so "0012340".Trim('0') gives "1234".
        return x =>
            (x.NumeroDaContaSap.Split('-')[0].TrimStart('0') == contrato.ContaCorrente.Split('-')[0].TrimStart('0') || x.NumeroDaConta.RemovaSimbolos().Trim('0') == contaCompleta.Trim('0'))
            && x.NumeroDaAgencia.RemovaSimbolos().Replace("X", "0").Trim('0') == agenciaCompleta.Trim('0');
    }

    private static string ObterAgenciaCompleta(ContratoBancarioDePagamento contrato)
    {
        // The digit comes from after the hyphen when there is one, otherwise from `AgenciaDigito`.
        // For example, "0123-X" gives "0123X", which becomes "01230", while "0123" with digit "4"
        // gives "01234".
        var contaDigioAgencia = contrato.Agencia.Contains('-') ? contrato.Agencia.Split('-')[1] : contrato.AgenciaDigito;
        var agenciaCompleta = contrato.Agencia.Split('-')[0] + contaDigioAgencia;
        agenciaCompleta = agenciaCompleta.Replace("X", "0");

        return agenciaCompleta;
    }

    private static string ObterContaCompleta(ContratoBancarioDePagamento contrato)
    {
        // Same rule as the agency but with no X replacement, e.g. "12345-6" gives "123456".
        var contaDigioConta = contrato.ContaCorrente.Contains('-') ? contrato.ContaCorrente.Split('-')[1] : contrato.ContaDigito;
        var contaCompleta = contrato.ContaCorrente.Split('-')[0] + contaDigioConta;

        return contaCompleta;
    }

    private int IncluirContasAPagar(IControleDeTransacao transacao, ContaAPagarBoletoSap contaAPagarBoletoSap,
        ContratoBancarioDePagamento contrato)
    {
        Payments? payments = null;
        try
        {
            ICompany empresaDoSap = transacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);

            // Only these two return codes from `Add` are retried; any other nonzero code throws at
            // once with the company's last error and the partner.
            int[] codigoErroDebloqueioControl = new[] { -2038, -2035 };

            payments = ObterPayment(empresaDoSap, contaAPagarBoletoSap, contrato);
            var retorno = payments.Add();

            if (retorno != 0)
            {
                if (!codigoErroDebloqueioControl.Contains(retorno))
                {
                    throw new Exception($"{empresaDoSap.GetLastErrorCode()} - {empresaDoSap.GetLastErrorDescription()}, Parceiro [ {contaAPagarBoletoSap.CodigoDoParceiro} - {contaAPagarBoletoSap.NomeDoParceiro}] ");
                }

                int numeroDaTentattiva = 0;
                // Up to three retries, 500 ms apart. Each one fetches the company again and
                // rebuilds the payment, and the third failure or any other code throws.
                while (codigoErroDebloqueioControl.Contains(retorno) && numeroDaTentattiva < 3)
                {
                    numeroDaTentattiva++;
                    Thread.Sleep(500);

                    empresaDoSap = transacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);
                    payments = ObterPayment(empresaDoSap, contaAPagarBoletoSap, contrato);
                    retorno = payments.Add();

                    if (retorno == 0)
                        break;

                    if (!codigoErroDebloqueioControl.Contains(retorno) || numeroDaTentattiva == 3)
                    {
                        throw new Exception($"{empresaDoSap.GetLastErrorCode()} - {empresaDoSap.GetLastErrorDescription()}, Parceiro [ {contaAPagarBoletoSap.CodigoDoParceiro} - {contaAPagarBoletoSap.NomeDoParceiro}] ");
                    }
                }
            }


            // The new object key is the number of the added payment, which `GetBoeKey` uses to
            // find the linked bill of exchange.
            int docInfo = empresaDoSap.GetNewObjectKey().To<int>();
            int paymentKey = GetBoeKey(empresaDoSap, docInfo);

            return paymentKey;
        }
        finally
        {
            // Releases the last `Payments` object built, whether the insert succeeded or threw.
            payments.ReleaseCom();
        }
    }

    private int GetBoeKey(ICompany empresaDoSap, int paymentCode)
    {
        // Reads the `BoeKey` of the OBOE row of type 'O' linked to the payment number. The HANA
        // form leaves out the SQL Server `with(nolock)` hint. `paymentCode` is an int, so only
        // digits are interpolated.
        var SelectBOEKEY = _tiposDeConexaoComBancoDeDados.IsHana()
            ? $"SELECT \"BoeKey\" FROM OBOE WHERE \"BoeType\"= 'O' and \"PmntNum\"={paymentCode}"
            : $"SELECT \"BoeKey\" FROM OBOE with(nolock) WHERE \"BoeType\"= 'O' and \"PmntNum\"={paymentCode}";

        return empresaDoSap.SqlExecuteScalar<int>(SelectBOEKEY);
    }

    private static void PreencherDadosDoBoletoSap(ContaAPagarBoletoSap contaAPagarBoletoSap,
        ContratoBancarioDePagamento contrato, Payments payments, Parcela parcela,
        ContaBancariaDaEmpresa contaDaEmpresa)
    {
        // The payment method and remarks are set only when present; remarks are cut to 250
        // characters.
        if (!string.IsNullOrWhiteSpace(contaAPagarBoletoSap.FormaDePagamentoDoBoleto))
            payments.BillOfExchange.PaymentMethodCode = contaAPagarBoletoSap.FormaDePagamentoDoBoleto;

        if (!string.IsNullOrEmpty(contaAPagarBoletoSap.Observacoes))
        {
            payments.BillOfExchange.Remarks = contaAPagarBoletoSap.Observacoes.MaxLength(250);
        }

        // Bank country, code and account come from the company account matched to the contract,
        // and the address is cleared.
        payments.BillOfExchange.BPBankCountry = contaDaEmpresa.CodigoDoPais;
        payments.BillOfExchange.BPBankCode = contaDaEmpresa.CodigoDoBanco;
        payments.BillOfExchange.BPBankAct = contaDaEmpresa.NumeroDaContaSap;
        payments.Address = string.Empty;

        // For each known type, a mismatched payment-type object returns early, skipping the due
        // date and `BillOfExchangeAmount`. The type's restricted project is set first and is then
        // overridden by the installment project when the contract asks for it. An unknown type
        // throws.
        switch (contaAPagarBoletoSap.Pagamento.MeioDePagamento.TipoDePagamento)
        {
            case TiposDeMeioPagamento.Transferencia:
            case TiposDeMeioPagamento.PixTransferencia:
                if (contaAPagarBoletoSap.Pagamento.MeioDePagamento is not MeioDePagamentoTransferencia m)
                    return;

                payments.BillOfExchange.BillOfExchangeDueDate = m.DataDePagamento;
                if (m.RestrigirProjeto)
                {
                    payments.ProjectCode = m.Projeto;
                }

                if (contrato.AtribuirProjetoDocumentoPagamento)
                    payments.ProjectCode = parcela.Projeto;
                break;
            case TiposDeMeioPagamento.Boleto:
            case TiposDeMeioPagamento.BoletoDeArrecadacao:

                if (contaAPagarBoletoSap.Pagamento.MeioDePagamento is not MeioDePagamentoBoleto b)
                    return;

                if (b.RestrigirProjeto)
                {
                    payments.ProjectCode = b.Projeto;
                }

                if (contrato.AtribuirProjetoDocumentoPagamento)
                    payments.ProjectCode = parcela.Projeto;


                payments.BillOfExchange.BillOfExchangeDueDate = b.DataDePagamento;
                break;
            case TiposDeMeioPagamento.PixQrCode:

                if (contaAPagarBoletoSap.Pagamento.MeioDePagamento is not MeioDePagamentoPixQrCode p)
                    return;

                if (p.RestrigirProjeto)
                {
                    payments.ProjectCode = p.Projeto;
                }

                if (contrato.AtribuirProjetoDocumentoPagamento)
                    payments.ProjectCode = parcela.Projeto;

                payments.BillOfExchange.BillOfExchangeDueDate = p.DataDePagamento;
                break;
            case TiposDeMeioPagamento.TributoSemCodigoDeBarras:

                if (contaAPagarBoletoSap.Pagamento.MeioDePagamento is not MeioDePagamentoTributoSemCodigoDeBarra i)
                    return;

                if (i.RestrigirProjeto)
                {
                    payments.ProjectCode = i.Projeto;
                }

                if (contrato.AtribuirProjetoDocumentoPagamento)
                    payments.ProjectCode = parcela.Projeto;

                payments.BillOfExchange.BillOfExchangeDueDate = i.DataDePagamento;
                break;
            case TiposDeMeioPagamento.OrdemDePagamentoADisposicao:
                if (contaAPagarBoletoSap.Pagamento.MeioDePagamento is not MeioDePagamentoOrdemDePagamentoADisposicao od)
                    return;

                if (od.RestrigirProjeto)
                {
                    payments.ProjectCode = od.Projeto;
                }

                if (contrato.AtribuirProjetoDocumentoPagamento)
                    payments.ProjectCode = parcela.Projeto;

                payments.BillOfExchange.BillOfExchangeDueDate = od.DataDePagamento;
                break;
            default:
                throw new Exception(
                    $"Tipo de Pagamento não implementado!");
        }


        // The amount is the sum of `TotalDoPagamento` over all installments, not just the current
        // one, so repeating it per installment gives the same total.
        payments.BillOfExchangeAmount =
            (double)contaAPagarBoletoSap.Parcelas.Sum(c => c.TotalDoPagamento);
    }

    /// <summary>
    /// Returns silently when no payment has the given key, leaving the transaction without
    /// `Complete`. A failed cancel throws with the company's last error code and description.
    /// </summary>
    public void Cancelar(int contaPagarId, EmpresaLocal empresaLocal = null)
    {
        using (IControleDeTransacao transacao = _controleDeTransacao.Crie())
        {
            ICompany empresaDoSap = transacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);

            Payments payments = (Payments)empresaDoSap.GetBusinessObject(BoObjectTypes.oVendorPayments);

            if (payments == null)
                throw new Exception("Não foi possivel criar o objeto para o contas a Pagar");

            if (!payments.GetByKey(contaPagarId))
                return;

            if (payments.Cancel() != 0)
                throw new Exception(
                    "{0} - {1}\n{2}".Fmt(empresaDoSap.GetLastErrorCode(), empresaDoSap.GetLastErrorDescription(),
                        "Processo: Cancelamento de Contas a Pagar"));

            // Runs after the cancel succeeds and before `Complete`.
            FinalizarTransasaoCompanySeNecessario(empresaDoSap);

            transacao.Complete();
        }
    }

    private void FinalizarTransasaoCompanySeNecessario(ICompany company)
    {
        // Nothing is done when the company is the connected database; otherwise any open company
        // transaction is committed.
        if (company.CompanyDB == _empresaDoSapConectada.CompanyDb)
            return;

        if (company.InTransaction)
            company.EndTransaction(BoWfTransOpt.wf_Commit);
    }
}
