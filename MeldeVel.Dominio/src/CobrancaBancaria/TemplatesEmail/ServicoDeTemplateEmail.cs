/*
 * Stores message templates that are sent by email or WhatsApp. Each template has three child sets:
 * company links, selected boleto statuses and selected collection types. Reads load a template
 * from its repository and fill in every available status and collection type, so callers get the
 * full list with flags showing which are chosen. Salvar first validates the template. It then
 * writes audit rows by comparing the incoming template with the stored one, and only after that
 * opens a transaction that inserts or updates the template and rewrites its children. Changes to
 * company links are also logged per company, and every log row is stamped with the current
 * database name.
 */
using FluentValidation;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail.Filtros;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.LogsCadastro;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail
{
    public class ServicoDeTemplateEmail : IServicoDeTemplateEmail
    {
        private readonly ITodosOsTemplateEmail _todosOsTemplateEmail;
        /// <summary>
        /// The three filter objects are injected instances. MontarFiltroTemplete sets their
        /// properties on every query and passes them on, so all calls on this service share them.
        /// </summary>
        private readonly IFiltroTemplateEmailPorDataCadastro _filtroTemplateEmailPorDataCadastro;
        private readonly IFiltroTempleteEmailPorIds _filtroTempleteEmailPorIds;
        private readonly IValidator<TemplateEmail> _validatorTemplateEmail;
        private readonly ITodosOsTemplateEmailVinculoEmpresa _todosOsTemplateEmailVinculoEmpresa;
        private readonly ITodosOsTemplateEmailTipoCobranca _todosOsTemplateEmailTipoCobranca;
        private readonly IFiltroTempleteEmailPorInativo _filtroTempleteEmailPorInativo;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly ITodosOsTempleteEmailStatusBoleto _todosOsTempleteEmailStatusBoleto;
        private readonly ITodosOsEnumeradores _todosOsEnumeradores;
        private readonly IEmpresaLocalLogada _empresaLocalLogada;
        private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
        private readonly IServicoLogCadastro _servicoLogCadastro;

        public ServicoDeTemplateEmail(ITodosOsTemplateEmail todosOsTemplateEmail, IFiltroTemplateEmailPorDataCadastro filtroTemplateEmailPorDataCadastro, IFiltroTempleteEmailPorIds filtroTempleteEmailPorIds, IValidator<TemplateEmail> validatorTemplateEmail, ITodosOsTemplateEmailVinculoEmpresa todosOsTemplateEmailVinculoEmpresa, ITodosOsTemplateEmailTipoCobranca todosOsTemplateEmailTipoCobranca, IFiltroTempleteEmailPorInativo filtroTempleteEmailPorInativo, IControleDeTransacao controleDeTransacao, ITodosOsTempleteEmailStatusBoleto todosOsTempleteEmailStatusBoleto, ITodosOsEnumeradores todosOsEnumeradores, IEmpresaLocalLogada empresaLocalLogada, IServicoDeEmpresaLocal servicoDeEmpresaLocal, IBancoDeDadosAddon bancoDeDadosAddon, IServicoLogCadastro servicoLogCadastro)
        {
            _todosOsTemplateEmail = todosOsTemplateEmail;
            _filtroTemplateEmailPorDataCadastro = filtroTemplateEmailPorDataCadastro;
            _filtroTempleteEmailPorIds = filtroTempleteEmailPorIds;
            _validatorTemplateEmail = validatorTemplateEmail;
            _todosOsTemplateEmailVinculoEmpresa = todosOsTemplateEmailVinculoEmpresa;
            _todosOsTemplateEmailTipoCobranca = todosOsTemplateEmailTipoCobranca;
            _filtroTempleteEmailPorInativo = filtroTempleteEmailPorInativo;
            _controleDeTransacao = controleDeTransacao;
            _todosOsTempleteEmailStatusBoleto = todosOsTempleteEmailStatusBoleto;
            _todosOsEnumeradores = todosOsEnumeradores;
            _empresaLocalLogada = empresaLocalLogada;
            _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
            _bancoDeDadosAddon = bancoDeDadosAddon;
            _servicoLogCadastro = servicoLogCadastro;
        }
        
        /// <summary>
        /// Builds the full template. If the repository finds nothing, a blank TemplateEmail is
        /// used, but its children are still loaded by templateId. Loading the statuses can also
        /// write default rows (see ObterStatusBoletos).
        /// </summary>
        public TemplateEmail ObterPor(int templateId)
        {
            var templateEmail = _todosOsTemplateEmail.ObterPor(templateId) ?? new TemplateEmail();
            templateEmail.TemplateEmailVinculoEmpresas = _todosOsTemplateEmailVinculoEmpresa.ObterTodosPor(templateId);
            templateEmail.StatusBoletos = ObterStatusBoletos(templateId);
            templateEmail.TipoCobrancas = ObterTiposDeCobranca(templateId);
            return templateEmail;
        }

        /// <summary>
        /// Returns one entry for every boleto status except Baixado and Cancelado, each with
        /// TemplateId set and Selecionado showing whether the template uses it. If the template has
        /// no stored status rows, the defaults from ObterStatusBoletosPadrao are selected instead.
        /// </summary>
        private List<TemplateEmailStatusBoleto> ObterStatusBoletos(int templateId)
        {
            var templateEmailStatusBoletos = new List<TemplateEmailStatusBoleto>();
            List<TemplateEmailStatusBoleto> templateStatusBoleto = _todosOsTempleteEmailStatusBoleto.ObterTodosPor(templateId);
            // Baixado and Cancelado are never offered, so they can never be selected or saved for
            // a template.
            var statusParaIguinorar = new List<int>() { (int)StatusDeBoletoEnum.Baixado, (int)StatusDeBoletoEnum.Cancelado };
            var todosOsStatus = ObterTodosOsStatusDeBoletoDeCobranca().Where(c => statusParaIguinorar.Contains(c.Key) == false);

            var statusPadraoIds = ObterStatusBoletosPadrao().Select(c => (int)c);

            foreach (var item in todosOsStatus)
            {
                templateEmailStatusBoletos.Add(new TemplateEmailStatusBoleto
                {
                    Selecionado = false,
                    StatusId = item.Key,
                    StatusDesc = item.Value,
                    TemplateId = templateId
                });
            }

            // If nothing is stored, Gerado and Confirmado are marked as selected. Otherwise the
            // entries whose StatusId appears in the stored rows are marked. For example, stored
            // rows for Confirmado alone give a list in which only Confirmado is selected.
            if (templateStatusBoleto.Any() == false)
            {
                templateEmailStatusBoletos.Where(c => statusPadraoIds.Contains(c.StatusId)).ToList().ForEach(c => { c.Selecionado = true; });
                // The defaults are written back only for a template that already has a positive
                // id. A template not yet saved (id 0) gets them only in memory, and Salvar stores
                // them later.
                if (templateId > 0M) _todosOsTempleteEmailStatusBoleto.Adicionar(templateEmailStatusBoletos.Where(c => c.Selecionado).ToList());
            }
            else
                templateEmailStatusBoletos.Where(c => templateStatusBoleto.Select(x => x.StatusId).Contains(c.StatusId)).ToList().ForEach(x => { x.Selecionado = true; });

            return templateEmailStatusBoletos;
        }

        /// <summary>
        /// Starts from the stored collection-type rows as loaded. It then appends, unselected, each
        /// TipoCobrancaEnum value with a nonzero ID that has no stored row, so the result covers
        /// every type exactly once when the stored rows have no duplicates.
        /// </summary>
        private List<TemplateEmailTipoCobranca> ObterTiposDeCobranca(int templateId)
        {
            var tipoCobrancas = _todosOsEnumeradores.ObterTodos<TipoCobrancaEnum>().Where(x => (int)x.ID != 0).ToList();
            var templateEmailTipoCobranca = _todosOsTemplateEmailTipoCobranca.ObterTodos(templateId);
            foreach (var tipoDeCobranca in tipoCobrancas)
            {
                // A type already present in the stored rows is skipped, which keeps the stored row
                // and its Selecionado value.
                if (templateEmailTipoCobranca.Any(x => x.TipoCobrancaId == (int)tipoDeCobranca.ID)) continue;
                templateEmailTipoCobranca.Add(new TemplateEmailTipoCobranca
                {
                    Selecionado = false,
                    TipoCobrancaId = (int)tipoDeCobranca.ID,
                    Descricao = tipoDeCobranca.Description,
                    TemplateId = templateId
                });
            }
            return templateEmailTipoCobranca;
        }

        private List<StatusDeBoletoEnum> ObterStatusBoletosPadrao()
        {
            return new List<StatusDeBoletoEnum>() { StatusDeBoletoEnum.Gerado, StatusDeBoletoEnum.Confirmado };
        }

        private List<KeyValuePair<int, string>> ObterTodosOsStatusDeBoletoDeCobranca()
        {
            return _todosOsEnumeradores.ObterTodos<StatusDeBoletoEnum>().Select(c => new KeyValuePair<int, string>((int)c.ID, c.Description)).ToList();
        }

        public List<TemplateEmail> ObterPor(FiltroTemplateEmail filtrotemplateEmail)
        {
            IFiltroTemplateEmail[] filtros = MontarFiltroTemplete(filtrotemplateEmail);
            return _todosOsTemplateEmail.ObterPor(filtros);
        }

        /// <summary>
        /// Turns the request into repository filters. Only the criteria that were actually set add
        /// a filter, and an empty array is returned when none were set.
        /// </summary>
        private IFiltroTemplateEmail[] MontarFiltroTemplete(FiltroTemplateEmail filtrotemplateEmail)
        {
            List<IFiltroTemplateEmail> filtros = new List<IFiltroTemplateEmail>();

            // Inativo false adds no filter at all. It does not ask for active templates only.
            if (filtrotemplateEmail.Inativo == true)
            {
                _filtroTempleteEmailPorInativo.Inativo = filtrotemplateEmail.Inativo;
                filtros.Add(_filtroTempleteEmailPorInativo);
            }
            if (filtrotemplateEmail.DataCadastroDe != DateTime.MinValue) _filtroTemplateEmailPorDataCadastro.DataDeInicio = filtrotemplateEmail.DataCadastroDe;

            if (filtrotemplateEmail.DataCadastroAte != DateTime.MinValue) _filtroTemplateEmailPorDataCadastro.DataDeTermino = filtrotemplateEmail.DataCadastroAte;

            // A bound left at DateTime.MinValue is treated as unset. The date filter is added when
            // either bound is set, so a range open at one end is allowed, for example only
            // DataCadastroDe.
            if (filtrotemplateEmail.DataCadastroDe != DateTime.MinValue || filtrotemplateEmail.DataCadastroAte != DateTime.MinValue) filtros.Add(_filtroTemplateEmailPorDataCadastro);

            // TemplateIds must not be null, because Any is called on it directly.
            if (filtrotemplateEmail.TemplateIds.Any())
            {
                _filtroTempleteEmailPorIds.TemplateIds = filtrotemplateEmail.TemplateIds;
                filtros.Add(_filtroTempleteEmailPorIds);
            }
            return filtros.ToArray();
        }
        public List<TemplateEmail> ObterTodos()
        {
            return _todosOsTemplateEmail.ObterTodos();
        }
        
        /// <summary>
        /// Deletes the template and its company links, status rows and collection-type rows in one
        /// transaction, using the template's Codigo.
        /// </summary>
        public void Remover(TemplateEmail templateEmail)
        {
            using (IControleDeTransacao transacao = _controleDeTransacao.Crie())
            {
                _todosOsTemplateEmail.DeletarPor(templateEmail.Codigo);
                _todosOsTemplateEmailVinculoEmpresa.RemoverPor(templateEmail.Codigo);
                _todosOsTempleteEmailStatusBoleto.RemoverPor(templateEmail.Codigo);
                _todosOsTemplateEmailTipoCobranca.Remover(templateEmail.Codigo);
                // Complete runs only if all four deletions return without throwing. The
                // transaction is disposed either way when the using block ends.
                transacao.Complete();
            }
        }
        
        public void Salvar(TemplateEmail templateEmail)
        {
            // Picks the FluentValidation rule set by send type: WhatsApp gets its own set and
            // every other type uses the email set. ValidateAndThrow stops the save before anything
            // is logged or written.
            var ruleSet = templateEmail.TipoDeEnvioEnum == TemplateTipoEnvioEnum.WhatsApp ? "SALVAR_TEMPLATE_WHATSAPP" : "SALVAR_TEMPLATE_EMAIL";
            _validatorTemplateEmail.ValidateAndThrow(templateEmail, ruleSet);
            
            // Logging runs before the transaction so that it compares against the data as it is
            // before this save. It also loads the stored template through ObterPor, which may
            // insert default status rows on its own.
            PreencherLogTemplate(templateEmail);

            using (IControleDeTransacao transacao = _controleDeTransacao.Crie())
            {
                // Codigo 0 means a new template, registered now; the id returned by Adicionar is
                // set before the children are saved so they get the new TemplateId.
                if (templateEmail.Codigo == 0M)
                {
                    templateEmail.DataCadastro = DateTime.Now;
                    templateEmail.Codigo = _todosOsTemplateEmail.Adicionar(templateEmail);
                }
                else _todosOsTemplateEmail.Atualizar(templateEmail);

                // Runs after Codigo is known, so the child rows written here point at the template
                // that was just inserted or updated.
                SalvarTemplateEmailVinculoEmprasa(templateEmail);
                transacao.Complete();
            }
        }

        /// <summary>
        /// Updates the company links by comparing Codigo values. Statuses and collection types are
        /// replaced completely: all stored rows are deleted and only the selected ones are
        /// inserted.
        /// </summary>
        private void SalvarTemplateEmailVinculoEmprasa(TemplateEmail templateEmail)
        {
            var novoVinculoEmpresas = templateEmail.TemplateEmailVinculoEmpresas;
            var templateEmailVinculoEmpresaCodigos = novoVinculoEmpresas.Select(c => c.Codigo);
            var vinculoEmpresaDoBanco = _todosOsTemplateEmailVinculoEmpresa.ObterTodosPor(templateEmail.Codigo);
            var templateEmailVinculoEmpresaBancoCodigos = vinculoEmpresaDoBanco.Select(c => c.Codigo);

            // Example: incoming link codes {0, 5} and stored codes {5, 7} give insert {0}, update
            // {5} and delete {7}. Every incoming link whose code is not stored is inserted,
            // including several with the same new code.
            var listaParaIncluirBanco = novoVinculoEmpresas.Where(c => templateEmailVinculoEmpresaBancoCodigos.Contains(c.Codigo) == false).ToList();
            var listaParaAtualizarBanco = novoVinculoEmpresas.Where(c => templateEmailVinculoEmpresaBancoCodigos.Contains(c.Codigo)).ToList();
            var listaParaDeletarBanco = vinculoEmpresaDoBanco.Where(c => templateEmailVinculoEmpresaCodigos.Contains(c.Codigo) == false).ToList();

            if (listaParaIncluirBanco.Any())
            {
                // New links get the template's Codigo first, which matters for a template created
                // earlier in the same Salvar call.
                listaParaIncluirBanco.ForEach(c => c.TemplateId = templateEmail.Codigo);
                _todosOsTemplateEmailVinculoEmpresa.Adicionar(listaParaIncluirBanco);
                
                listaParaIncluirBanco.ForEach(t =>
                {
                    PreencherLogTemplateVinculoEmpresa(templateEmail, t.EmpresaId);
                });
            }

            // Updated links are logged like additions. The whole template's non-default values go
            // into ValorNovo under each linked company.
            if (listaParaAtualizarBanco.Any())
            {
                _todosOsTemplateEmailVinculoEmpresa.Atualizar(listaParaAtualizarBanco);
                
                listaParaAtualizarBanco.ForEach(t =>
                {
                    PreencherLogTemplateVinculoEmpresa(templateEmail, t.EmpresaId);
                });
            }
            
            // Removed links are logged with ehRemover true, which moves the values into
            // ValorAntigo and leaves ValorNovo empty.
            if (listaParaDeletarBanco.Any())
            {
                _todosOsTemplateEmailVinculoEmpresa.RemoverPor(listaParaDeletarBanco.Select(c => c.Codigo).ToList());
                listaParaDeletarBanco.ForEach(t =>
                {
                    PreencherLogTemplateVinculoEmpresa(templateEmail, t.EmpresaId, true);
                });
            }

            // TemplateId is set on every entry before the delete-and-insert, so a new template's
            // rows get its new id. Unselected entries are simply not inserted again.
            templateEmail.StatusBoletos.ForEach(c => c.TemplateId = templateEmail.Codigo);
            _todosOsTempleteEmailStatusBoleto.RemoverPor(templateEmail.Codigo);
            _todosOsTempleteEmailStatusBoleto.Adicionar(templateEmail.StatusBoletos.Where(c => c.Selecionado).ToList());

            templateEmail.TipoCobrancas.ForEach(c => c.TemplateId = templateEmail.Codigo);
            _todosOsTemplateEmailTipoCobranca.Remover(templateEmail.Codigo);
            _todosOsTemplateEmailTipoCobranca.Adicionar(templateEmail.TipoCobrancas.Where(c => c.Selecionado).ToList());
        }

        public List<TemplateEmailVinculoEmpresa> ObterTemplateEmailVinculoEmpresas(int templateId)
        {
            return _todosOsTemplateEmailVinculoEmpresa.ObterTodosPor(templateId);
        }
        
        /// <summary>
        /// Returns the templates linked to one company, active or not. Each template gets only that
        /// company's links rather than all of its links.
        /// </summary>
        public List<TemplateEmail> ObterTemplateEmailPor(int empresaId)
        {
            var templateViculoEmpresa = _todosOsTemplateEmailVinculoEmpresa.ObterPor(empresaId);
            // Grouping by TemplateId gives each template id once, even if a company has several
            // links to the same template.
            var templateEmails = ObterPor(templateViculoEmpresa.GroupBy(c => c.TemplateId).Select(c => c.Key).ToList());
            templateEmails.ForEach(c => c.TemplateEmailVinculoEmpresas = templateViculoEmpresa.Where(x => x.TemplateId == c.Codigo).ToList());
            return templateEmails;
        }

        /// <summary>
        /// Adds one company link and rejects a pair of template and company that already exists,
        /// with a message naming the template id, company id and company name.
        /// </summary>
        public void SalvarTemplateEmailVinculoEmpresa(TemplateEmailVinculoEmpresa templateEmailVinculoEmpresa)
        {
            TemplateEmailVinculoEmpresa template = _todosOsTemplateEmailVinculoEmpresa.ObterPor(templateEmailVinculoEmpresa.EmpresaId, templateEmailVinculoEmpresa.TemplateId);
            if (template != null)
                throw new Exception("Template [" + templateEmailVinculoEmpresa.TemplateId + "] já vínculado a empresa "+ "[" + templateEmailVinculoEmpresa.EmpresaId + "]"+"-" + "["+ templateEmailVinculoEmpresa.EmpresaNome +"]");
            _todosOsTemplateEmailVinculoEmpresa.Adicionar(new List<TemplateEmailVinculoEmpresa>() { templateEmailVinculoEmpresa });
            
            // The lookup runs after the insert, so the template is found through the new link. It
            // is still not found when it is inactive, and then no log is written.
            TemplateEmail templateEmail = ObterTodosVinculoEmpresa().FirstOrDefault(t => t.Codigo == templateEmailVinculoEmpresa.TemplateId);
            PreencherLogTemplateVinculoEmpresa(templateEmail, templateEmailVinculoEmpresa.EmpresaId);
        }

        /// <summary>
        /// Logs a template under a company (class EmpresaLocal, object id of the company). It
        /// compares the template with a blank one, so every property whose value differs from the
        /// default becomes one row. For an addition ValorAntigo is emptied; for a removal the value
        /// is moved into ValorAntigo and ValorNovo is emptied.
        /// </summary>
        private void PreencherLogTemplateVinculoEmpresa(TemplateEmail templateEmail, int codigoEmpresa, bool ehRemover = false)
        {
            // A null template means the template was not found among the active templates with
            // links, so nothing is logged.
            if (templateEmail == null) return;
            List<LogCadastro> listaParaLog = templateEmail.PropriedadePublicaDiferente(new TemplateEmail());
            listaParaLog.ForEach(f =>
            {
                f.Classe = nameof(EmpresaLocal);
                f.Objeto = codigoEmpresa.ToString();
                f.Campo = $"{f.Classe} => TemplateEmail - {f.Campo}";
                f.ValorAntigo = ehRemover ? f.ValorNovo : "";
                f.ValorNovo = ehRemover ? "" : f.ValorNovo;
            });
            
            SalvarLogSeNecessario(listaParaLog);
        }

        /// <summary>
        /// Writes the audit rows for a save. These cover field changes against the stored template,
        /// company links added and removed (matched by Codigo), and per-entry changes to statuses
        /// and collection types.
        /// </summary>
        private void PreencherLogTemplate(TemplateEmail templateEmail)
        {
            if (templateEmail == null) return;
            // ObterPor never returns null, so templateDoBanco is always a loaded or blank template
            // with its children filled in.
            TemplateEmail templateDoBanco = ObterPor(templateEmail.Codigo) ?? new TemplateEmail();
            List<LogCadastro> listaParaLog = templateEmail.PropriedadePublicaDiferente(templateDoBanco);
            
            listaParaLog.ForEach(f =>
            {
                f.Classe = nameof(TemplateEmail);
                f.Objeto = templateEmail.Codigo.ToString();
                f.Campo = $"{f.Classe} => TemplateEmail - {f.Campo}";
                f.ValorAntigo = f.ValorAntigo;
                f.ValorNovo = f.ValorNovo;
            });
            
            SalvarLogSeNecessario(listaParaLog);
            
            // Links whose Codigo is missing from the stored set count as added. Stored links
            // missing from the incoming set count as removed. This mirrors the diff in
            // SalvarTemplateEmailVinculoEmprasa.
            var templateEmailVinculoEmpresaBancoCodigos = templateDoBanco.TemplateEmailVinculoEmpresas.Select(x => x.Codigo);
            var listaParaIncluirBanco = templateEmail.TemplateEmailVinculoEmpresas.Where(c => templateEmailVinculoEmpresaBancoCodigos.Contains(c.Codigo) == false).ToList();
            if (listaParaIncluirBanco.Any()) GerarLogParaEmpresasDaTemplate(listaParaIncluirBanco, templateEmail, false);
            
            var templateEmailVinculoEmpresaCodigos = templateEmail.TemplateEmailVinculoEmpresas.Select(x => x.Codigo);
            var listaParaDeletarBanco = templateDoBanco.TemplateEmailVinculoEmpresas.Where(c => templateEmailVinculoEmpresaCodigos.Contains(c.Codigo) == false).ToList();
            if (listaParaDeletarBanco.Any()) GerarLogParaEmpresasDaTemplate(listaParaDeletarBanco, templateEmail, true);

            // Both helpers read the child lists of the incoming template, so StatusBoletos and
            // TipoCobrancas must not be null there.
            GerarLogParaStatusBoleto(templateEmail, templateDoBanco);
            GerarLogParaTipoDeCobranca(templateEmail, templateDoBanco);
        }
        
        /// <summary>
        /// For each incoming status, finds the stored entry with the same StatusId and logs the
        /// fields that differ, for example a change in Selecionado. The status description is put
        /// into the field name.
        /// </summary>
        private void GerarLogParaStatusBoleto(TemplateEmail templateEmail, TemplateEmail templateDoBanco)
        {
            templateEmail.StatusBoletos.ForEach(status =>
            {
                // When no stored entry matches, null is passed to PropriedadePublicaDiferente.
                TemplateEmailStatusBoleto statusDoBanco = templateDoBanco.StatusBoletos.FirstOrDefault(x => x.StatusId == status.StatusId);
                var listaParaLog = status.PropriedadePublicaDiferente(statusDoBanco);
                if (listaParaLog.Any() == false) return;
                listaParaLog.ForEach(f =>
                {
                    f.Classe = nameof(TemplateEmail);
                    f.Objeto = templateEmail.Codigo.ToString();
                    f.Campo = $"{f.Classe} => TemplateEmail - {status.StatusDesc} - {f.Campo}";
                    f.ValorAntigo = f.ValorAntigo;
                    f.ValorNovo = f.ValorNovo;
                });
                SalvarLogSeNecessario(listaParaLog);
            });
        }

        /// <summary>
        /// Same comparison as for statuses, but matched by TipoCobrancaId, with the type
        /// description put into the field name.
        /// </summary>
        private void GerarLogParaTipoDeCobranca(TemplateEmail templateEmail, TemplateEmail templateDoBanco)
        {
            templateEmail.TipoCobrancas.ForEach(tipoCobrancas =>
            {
                TemplateEmailTipoCobranca tipoDoBanco = templateDoBanco.TipoCobrancas.FirstOrDefault(x => x.TipoCobrancaId == tipoCobrancas.TipoCobrancaId);
                var listaParaLog = tipoCobrancas.PropriedadePublicaDiferente(tipoDoBanco);
                if (listaParaLog.Any() == false) return;
                listaParaLog.ForEach(f =>
                {
                    f.Classe = nameof(TemplateEmail);
                    f.Objeto = templateEmail.Codigo.ToString();
                    f.Campo = $"{f.Classe} => TemplateEmail - {tipoCobrancas.Descricao} - {f.Campo}";
                    f.ValorAntigo = f.ValorAntigo;
                    f.ValorNovo = f.ValorNovo;
                });
                SalvarLogSeNecessario(listaParaLog);
            });
        }

        /// <summary>
        /// Logs each link as its non-default values, compared with a blank link, under the
        /// template's object id. ehRemover decides whether those values appear as old or as new.
        /// </summary>
        private void GerarLogParaEmpresasDaTemplate(List<TemplateEmailVinculoEmpresa> templateEmailVinculoEmpresas, TemplateEmail templateEmail, bool ehRemover = false)
        {
            templateEmailVinculoEmpresas.ForEach(templateEmpresa =>
            {
                List<LogCadastro> listaParaLog = templateEmpresa.PropriedadePublicaDiferente(new TemplateEmailVinculoEmpresa());
                if (listaParaLog.Any() == false) return;
                listaParaLog.ForEach(f =>
                {
                    f.Classe = nameof(TemplateEmail);
                    f.Objeto = templateEmail.Codigo.ToString();
                    f.Campo = $"{f.Classe} => TemplateEmail - {f.Campo}";
                    // Removal puts the current value into ValorAntigo and empties ValorNovo.
                    // Addition does the reverse.
                    f.ValorAntigo = ehRemover ? f.ValorNovo : string.Empty;
                    f.ValorNovo = ehRemover ? string.Empty : f.ValorNovo;
                });
                SalvarLogSeNecessario(listaParaLog);
            });
        }
        
        /// <summary>
        /// Skips the log service call when there is nothing to log.
        /// </summary>
        private void SalvarLogSeNecessario(List<LogCadastro> listaParaLog)
        {
            if (listaParaLog.Any() == false) return;
            // Ambiente records the database name taken from the addon, so log rows from different
            // databases can be told apart.
            listaParaLog.ForEach(f => f.Ambiente = _bancoDeDadosAddon.BancoDeDados);
            _servicoLogCadastro.Incluir(listaParaLog);
        }

        /// <summary>
        /// Removes the link between one template and one company, then logs the removal for that
        /// company.
        /// </summary>
        public void RemoverTemplateVinculoEmprasaPor(int templateId, int empresaId)
        {
            // The template is looked up before the removal. If this was its only link, the later
            // lookup would not find it and no log would be written.
            TemplateEmail templateEmail = ObterTodosVinculoEmpresa().FirstOrDefault(t => t.Codigo == templateId);
            _todosOsTemplateEmailVinculoEmpresa.RemoverPor(new TemplateEmailVinculoEmpresa { EmpresaId = empresaId, TemplateId = templateId });
            PreencherLogTemplateVinculoEmpresa(templateEmail, empresaId, true);
        }

        public List<TemplateEmail> ObterPor(List<int> templateIds)
        {
            return _todosOsTemplateEmail.ObterPor(templateIds);
        }

        /// <summary>
        /// Loads every company link, then the active templates that have at least one link, and
        /// attaches each template's own links. Templates without links are not returned.
        /// </summary>
        public List<TemplateEmail> ObterTodosVinculoEmpresa()
        {
            var templateEmailVinculoEmpresa = _todosOsTemplateEmailVinculoEmpresa.ObterTodos();
            // Templates are fetched by the distinct TemplateIds of the links, and inactive ones
            // are dropped after loading.
            var templateEmail = _todosOsTemplateEmail.ObterPor(templateEmailVinculoEmpresa.GroupBy(c => c.TemplateId).Select(c => c.Key).ToList()).Where(c => c.Inativo == false).ToList();
            templateEmail.ForEach(c => c.TemplateEmailVinculoEmpresas = templateEmailVinculoEmpresa.Where(x => x.TemplateId == c.Codigo).ToList());
            return templateEmail;
        }

        public List<TemplateEmail> ObterTodosAtivos()
        {
            return _todosOsTemplateEmail.ObterTodos().Where(c => c.Inativo == false).ToList();
        }

        /// <summary>
        /// Same as the overload without arguments, but limited to links of the local companies that
        /// belong to the given branch codes in the logged database. Only templates of the requested
        /// type are kept, TituloBancario by default.
        /// </summary>
        public List<TemplateEmail> ObterTodosVinculoEmpresa(List<int> filiaisIds, TemplateEmailTipoEnum tipo = TemplateEmailTipoEnum.TituloBancario)
        {
            var filtroEmpresaLocal = new FiltroEmpresaLocal { CodigosDeFilial = filiaisIds, BancoDeDados = _empresaLocalLogada.BancoDeDados };
            // The branch codes are turned into local company codes, and those codes are what the
            // links are searched by.
            var empresaLocalIds = _servicoDeEmpresaLocal.ObterPor(filtroEmpresaLocal).Select(c => c.Codigo).ToList();
            var templateEmailVinculoEmpresa = _todosOsTemplateEmailVinculoEmpresa.ObterTodosPor(empresaLocalIds);
            // A template is kept only if it is active and its TipoEnum equals tipo. Each kept
            // template gets only the links of the selected companies.
            var templateEmail = _todosOsTemplateEmail.ObterPor(templateEmailVinculoEmpresa.GroupBy(c => c.TemplateId).Select(c => c.Key).ToList()).Where(c => c.Inativo == false && c.TipoEnum == tipo).ToList();
            templateEmail.ForEach(c => c.TemplateEmailVinculoEmpresas = templateEmailVinculoEmpresa.Where(x => x.TemplateId == c.Codigo).ToList());
            return templateEmail;
        }
    }
}
