/*
 * Reads, creates, updates and cancels SAP Business One vendor payments (table OVPM, DI API object
 * oVendorPayments) for the domain type ContaPagar. The single-id lookup runs hand-written SQL
 * through the DI API company. The list lookup goes through Linq2Db, using the column mapping built
 * in DefinirExtrutura, and that mapping depends on the SAP version flag read once in the
 * constructor. Writes fill a Payments object from XML produced by ConversaoContasAPagarEmXml,
 * inside a transaction created by IControleDeTransacao, and complete it only on success. After a
 * payment is added with a positive ItemDeFormulario, its journal entry is reloaded and rewritten
 * through ITodosOsLancamentoContabilDoSap, setting form items and cost centres on the lines.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar
{
    /// <summary>
    /// Inherits Executar and ObterTabela from Repositorio; the list overload of ObterPor uses them,
    /// while every other method talks to the DI API company directly.
    /// </summary>
    public class TodosOsContaPagarDoSap : Repositorio<Dominio.Sbo.ContasPagar.ContaPagar>, ITodosOsContaPagarDoSap
    {
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;
        private readonly ITodosOsLancamentoContabilDoSap _todosOsLancamentoContabilDoSap;
        private readonly ConversaoContasAPagarEmXml _conversaoContasAPagarEmXml;
        /// <summary>
        /// Passed as the second argument to Browser.ReadXml when loading a payment from XML, in
        /// both IncluirContaAPagar and Atualizar.
        /// </summary>
        private const int NumeroZero = 0;
        private readonly ITodosSboVersion _todosSboVersion;
        private readonly ITodasAsContaContabilDoSap _todasAsContaContabilDoSap;
        /// <summary>
        /// Chooses between the two mappings in DefinirExtrutura; the single-id ObterPor asks
        /// _todosSboVersion again instead of using this field.
        /// </summary>
        private readonly bool _ehSap10OuSuperior;

        public TodosOsContaPagarDoSap(IEmpresaDoSapConectada empresaDoSapConectada,
                                               IControleDeTransacao controleDeTransacao,
                                               IUsuarioConectado usuarioConectado,
                                               ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados,
                                               ITodosOsLancamentoContabilDoSap todosOsLancamentoContabilDoSap, 
                                               ConversaoContasAPagarEmXml conversaoContasAPagarEmXml, 
                                               ITodosSboVersion todosSboVersion, 
                                               ITodasAsContaContabilDoSap todasAsContaContabilDoSap, 
                                               MapeamentoCache mapeamentoCache)
            : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaDoSapConectada = empresaDoSapConectada;
            _controleDeTransacao = controleDeTransacao;
            _usuarioConectado = usuarioConectado;
            _tiposDeConexaoComBancoDeDados = tiposDeConexaoComBancoDeDados;
            _todosOsLancamentoContabilDoSap = todosOsLancamentoContabilDoSap;
            _conversaoContasAPagarEmXml = conversaoContasAPagarEmXml;
            _todosSboVersion = todosSboVersion;
            _todasAsContaContabilDoSap = todasAsContaContabilDoSap;
            // Evaluated once here, so the mapping choice stays fixed for the lifetime of the
            // instance.
            _ehSap10OuSuperior = _todosSboVersion.EhSap10OuSuperior();
        }

        /// <summary>
        /// The two branches are identical except for AnexoId: on SAP 10 or later it maps to
        /// AtcEntry, otherwise it is ignored. Error fields and the collection-like properties are
        /// never read from the table. Both ContaContabil and ContaContabilDinheiro are read from
        /// the same CashAcct column.
        /// </summary>
        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
            if (_ehSap10OuSuperior)
            {
                fluentMappingBuilder.Entity<Dominio.Sbo.ContasPagar.ContaPagar>()
                    .Ignore(c => c.TipoDeObjeto)
                    .Ignore(c => c.MensagemExcessao)
                    .Ignore(c => c.CodigoDoErro)
                    .Ignore(c => c.Parcelas)
                    .Ignore(c => c.Cheques)
                    .Ignore(c => c.Boleto)
                    .Ignore(c => c.Transferencia)
                    .Ignore(c => c.ItemDeFormulario)
                    .Property(c => c.NumeroInterno).HasColumnName("DocEntry")
                    .Property(c => c.NumeroDocumento).HasColumnName("DocNum")
                    .Property(c => c.TipoDocumento).HasColumnName("ObjType")
                    .Property(c => c.CodigoDoParceiro).HasColumnName("CardCode")
                    .Property(c => c.NomeDoParceiro).HasColumnName("CardName")
                    .Property(c => c.CodigoDaFilial).HasColumnName("BPLId")
                    .Property(c => c.DataDeLancamento).HasColumnName("DocDate")
                    .Property(c => c.DataDoDocumento).HasColumnName("TaxDate")
                    .Property(c => c.DataDeVencimento).HasColumnName("DocDueDate")
                    .Property(c => c.ObervacoesDoDiario).HasColumnName("JrnlMemo")
                    .Property(c => c.ContaContabilDinheiro).HasColumnName("CashAcct")
                    .Property(c => c.ValorPagamentoDinheiro).HasColumnName("CashSum")
                    .Property(c => c.ValorTotal).HasColumnName("DocTotal")
                    .Property(c => c.Projeto).HasColumnName("PrjCode")
                    .Property(c => c.ContaContabil).HasColumnName("CashAcct")
                    .Property(c => c.TransacaoId).HasColumnName("TransId")
                    .Property(c => c.Moeda).HasColumnName("DocCurr")
                    .Property(c => c.TaxaMoeda).HasColumnName("DocRate")
                    .Property(c => c.AnexoId).HasColumnName("AtcEntry");
            }
            else
            {
                fluentMappingBuilder.Entity<Dominio.Sbo.ContasPagar.ContaPagar>()
                    .Ignore(c => c.TipoDeObjeto)
                    .Ignore(c => c.MensagemExcessao)
                    .Ignore(c => c.CodigoDoErro)
                    .Ignore(c => c.AnexoId)
                    .Ignore(c => c.Parcelas)
                    .Ignore(c => c.Cheques)
                    .Ignore(c => c.Boleto)
                    .Ignore(c => c.Transferencia)
                    .Ignore(c => c.ItemDeFormulario)
                    .Property(c => c.NumeroInterno).HasColumnName("DocEntry")
                    .Property(c => c.NumeroDocumento).HasColumnName("DocNum")
                    .Property(c => c.TipoDocumento).HasColumnName("ObjType")
                    .Property(c => c.CodigoDoParceiro).HasColumnName("CardCode")
                    .Property(c => c.NomeDoParceiro).HasColumnName("CardName")
                    .Property(c => c.CodigoDaFilial).HasColumnName("BPLId")
                    .Property(c => c.DataDeLancamento).HasColumnName("DocDate")
                    .Property(c => c.DataDoDocumento).HasColumnName("TaxDate")
                    .Property(c => c.DataDeVencimento).HasColumnName("DocDueDate")
                    .Property(c => c.ObervacoesDoDiario).HasColumnName("JrnlMemo")
                    .Property(c => c.ContaContabilDinheiro).HasColumnName("CashAcct")
                    .Property(c => c.ValorPagamentoDinheiro).HasColumnName("CashSum")
                    .Property(c => c.ValorTotal).HasColumnName("DocTotal")
                    .Property(c => c.Projeto).HasColumnName("PrjCode")
                    .Property(c => c.ContaContabil).HasColumnName("CashAcct")
                    .Property(c => c.TransacaoId).HasColumnName("TransId")
                    .Property(c => c.Moeda).HasColumnName("DocCurr")
                    .Property(c => c.TaxaMoeda).HasColumnName("DocRate");
            }
        }

        /// <summary>
        /// Returns null when no OVPM row has the given DocEntry, because FirstOrDefault is used on
        /// the SqlExecute result.
        /// </summary>
        public Dominio.Sbo.ContasPagar.ContaPagar ObterPor(int contaPagarId, EmpresaLocal empresaLocal = null)
        {
            Dominio.Sbo.ContasPagar.ContaPagar contaPagar;
            using (IControleDeTransacao transacao = _controleDeTransacao.Crie())
            {
                SAPbobsCOM.ICompany empresa = transacao.Company<SAPbobsCOM.ICompany>(_empresaDoSapConectada, _usuarioConectado);
                // On HANA the name stays "X" and the FROM clause becomes "X"."OVPM"
                // (schema.table). On other servers a dot is appended, giving "X".."OVPM"
                // (database, default schema, table), and the with(nolock) table hint is added.
                string companyDb = $"\"{empresa.CompanyDB}\"";
                string with = " ";
                if (!_tiposDeConexaoComBancoDeDados.IsHana())
                {
                    companyDb = $"{companyDb}.";
                    with = " with(nolock) ";
                }

                // AtcEntry is selected only where the column is mapped, matching the SAP 10 branch
                // of DefinirExtrutura.
                var incluirAnexos = _todosSboVersion.EhSap10OuSuperior() ? "\"AtcEntry\" as \"AnexoId\", " : string.Empty;

                // DocDate is aliased to DataDeLancamento and TaxDate to DataDoDocumento, matching
                // the fluent mapping, so this overload and the list overload return the
                // two dates alike.
                var sql =
                    $"SELECT " +
                    $"\"DocEntry\" as \"NumeroInterno\", " +
                    $"\"DocNum\" as \"NumeroDocumento\", " +
                    $"\"ObjType\" as \"TipoDocumento\", " +
                    $"\"TransId\" as \"TransacaoId\", " +
                    $"\"DocDate\" as \"DataDeLancamento\", " +
                    $"\"DocDueDate\" as \"DataDeVencimento\", " +
                    $"\"TaxDate\" as \"DataDoDocumento\", " +
                    $"\"CardCode\" as \"CodigoDoParceiro\", " +
                    $"\"CardName\" as \"NomeDoParceiro\", " +
                    $"\"CashSum\" as \"ValorPagamentoDinheiro\", " +
                    $"\"DocTotal\" as \"ValorTotal\", " +
                    $"\"BPLId\" as \"CodigoDaFilial\", " +
                    $"\"CashAcct\" as \"ContaContabil\" ," +
                    $"\"CashAcct\" as \"ContaContabilDinheiro\" ," +
                    $"{incluirAnexos}" +
                    $"\"JrnlMemo\"  as \"ObervacoesDoDiario\"" +
                    $"FROM {companyDb}.\"OVPM\" {with} " +
                    $"Where \"DocEntry\" = {contaPagarId}";
            
                // SqlExecute fills ContaPagar from the column aliases, so each alias must match a
                // property name exactly.
                contaPagar = empresa.SqlExecute<Dominio.Sbo.ContasPagar.ContaPagar>(sql).FirstOrDefault();

                // The company returned by the transaction can point at another database than the
                // connected one; in that case its transaction is ended with a rollback. This read
                // wrote nothing, so the rollback only closes the transaction.
                if (empresa.CompanyDB != _empresaDoSapConectada.CompanyDb)
                {
                    empresa.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
                }
            }
            return contaPagar;
        }

        /// <summary>
        /// Uses empresaLocal's BancoDeDados when given, otherwise the connected company's database.
        /// Ids with no matching DocEntry are simply absent from the result, so the list can be
        /// shorter than contaPagarIds.
        /// </summary>
        public List<Dominio.Sbo.ContasPagar.ContaPagar> ObterPor(List<int> contaPagarIds, EmpresaLocal empresaLocal = null)
        {
            var empresa = empresaLocal?.BancoDeDados ?? _empresaDoSapConectada.CompanyDb;

            return Executar(empresa, db =>
            {
                var query = from contaPagar in ObterTabela(db)
                                    .Where(x => contaPagarIds.Contains(x.NumeroInterno))
                            select contaPagar;

                return query.ToList();

            });
        }

        /// <summary>
        /// The order matters. The payment is added and its transaction completed first, and only
        /// then is the journal entry adjusted. The adjustment rereads the payment by NumeroInterno
        /// in separate transactions, so it needs the key assigned here. If IncluirContaAPagar
        /// throws, Complete is never reached and the adjustment is skipped.
        /// </summary>
        public void Incluir(Dominio.Sbo.ContasPagar.ContaPagar contaPagar, EmpresaLocal empresaLocal = null)
        {
            using (IControleDeTransacao transacao = _controleDeTransacao.Crie())
            {
                SAPbobsCOM.ICompany sapBoCompany = IncluirContaAPagar(contaPagar, transacao, _empresaDoSapConectada);
                // GetNewObjectKey returns, as a string, the key of the object the Add call just
                // created on this company.
                var documentNumber = sapBoCompany.GetNewObjectKey();

                // Both numbers receive the same key, converted with To<int>;
                // AtualizarItemFormularioLcmCasoNecessario relies on NumeroInterno.
                contaPagar.NumeroDocumento = documentNumber.To<int>();
                contaPagar.NumeroInterno = documentNumber.To<int>();

                transacao.Complete();
            }

            AtualizarItemFormularioLcmCasoNecessario(contaPagar, empresaLocal);
        }

        /// <summary>
        /// Does nothing for a null payment or an ItemDeFormulario of zero or less. It rereads the
        /// payment to get its TransId and loads that journal entry. It fetches the
        /// chart-of-accounts rows for every account and counterpart account on its lines, edits a
        /// copy of the entry, and hands the copy and the original to Atualizar.
        /// </summary>
        private void AtualizarItemFormularioLcmCasoNecessario(Dominio.Sbo.ContasPagar.ContaPagar contaAPagar, EmpresaLocal empresaLocal)
        {
            if (contaAPagar == null || contaAPagar.ItemDeFormulario <= 0) return;

            // Needed because the caller's object lacks TransacaoId; a payment not found here
            // yields null, and the next line then throws NullReferenceException.
            var contaPagar = ObterPor(contaAPagar.NumeroInterno, empresaLocal);
            var lancamento = _todosOsLancamentoContabilDoSap.ObterPor(contaPagar.TransacaoId, true, empresaLocal);
            var contasContabeis = lancamento.Linhas.Select(x => x.ContaContabil).ToList();
            // Counterpart accounts are appended, so a code can appear twice in contasContabeis.
            contasContabeis.AddRange(lancamento.Linhas.Select(x => x.ContaContrapartida));
            var contasContabilDoSaps = _todasAsContaContabilDoSap.ObterPor(contasContabeis);
            
            // The entry is copied so the unmodified original can be passed to Atualizar as the
            // prior state.
            var lancamentoAtualizado = lancamento.Copy2();

            lancamentoAtualizado.Linhas.ForEach(l =>
            {
                // Example: a line on an account whose row has EhReleventeFluxoCaixa true gets the
                // payment's ItemDeFormulario; a line whose account was not found or is not
                // cash-flow relevant keeps its form item.
                var contaContabilDoSap = contasContabilDoSaps.FirstOrDefault(x => x.Codigo == l.ContaContabil);
                if (contaContabilDoSap != null && contaContabilDoSap.EhReleventeFluxoCaixa)
                {
                    l.ItemDeFormularioPadrao = contaAPagar.ItemDeFormulario;
                }

                // Matches lines to installments by DocumentoId; Parcelas must be non-null here. A
                // matched line takes cost centres 1 to 5 from Dimensao1 to Dimensao5, while
                // unmatched lines keep theirs.
                var parcela = contaAPagar.Parcelas.FirstOrDefault(p => p.DocumentoId == l.DocumentoId);
                if (parcela != null)
                {
                    l.CentroDeCusto = parcela.Dimensao1;
                    l.CentroDeCusto2 = parcela.Dimensao2;
                    l.CentroDeCusto3 = parcela.Dimensao3;
                    l.CentroDeCusto4 = parcela.Dimensao4;
                    l.CentroDeCusto5 = parcela.Dimensao5;
                }
            });

            _todosOsLancamentoContabilDoSap.Atualizar(lancamentoAtualizado, lancamento, empresaLocal);
        }

        /// <summary>
        /// ObterXml receives null as the previous state because the payment is new. Add returns 0
        /// on success, and the company is returned so the caller can read GetNewObjectKey from it.
        /// On failure the error code and a "code-description" message are stored on contaPagar
        /// before throwing, so the caller can read them after catching.
        /// </summary>
        private SAPbobsCOM.ICompany IncluirContaAPagar(Dominio.Sbo.ContasPagar.ContaPagar contaPagar,
                                                      IControleDeTransacao transacao,
                                                      IEmpresaDoSapConectada empresaDoSapConectada)
        {
            SAPbobsCOM.ICompany sapBoCompany = transacao.Company<SAPbobsCOM.ICompany>(empresaDoSapConectada, _usuarioConectado);
            var payments = (SAPbobsCOM.Payments)sapBoCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oVendorPayments);
            string xml = _conversaoContasAPagarEmXml.ObterXml(contaPagar, null);
            payments.Browser.ReadXml(xml, NumeroZero);
            if (payments.Add() == 0) return sapBoCompany;
            contaPagar.CodigoDoErro = sapBoCompany.GetLastErrorCode();
            var mensagemExcessao = "{0}-{1}".Fmt(contaPagar.CodigoDoErro, sapBoCompany.GetLastErrorDescription());
            contaPagar.MensagemExcessao = mensagemExcessao;
            throw new Exception(mensagemExcessao);
        }

        /// <summary>
        /// The old journal entry is read before the transaction opens, always with a null
        /// empresaLocal. Its Historico then replaces the incoming ObervacoesDoDiario, so the
        /// journal memo sent to SAP stays as it was.
        /// </summary>
        public void Atualizar(Dominio.Sbo.ContasPagar.ContaPagar contaPagar, EmpresaLocal empresaLocal = null)
        {
            var lancamentoContabilAntigo = _todosOsLancamentoContabilDoSap.ObterPor(contaPagar.TransacaoId, true, null);
            using (IControleDeTransacao transacao = _controleDeTransacao.Crie())
            {
                SAPbobsCOM.ICompany sapBoCompany = transacao.Company<SAPbobsCOM.ICompany>(_empresaDoSapConectada, _usuarioConectado);
                var pagamento = (SAPbobsCOM.Payments)sapBoCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oVendorPayments);
                Dominio.Sbo.ContasPagar.ContaPagar contaPagarAntiga;

                // A missing DocEntry rolls back and throws instead of creating a new payment.
                if (pagamento.GetByKey(contaPagar.NumeroInterno))
                {
                    contaPagarAntiga = ConverPagamentoEmSboContaAPagar(pagamento);
                    contaPagar.ObervacoesDoDiario = lancamentoContabilAntigo.Historico;
                }
                else
                {
                    transacao.RollBack();
                    throw new Exception($"Documento {contaPagar.NumeroInterno} não encontrado no Sap!");
                }

                // The previous state passed to ObterXml carries only DocEntry and JournalRemarks,
                // built by ConverPagamentoEmSboContaAPagar.
                var xml = _conversaoContasAPagarEmXml.ObterXml(contaPagar, contaPagarAntiga);
                pagamento.Browser.ReadXml(xml, NumeroZero);
                // Update returns 0 on success; any other value rolls back and throws "code -
                // description" taken from the company's last error.
                if (pagamento.Update() != 0)
                {
                    transacao.RollBack();
                    throw new Exception("{0} - {1}".Fmt(sapBoCompany.GetLastErrorCode(), sapBoCompany.GetLastErrorDescription()));
                }

                transacao.Complete();
            }
        }

        /// <summary>
        /// Copies only the key and journal remarks, the two fields Atualizar needs as the old state
        /// for ObterXml.
        /// </summary>
        private Dominio.Sbo.ContasPagar.ContaPagar ConverPagamentoEmSboContaAPagar(SAPbobsCOM.Payments payments)
        {
            return new Dominio.Sbo.ContasPagar.ContaPagar
            {
                NumeroInterno = payments.DocEntry,
                ObervacoesDoDiario = payments.JournalRemarks
            };
        }

        /// <summary>
        /// Cancels the payment found by NumeroInterno. A payment that is not found is left alone
        /// without error, and a failed Cancel throws the SAP error plus a process label. The
        /// transaction is completed only after a successful cancel.
        /// </summary>
        public void Cancelar(Dominio.Sbo.ContasPagar.ContaPagar contaPagar, EmpresaLocal empresaLocal = null)
        {
            using (IControleDeTransacao transacao = _controleDeTransacao.Crie())
            {
                SAPbobsCOM.ICompany sapBoCompany = transacao.Company<SAPbobsCOM.ICompany>(_empresaDoSapConectada, _usuarioConectado);
                var payment = (SAPbobsCOM.Payments)sapBoCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oVendorPayments);
                if (payment == null)
                    throw new Exception(@"Não foi possivel criar o objeto para o contas a Pagar");
                // Returning here leaves the using block without Complete, so nothing is committed
                // for a missing payment.
                if (!payment.GetByKey(contaPagar.NumeroInterno)) return;
                if (payment.Cancel() != 0)
                    throw new Exception("{0} - {1}\n{2}".Fmt(sapBoCompany.GetLastErrorCode(),
                        sapBoCompany.GetLastErrorDescription(),
                        "Processo: Cancelamento de Contas a Pagar"));
                transacao.Complete();
            }
        }
    }
}
