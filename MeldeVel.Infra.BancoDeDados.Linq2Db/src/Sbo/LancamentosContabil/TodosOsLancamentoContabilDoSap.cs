/*
 * Reads, adds, updates and cancels SAP Business One journal entries stored in table OJDT. A single
 * entry is read with a hand-built SQL string run through the connected company object, and its
 * lines can then be filled in from the line repository. Batches are read through the linq2db
 * mapping built in DefinirExtrutura, against either the given local company database or the
 * connected one. Writes convert the entry to XML, load it into a JournalEntries DI API object and
 * call Add, Update or Cancel inside a transaction scope. The scope is completed only after the SAP
 * call returns success. The SAP version decides whether the attachment column AtcEntry is mapped
 * and selected.
 */
using SAPbobsCOM;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Templates;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil
{
    public class TodosOsLancamentoContabilDoSap : Repositorio<Dominio.Sbo.LancamentosContabil.LancamentoContabil>, ITodosOsLancamentoContabilDoSap, IComCampoDeUsuario
    {
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly ConversaoDeLancamentoContabilEmXml _conversaoDeLancamentoContabilEmXml;
        private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;
        private readonly TodosOsLancamentoContabilLinhaDoSap _todosOsLancamentoContabilLinhaDoSap;
        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
        private const string NomeDaTabela = "OJDT";
        /// <summary>
        /// Static, so every constructor call overwrites it for all instances; the static
        /// ObterQueryLancamento takes its version check from here.
        /// </summary>
        private static ITodosSboVersion _todosSboVersion;
        /// <summary>
        /// Evaluated once per instance in the constructor and used only by DefinirExtrutura to
        /// choose between the two mappings.
        /// </summary>
        private readonly bool _ehSap10OuSuperior;

        public TodosOsLancamentoContabilDoSap(IEmpresaDoSapConectada empresaDoSapConectada, IControleDeTransacao controleDeTransacao,
            IUsuarioConectado usuarioConectado, ConversaoDeLancamentoContabilEmXml conversaoDeLancamentoContabilEmXml,
            ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados, TodosOsLancamentoContabilLinhaDoSap todosOsLancamentoContabilLinhaDoSap, 
            ITodasAsTemplateDeString todasAsTemplateDeString, ITodosSboVersion todasAsVersoesDoSap, BancoDeDados.MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaDoSapConectada = empresaDoSapConectada;
            _controleDeTransacao = controleDeTransacao;
            _usuarioConectado = usuarioConectado;
            _conversaoDeLancamentoContabilEmXml = conversaoDeLancamentoContabilEmXml;
            _tiposDeConexaoComBancoDeDados = tiposDeConexaoComBancoDeDados;
            _todosOsLancamentoContabilLinhaDoSap = todosOsLancamentoContabilLinhaDoSap;
            _todasAsTemplateDeString = todasAsTemplateDeString;
            _todosSboVersion = todasAsVersoesDoSap;
            _ehSap10OuSuperior = _todosSboVersion.EhSap10OuSuperior();
        }

        /// <summary>
        /// Both branches map the same columns except AtcEntry, which is bound to AnexoId only on
        /// version 10 or higher. Linhas and CamposDeUsuario are ignored because they are not OJDT
        /// columns: lines come from the line repository and user fields from ComCamposDeUsuarios.
        /// DataLancamento and DataReferencia both read RefDate, so they always hold the same value.
        /// </summary>
        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
            if (_ehSap10OuSuperior)
            {
                fluentMappingBuilder.Entity<Dominio.Sbo.LancamentosContabil.LancamentoContabil>()
                    .Ignore(l => l.Linhas)
                    .Ignore(l => l.CamposDeUsuario)
                    .Property(l => l.TransacaoId).HasColumnName("TransId")
                    .Property(l => l.TipoObjeto).HasColumnName("ObjType")
                    .Property(l => l.Numero).HasColumnName("Number")
                    .Property(l => l.DataLancamento).HasColumnName("RefDate")
                    .Property(l => l.DataDocumento).HasColumnName("TaxDate")
                    .Property(l => l.DataReferencia).HasColumnName("RefDate")
                    .Property(l => l.DataVencimento).HasColumnName("DueDate")
                    .Property(l => l.Referencia).HasColumnName("BaseRef")
                    .Property(l => l.Ref1Lancamento).HasColumnName("Ref1")
                    .Property(l => l.Historico).HasColumnName("Memo")
                    .Property(l => l.TipoDocumento).HasColumnName("TransType")
                    .Property(l => l.DocumentoId).HasColumnName("CreatedBy")
                    .Property(l => l.Total).HasColumnName("LocTotal")
                    .Property(l => l.Projeto).HasColumnName("Project")
                    .Property(l => l.MoedaCodigo).HasColumnName("OrignCurr")
                    .Property(l => l.Status).HasColumnName("BtfStatus")
                    .Property(l => l.DataSource).HasColumnName("DataSource")
                    .Property(x => x.AnexoId).HasColumnName("AtcEntry")
                    .Property(l => l.NumeroLote).HasColumnName("BatchNum")
                    .Property(l => l.NumeroDaFatura).HasColumnName("U_IB_NumeroFaturaDDA")
                    .Property(l => l.TransacaoEstorno).HasColumnName("StornoToTr")
                    .Property(l => l.CodigoTransacao).HasColumnName("TransCode");
            }
            else
            {
                // Below version 10 AnexoId is ignored, so entries read through this mapping keep
                // its default value.
                fluentMappingBuilder.Entity<Dominio.Sbo.LancamentosContabil.LancamentoContabil>()
                    .Ignore(l => l.Linhas)
                    .Ignore(l => l.CamposDeUsuario)
                    .Ignore(l => l.AnexoId)
                    .Property(l => l.TransacaoId).HasColumnName("TransId")
                    .Property(l => l.TipoObjeto).HasColumnName("ObjType")
                    .Property(l => l.Numero).HasColumnName("Number")
                    .Property(l => l.DataLancamento).HasColumnName("RefDate")
                    .Property(l => l.DataDocumento).HasColumnName("TaxDate")
                    .Property(l => l.DataReferencia).HasColumnName("RefDate")
                    .Property(l => l.DataVencimento).HasColumnName("DueDate")
                    .Property(l => l.Referencia).HasColumnName("BaseRef")
                    .Property(l => l.Ref1Lancamento).HasColumnName("Ref1")
                    .Property(l => l.Historico).HasColumnName("Memo")
                    .Property(l => l.TipoDocumento).HasColumnName("TransType")
                    .Property(l => l.DocumentoId).HasColumnName("CreatedBy")
                    .Property(l => l.Total).HasColumnName("LocTotal")
                    .Property(l => l.Projeto).HasColumnName("Project")
                    .Property(l => l.MoedaCodigo).HasColumnName("OrignCurr")
                    .Property(l => l.Status).HasColumnName("BtfStatus")
                    .Property(l => l.DataSource).HasColumnName("DataSource")
                    .Property(l => l.NumeroLote).HasColumnName("BatchNum")
                    .Property(l => l.NumeroDaFatura).HasColumnName("U_IB_NumeroFaturaDDA")
                    .Property(l => l.TransacaoEstorno).HasColumnName("StornoToTr")
                    .Property(l => l.CodigoTransacao).HasColumnName("TransCode");
            }
        }

        /// <summary>
        /// Runs the SQL from ObterQueryLancamento against the connected company's CompanyDb,
        /// whatever empresaLocal is. empresaLocal is only passed on to the line lookup. Returns
        /// null when no row has the given TransId.
        /// </summary>
        public virtual Dominio.Sbo.LancamentosContabil.LancamentoContabil ObterPor(int transacaoId, bool comLinhas = true, EmpresaLocal empresaLocal = null)
        {
            Dominio.Sbo.LancamentosContabil.LancamentoContabil retorno;
            using (var controleDeTransacao = _controleDeTransacao.Crie())
            {
                var company = controleDeTransacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);
                // The database name is quoted and, on SQL Server, gets an extra dot. For CompanyDb
                // SBODEMO the FROM clause becomes "SBODEMO".."OJDT" with(nolock) on SQL Server,
                // using the default schema. On HANA it becomes "SBODEMO"."OJDT", with schema.table
                // and no lock hint.
                var companyDbName = "\"" + _empresaDoSapConectada.CompanyDb + "\"";
                var withNoLock = " ";

                if (!_tiposDeConexaoComBancoDeDados.IsHana())
                {
                    companyDbName += ".";
                    withNoLock = " with(nolock) ";
                }

                var query = ObterQueryLancamento(transacaoId, companyDbName, withNoLock);

                // The aliases in the query match the property names, which lets SqlExecute fill
                // the entity. FirstOrDefault yields null when the TransId does not exist.
                retorno = company.SqlExecute<Dominio.Sbo.LancamentosContabil.LancamentoContabil>(query).FirstOrDefault();

                // Skips the second query when lines are not wanted or the header was not found, so
                // a missing entry never gets a Linhas assignment.
                if (!comLinhas || retorno == null)
                    return retorno;

                var todasAsLinhas = _todosOsLancamentoContabilLinhaDoSap.ObterPor(transacaoId, empresaLocal);

                retorno.Linhas = todasAsLinhas;
            }

            return retorno;
        }

        /// <summary>
        /// Batch read through linq2db. Contains is translated into an IN filter on TransId. Lines
        /// and user fields are not loaded, because the mapping ignores them.
        /// </summary>
        public List<Dominio.Sbo.LancamentosContabil.LancamentoContabil> ObterPor(List<int> transacaoIds, EmpresaLocal empresaLocal = null)
        {
            return Executar(empresaLocal?.BancoDeDados ?? _empresaDoSapConectada.CompanyDb, db =>
            {
                var tabela = ObterTabela(db)
                    .Where(s => transacaoIds.Contains(s.TransacaoId));

                var todosLancamentosContabeis = tabela.ToList();

                return todosLancamentosContabeis;
            });

        }

        /// <summary>
        /// Same read as the batch ObterPor, then user fields are attached when any are requested.
        /// camposDeUsuario must not be null, since Any() is called on it directly.
        /// </summary>
        public List<Dominio.Sbo.LancamentosContabil.LancamentoContabil> ObterPorComCampoDeUsuario(List<int> transacaoIds, string[] camposDeUsuario, EmpresaLocal empresaLocal = null)
        {
            return Executar(empresaLocal?.BancoDeDados ?? _empresaDoSapConectada.CompanyDb, db =>
            {
                var tabela = ObterTabela(db)
                    .Where(s => transacaoIds.Contains(s.TransacaoId));

                var todosLancamentosContabeis = tabela.ToList();
                List<Dominio.Sbo.LancamentosContabil.LancamentoContabil> listaComCampoDeUsuario;

                // With an empty field list the plain entries are returned and no extra user-field
                // query is made.
                if (!camposDeUsuario.Any())
                    return todosLancamentosContabeis;

                listaComCampoDeUsuario = new List<Dominio.Sbo.LancamentosContabil.LancamentoContabil>();
                
                // The entries are grouped by TransacaoId, and ComCamposDeUsuarios is called once
                // per group with TransId as the key column of OJDT. The result therefore follows
                // group order, not the order of the database rows.
                todosLancamentosContabeis.GroupBy(d => d.TransacaoId).ToList().ForEach(g =>
                {
                    var todasAdicionacionadasComCamposDeUsuario = g.ToList()
                           .ComCamposDeUsuarios(db, new[] { "TransId" }, camposDeUsuario, _todasAsTemplateDeString, NomeDaTabela);

                  listaComCampoDeUsuario.AddRange(todasAdicionacionadasComCamposDeUsuario);
                });

                return listaComCampoDeUsuario;
            });

        }

        /// <summary>
        /// transacaoId is an int, so it is interpolated as plain digits. For 125 the statement ends
        /// with Where "TransId" = 125. U_IB_NumeroFaturaDDA is not selected here, so entries read
        /// by the single-entry ObterPor leave NumeroDaFatura at its default, unlike the linq2db
        /// reads.
        /// </summary>
        private static string ObterQueryLancamento(int transacaoId, string companyDbName, string withNoLock)
        {
            // Calls the version check again rather than using the cached flag. The fragment ends
            // with a comma and space so that "BatchNum" follows it in valid SQL.
            var selectajusteSap10 = _todosSboVersion.EhSap10OuSuperior() ? $"\"AtcEntry\" as \"AnexoId\", " : string.Empty;
            var query = $"SELECT " +
                        $"\"TransId\" as \"TransacaoId\", " +
                        $"\"ObjType\" as \"TipoObjeto\", " +
                        $"\"Number\" as \"Numero\", " +
                        $"\"RefDate\" as \"DataLancamento\", " +
                        $"\"TaxDate\" as \"DataDocumento\", " +
                        $"\"DueDate\" as \"DataVencimento\", " +
                        $"\"RefDate\" as \"DataReferencia\", " +
                        $"\"BaseRef\" as \"Referencia\", " +
                        $"\"Ref1\" as \"Ref1Lancamento\", " +
                        $"\"Memo\" as \"Historico\", " +
                        $"\"TransType\" as \"TipoDocumento\"," +
                        $"\"CreatedBy\" as \"DocumentoId\", " +
                        $"\"LocTotal\" as \"Total\", " +
                        $"\"Project\" as \"Projeto\"," +
                        $"\"OrignCurr\" as \"MoedaCodigo\", " +
                        $"\"BtfStatus\" as \"Status\"," +
                        $"\"DataSource\" as \"DataSource\"," +
                        $"{selectajusteSap10}" +
                        $"\"BatchNum\" as \"NumeroLote\"," +
                        $"\"StornoToTr\" as \"TransacaoEstorno\"," +
                        $"\"TransCode\" as \"CodigoTransacao\"" +
                        $" FROM {companyDbName}.\"{NomeDaTabela}\" {withNoLock} " +
                        $" Where \"TransId\" = {transacaoId} ";
            return query;
        }

        #region| Métodos |

        /// <summary>
        /// Builds the XML with no stored entry and the flag false, then loads it into a fresh
        /// JournalEntries object and adds it. On success the new TransId is returned; any failure
        /// throws before Complete, so the scope is left uncompleted.
        /// </summary>
        public virtual int Incluir(Dominio.Sbo.LancamentosContabil.LancamentoContabil lancamento, EmpresaLocal empresaLocal = null)
        {
            using (var controleDeTransacao = _controleDeTransacao.Crie())
            {
                var company = controleDeTransacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);
                var objetoSap = company.GetBusinessObject(BoObjectTypes.oJournalEntries) as JournalEntries;

                if (objetoSap == null)
                    throw new Exception("Não foi possivel criar o objeto para o lancamento contábil");

                var xml = _conversaoDeLancamentoContabilEmXml.ObterXml(lancamento, null, false);

                // The XML must be read before Add, because Add saves whatever the object holds at
                // that moment.
                objetoSap.Browser.ReadXml(xml, 0);

                // Add returns 0 on success. For any other value the company's last error code and
                // description are put into the message as "code - description", followed by the
                // process name on a new line.
                if (objetoSap.Add() != 0)
                    throw new Exception("{0} - {1}\n{2}".Fmt(company.GetLastErrorCode(), company.GetLastErrorDescription(), "Processo: Adição de Lançamento Contábil"));

                // GetNewObjectKey returns the key of the entry just added as a string. It is
                // converted to int here, giving the TransId of the new OJDT row.
                var transacaoId = company.GetNewObjectKey().To<int>();

                controleDeTransacao.Complete();

                return transacaoId;
            }

        }

        /// <summary>
        /// The XML is built from both the changed entry and the stored one, with the flag true. It
        /// is applied on top of the existing SAP entry, which is then saved with Update.
        /// </summary>
        public virtual void Atualizar(Dominio.Sbo.LancamentosContabil.LancamentoContabil lancamento, Dominio.Sbo.LancamentosContabil.LancamentoContabil lancamentoDoBanco, EmpresaLocal empresaLocal = null)
        {
            using (var controleDeTransacao = _controleDeTransacao.Crie())
            {
                var company = controleDeTransacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);
                var objetoSap = company.GetBusinessObject(BoObjectTypes.oJournalEntries) as JournalEntries;

                if (objetoSap == null)
                    throw new Exception("Não foi possivel criar o objeto para o lancamento contábil");

                var xml = _conversaoDeLancamentoContabilEmXml.ObterXml(lancamento, lancamentoDoBanco, true);

                // The existing entry has to be loaded with GetByKey before ReadXml. Otherwise the
                // XML would fill an empty object, and Update would have no entry to save it to. A
                // missing TransId throws before anything is written.
                if (!objetoSap.GetByKey(lancamento.TransacaoId))
                {
                    throw new Exception($"Lançamnto contábil [{lancamento.TransacaoId}] não encontrado,Processo: Adição de Lançamento Contábil");
                }

                objetoSap.Browser.ReadXml(xml, 0);

                // Same error format as Incluir. The process text here also reads "Adição".
                if (objetoSap.Update() != 0)
                    throw new Exception("{0} - {1}\n{2}".Fmt(company.GetLastErrorCode(), company.GetLastErrorDescription(), "Processo: Adição de Lançamento Contábil"));

                controleDeTransacao.Complete();
            }
        }

        /// <summary>
        /// Loads the entry by TransId and cancels it through the DI API.
        /// </summary>
        public virtual void Cancelar(Dominio.Sbo.LancamentosContabil.LancamentoContabil lancamento, EmpresaLocal empresaLocal = null)
        {
            using (var controleDeTransacao = _controleDeTransacao.Crie())
            {
                var company = controleDeTransacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);

                var objetoSap = company.GetBusinessObject(BoObjectTypes.oJournalEntries) as JournalEntries;

                if (objetoSap == null)
                    throw new Exception("Não foi possivel criar o objeto para o lancamento contábil");

                objetoSap.GetByKey(lancamento.TransacaoId);

                // An object with no lines is taken as nothing to cancel: the scope is completed
                // and the method returns without calling Cancel and without raising an error.
                if (objetoSap.Lines.Count == 0)
                {
                    controleDeTransacao.Complete();
                    return;
                }

                // Cancel returns 0 on success. Any other value throws with the last error code and
                // description before Complete is reached.
                if (objetoSap.Cancel() != 0)
                    throw new Exception("{0} - {1}\n{2}".Fmt(company.GetLastErrorCode(), company.GetLastErrorDescription(), "Processo: Cancelamento de Lançamento Contábil"));

                controleDeTransacao.Complete();
            }
        }

        /// <summary>
        /// An entry counts as cancelled when some OJDT row names it in StornoToTr. For example, if
        /// entry 512 reverses entry 500, row 512 has StornoToTr 500, the count for 500 is 1 and the
        /// result is true. Always queries the connected company's CompanyDb.
        /// </summary>
        public bool LancamentoJaCancelado(int trasacaoId)
        {
            var lancamentosCancelados = ExecutarComTabela(_empresaDoSapConectada.CompanyDb, tabela =>
            {
                // Queryable.Count is translated into a SQL COUNT, so only the number comes back,
                // not the rows.
                var qtdLancamentosCancelados = Queryable.Count(tabela, c => c.TransacaoEstorno == trasacaoId);

                return qtdLancamentosCancelados > decimal.Zero;
            });
            return lancamentosCancelados;
        }

        #endregion

        public Dictionary<string, object> CamposDeUsuario { get; set; }
    }
}
