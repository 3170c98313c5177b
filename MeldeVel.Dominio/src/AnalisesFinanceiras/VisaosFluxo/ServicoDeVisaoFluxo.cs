/*
 * Loads, saves, deletes and copies a cash-flow view (VisaoFluxo) together with its eleven child
 * collections, each read and written through its own repository. Reads fetch the header row and
 * then, if asked, fill every child list. Salvar re-reads the stored version and, inside one
 * transaction, either inserts the header and its children under the new id, or updates the header
 * and replaces each child set by deleting the stored rows and inserting the incoming ones. Remover
 * deletes the children before the header. Duplicar builds an unsaved copy with every id zeroed.
 * PreecherContaFluxoParaSaldo fills cash accounts from ledger accounts of the view's branches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;

using MeldeVel.Dominio.AnalisesFinanceiras.Enums;
using MeldeVel.Dominio.Comum.Validacoes;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ContasContabils;

using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    /// <summary>
    /// Holds no state of its own beyond the injected repositories, so the same instance can serve
    /// any number of views.
    /// </summary>
    public class ServicoDeVisaoFluxo : IServicoDeVisaoFluxo
    {
        /// <summary>
        /// Repository for the header row; its Incluir returns the generated id that the children
        /// then point to.
        /// </summary>
        private readonly ITodasAsVisaoFluxo _todasAsVisaoFluxo;
        private readonly ITodasAsVisaoFluxoFilial _todasAsVisaoFluxoFilial;
        private readonly ITodasAsVisaoFluxoCategoriaFinanceira _todasAsVisaoFluxoCategoriaFinanceira;
        private readonly ITodasAsVisaoFluxoContaCaixa _todasAsVisaoFluxoContaCaixa;
        private readonly ITodasAsVisaoFluxoSituacaoBoleto _todasAsVisaoFluxoSituacaoBoleto;
        private readonly ITodosOsVisaoFluxoAgrupamento _todosOsVisaoFluxoAgrupamento;
        private readonly ITodosOsVisaoFluxoItemFluxo _todosOsVisaoFluxoItemFluxo;
        private readonly ITodosOsVisaoFluxoProjeto _todosOsVisaoFluxoProjeto;
        private readonly ITodosOsVisaoFluxoStatusBoleto _todosOsVisaoFluxoStatusBoleto;
        private readonly ITodosOsVisaoFluxoUsuario _todosOsVisaoFluxoUsuario;
        /// <summary>
        /// Creates the transaction scope that Salvar and Remover wrap their writes in.
        /// </summary>
        private readonly IControleDeTransacao _controleDeTransacao;
        /// <summary>
        /// Checks a view before it is inserted or updated; it is called only on the header, never
        /// on child rows.
        /// </summary>
        private readonly IValidator<VisaoFluxo> _validadorDeVisaoFluxo;
        /// <summary>
        /// Source of ledger accounts, used only by PreecherContaFluxoParaSaldo.
        /// </summary>
        private readonly ITodasAsContaContabilDoSap _todasAsContaContabilDoSap;
        private readonly ITodasAsVisaoFluxoContasParaDesconsiderar _todasAsVisaoFluxoContasParaDesconsiderar;
        private readonly ITodosOsVisaoFluxoTipoDeDocumento _todosOsVisaoFluxoTipoDeDocumento;

        /// <summary>
        /// Only stores the dependencies; no argument is checked for null here.
        /// </summary>
        public ServicoDeVisaoFluxo(ITodasAsVisaoFluxo todasAsVisaoFluxo
                                        , ITodasAsVisaoFluxoFilial todasAsVisaoFluxoFilial
                                        , ITodasAsVisaoFluxoCategoriaFinanceira todasAsVisaoFluxoCategoriaFinanceira
                                        , ITodasAsVisaoFluxoContaCaixa todasAsVisaoFluxoContaCaixa
                                        , ITodasAsVisaoFluxoSituacaoBoleto todasAsVisaoFluxoSituacaoBoleto
                                        , ITodosOsVisaoFluxoAgrupamento todosOsVisaoFluxoAgrupamento
                                        , ITodosOsVisaoFluxoItemFluxo todosOsVisaoFluxoItemFluxo
                                        , ITodosOsVisaoFluxoProjeto todosOsVisaoFluxoProjeto
                                        , ITodosOsVisaoFluxoStatusBoleto todosOsVisaoFluxoStatusBoleto
                                        , ITodosOsVisaoFluxoUsuario todosOsVisaoFluxoUsuario
                                        , IControleDeTransacao controleDeTransacao
                                        , IValidator<VisaoFluxo> validadorDeVisaoFluxo
                                        , ITodasAsContaContabilDoSap todasAsContaContabilDoSap
                                        , ITodasAsVisaoFluxoContasParaDesconsiderar todasAsVisaoFluxoContasParaDesconsiderar
                                        , ITodosOsVisaoFluxoTipoDeDocumento todosOsVisaoFluxoTipoDeDocumento)
        {
            _todasAsVisaoFluxo = todasAsVisaoFluxo;
            _todasAsVisaoFluxoFilial = todasAsVisaoFluxoFilial;
            _todasAsVisaoFluxoCategoriaFinanceira = todasAsVisaoFluxoCategoriaFinanceira;
            _todasAsVisaoFluxoContaCaixa = todasAsVisaoFluxoContaCaixa;
            _todasAsVisaoFluxoSituacaoBoleto = todasAsVisaoFluxoSituacaoBoleto;
            _todosOsVisaoFluxoAgrupamento = todosOsVisaoFluxoAgrupamento;
            _todosOsVisaoFluxoItemFluxo = todosOsVisaoFluxoItemFluxo;
            _todosOsVisaoFluxoProjeto = todosOsVisaoFluxoProjeto;
            _todosOsVisaoFluxoStatusBoleto = todosOsVisaoFluxoStatusBoleto;
            _todosOsVisaoFluxoUsuario = todosOsVisaoFluxoUsuario;
            _controleDeTransacao = controleDeTransacao;
            _validadorDeVisaoFluxo = validadorDeVisaoFluxo;
            _todasAsContaContabilDoSap = todasAsContaContabilDoSap;
            _todasAsVisaoFluxoContasParaDesconsiderar = todasAsVisaoFluxoContasParaDesconsiderar;
            _todosOsVisaoFluxoTipoDeDocumento = todosOsVisaoFluxoTipoDeDocumento;
        }

        /// <summary>
        /// Unlike the user overload, this one loads the children by default; Salvar, Remover and
        /// Duplicar rely on that default to get the stored child rows.
        /// </summary>
        public VisaoFluxo ObterPor(int id, bool comLinhas = true)
        {
            var visaoFluxo = _todasAsVisaoFluxo.ObterPor(id);

            // A missing view comes back as null without any child query; with comLinhas false the
            // child lists are left as the header repository produced them.
            if (!comLinhas || visaoFluxo == null)
                return visaoFluxo;

            PreencherLinhas(visaoFluxo);
            return visaoFluxo;
        }

        /// <summary>
        /// Issues one query per child collection and overwrites whatever lists the object already
        /// held.
        /// </summary>
        private void PreencherLinhas(VisaoFluxo visaoFluxo)
        {
            visaoFluxo.Filiais = _todasAsVisaoFluxoFilial.ObterPor(visaoFluxo.Id);
            visaoFluxo.CategoriasFinanceira = _todasAsVisaoFluxoCategoriaFinanceira.ObterPor(visaoFluxo.Id);
            visaoFluxo.ContasCaixa = _todasAsVisaoFluxoContaCaixa.ObterPor(visaoFluxo.Id);
            visaoFluxo.SituacoesBoleto = _todasAsVisaoFluxoSituacaoBoleto.ObterPor(visaoFluxo.Id);
            // Groupings are sorted by Ordem because the save paths write Ordem as the list
            // position, so the order a user saved is the order read back.
            visaoFluxo.Agrupamentos = _todosOsVisaoFluxoAgrupamento.ObterPor(visaoFluxo.Id).OrderBy(x => x.Ordem).ToList();
            visaoFluxo.ItemsFluxo = _todosOsVisaoFluxoItemFluxo.ObterPor(visaoFluxo.Id);
            visaoFluxo.Projetos = _todosOsVisaoFluxoProjeto.ObterPor(visaoFluxo.Id);
            visaoFluxo.StatusBoleto = _todosOsVisaoFluxoStatusBoleto.ObterPor(visaoFluxo.Id);
            visaoFluxo.Usuarios = _todosOsVisaoFluxoUsuario.ObterPor(visaoFluxo.Id);
            visaoFluxo.ContasParaDesconsiderar = _todasAsVisaoFluxoContasParaDesconsiderar.ObterPor(visaoFluxo.Id);
            visaoFluxo.TipoDeDocumentos = _todosOsVisaoFluxoTipoDeDocumento.ObterPor(visaoFluxo.Id);
        }


        /// <summary>
        /// Defaults to headers only; with comLinhas true, a user with N views costs eleven extra
        /// queries per view, 11N in all.
        /// </summary>
        public List<VisaoFluxo> ObterPor(string usuario, bool comLinhas = false)
        {
            var visaoFluxos = _todasAsVisaoFluxo.ObterTodosPor(usuario);

            if (comLinhas)
            {
                visaoFluxos.ForEach(PreencherLinhas);
            }

            return visaoFluxos;

        }

        /// <summary>
        /// The stored version, with children, is read before the transaction opens; whether it is
        /// null decides which of the two save steps does any work.
        /// </summary>
        public void Salvar(VisaoFluxo visaoFluxo)
        {
            var visaoFluxoDoBanco = ObterPor(visaoFluxo.Id);

            using (var controleTransacao = _controleDeTransacao.Crie())
            {
                // Both calls run, but each returns at once unless its branch applies:
                // SalvarIncluir only when no stored view exists, SalvarAtualizar only when one
                // does.
                SalvarIncluir(visaoFluxo, visaoFluxoDoBanco);
                SalvarAtualizar(visaoFluxo, visaoFluxoDoBanco);
                // Complete is reached only after both steps finish without throwing, so a failure
                // in any insert or remove leaves the scope uncompleted.
                controleTransacao.Complete();
            }
        }

        /// <summary>
        /// Inserts a brand-new view; the header must go in first because its returned id becomes
        /// the VisaoFluxoId of every child row.
        /// </summary>
        private void SalvarIncluir(VisaoFluxo visaoFluxo, VisaoFluxo visaoFluxoDoBanco)
        {
            if (visaoFluxoDoBanco != null)
                return;

            // A detailed analysis forces a daily interval and clears SuprimirNivelConta and
            // AgrupaFluxoPor before validation, so the validator sees the forced values; other
            // analysis types keep what the caller sent.
            switch (visaoFluxo.TipoAnaliseEnum)
            {
                case TipoAnaliseFluxoFinanceiroEnum.AnaliseDetalhada:
                    visaoFluxo.TipoIntervaloEnum = TipoIntervaloFluxoFinanceiroEnum.Diario;
                    visaoFluxo.SuprimirNivelConta = false;
                    visaoFluxo.AgrupaFluxoPor = false; 
                    break;
            }

            // Validation runs before any write, so an invalid view leaves no header or child rows
            // behind.
            _validadorDeVisaoFluxo.ValideParaIncluir(visaoFluxo);

            var visaoFluxoId = _todasAsVisaoFluxo.Incluir(visaoFluxo);

            // Each child list must be non-null, since Any on a null list throws; empty lists
            // simply insert nothing.
            if (visaoFluxo.Filiais.Any())
            {
                visaoFluxo.Filiais.ForEach(f => f.VisaoFluxoId = visaoFluxoId);
                _todasAsVisaoFluxoFilial.Incluir(visaoFluxo.Filiais);
            }

            if (visaoFluxo.CategoriasFinanceira.Any())
            {
                visaoFluxo.CategoriasFinanceira.ForEach(f => f.VisaoFluxoId = visaoFluxoId);
                _todasAsVisaoFluxoCategoriaFinanceira.Incluir(visaoFluxo.CategoriasFinanceira);
            }

            if (visaoFluxo.ContasCaixa.Any())
            {
                visaoFluxo.ContasCaixa.ForEach(f => f.VisaoFluxoId = visaoFluxoId);
                _todasAsVisaoFluxoContaCaixa.Incluir(visaoFluxo.ContasCaixa);
            }

            if (visaoFluxo.SituacoesBoleto.Any())
            {
                visaoFluxo.SituacoesBoleto.ForEach(f => f.VisaoFluxoId = visaoFluxoId);
                _todasAsVisaoFluxoSituacaoBoleto.Incluir(visaoFluxo.SituacoesBoleto);
            }

            if (visaoFluxo.Agrupamentos.Any())
            {
                // Incoming Ordem values are discarded and rewritten from list position: three
                // groupings get 0, 1 and 2 in the order they sit in the list.
                var ordem = 0;
                visaoFluxo.Agrupamentos.ForEach(f =>
                {
                    f.VisaoFluxoId = visaoFluxoId;
                    f.Ordem = ordem;
                    ordem++;
                });
                _todosOsVisaoFluxoAgrupamento.Incluir(visaoFluxo.Agrupamentos);
            }

            if (visaoFluxo.ItemsFluxo.Any())
            {
                visaoFluxo.ItemsFluxo.ForEach(f => f.VisaoFluxoId = visaoFluxoId);
                _todosOsVisaoFluxoItemFluxo.Incluir(visaoFluxo.ItemsFluxo);
            }

            if (visaoFluxo.Projetos.Any())
            {
                visaoFluxo.Projetos.ForEach(f => f.VisaoFluxoId = visaoFluxoId);
                _todosOsVisaoFluxoProjeto.Incluir(visaoFluxo.Projetos);
            }

            if (visaoFluxo.StatusBoleto.Any())
            {
                visaoFluxo.StatusBoleto.ForEach(f => f.VisaoFluxoId = visaoFluxoId);
                _todosOsVisaoFluxoStatusBoleto.Incluir(visaoFluxo.StatusBoleto);
            }

            if (visaoFluxo.ContasParaDesconsiderar.Any())
            {
                visaoFluxo.ContasParaDesconsiderar.ForEach(c => c.VisaoFluxoId = visaoFluxoId);
                _todasAsVisaoFluxoContasParaDesconsiderar.Incluir(visaoFluxo.ContasParaDesconsiderar);
            }

            if (visaoFluxo.TipoDeDocumentos.Any())
            {
                visaoFluxo.TipoDeDocumentos.ForEach(c => c.VisaoFluxoId = visaoFluxoId);
                _todosOsVisaoFluxoTipoDeDocumento.Incluir(visaoFluxo.TipoDeDocumentos);
            }

            if (visaoFluxo.Usuarios.Any())
            {
                visaoFluxo.Usuarios.ForEach(f => f.VisaoFluxoId = visaoFluxoId);
                _todosOsVisaoFluxoUsuario.Incluir(visaoFluxo.Usuarios);
            }
        }

        /// <summary>
        /// Updates an existing view; the same detailed-analysis forcing as on insert is applied
        /// before the header is compared.
        /// </summary>
        private void SalvarAtualizar(VisaoFluxo visaoFluxo, VisaoFluxo visaoFluxoDoBanco)
        {
            if (visaoFluxoDoBanco == null)
                return;

            switch (visaoFluxo.TipoAnaliseEnum)
            {
                case TipoAnaliseFluxoFinanceiroEnum.AnaliseDetalhada:
                    visaoFluxo.TipoIntervaloEnum = TipoIntervaloFluxoFinanceiroEnum.Diario;
                    visaoFluxo.SuprimirNivelConta = false;
                    visaoFluxo.AgrupaFluxoPor = false; 
                    break;
            }

            // The comparison runs after the forcing, so a forced value that differs from the
            // stored one counts as a change; when nothing differs the header is neither validated
            // nor written.
            var atualizarVisaoFluxo = !visaoFluxo.PublicInstancePropertiesEqual(visaoFluxoDoBanco);

            if (atualizarVisaoFluxo)
            {
                _validadorDeVisaoFluxo.ValideParaAtualizar(visaoFluxo);
                _todasAsVisaoFluxo.Atualizar(visaoFluxo);
            }

            // Child sets are replaced wholesale even when unchanged: all stored rows go, then the
            // incoming list is inserted under the stored Id, so a row the caller dropped is
            // deleted and an empty incoming list leaves none.
            _todasAsVisaoFluxoFilial.Remover(visaoFluxoDoBanco.Filiais);
            if (visaoFluxo.Filiais.Any())
            {
                visaoFluxo.Filiais.ForEach(f => f.VisaoFluxoId = visaoFluxoDoBanco.Id);
                _todasAsVisaoFluxoFilial.Incluir(visaoFluxo.Filiais);
            }

            _todasAsVisaoFluxoCategoriaFinanceira.Remover(visaoFluxoDoBanco.CategoriasFinanceira);
            if (visaoFluxo.CategoriasFinanceira.Any())
            {
                visaoFluxo.CategoriasFinanceira.ForEach(f => f.VisaoFluxoId = visaoFluxoDoBanco.Id);
                _todasAsVisaoFluxoCategoriaFinanceira.Incluir(visaoFluxo.CategoriasFinanceira);
            }

            _todasAsVisaoFluxoContaCaixa.Remover(visaoFluxoDoBanco.ContasCaixa);
            if (visaoFluxo.ContasCaixa.Any())
            {
                visaoFluxo.ContasCaixa.ForEach(f => f.VisaoFluxoId = visaoFluxoDoBanco.Id);
                _todasAsVisaoFluxoContaCaixa.Incluir(visaoFluxo.ContasCaixa);
            }

            _todasAsVisaoFluxoSituacaoBoleto.Remover(visaoFluxoDoBanco.SituacoesBoleto);
            if (visaoFluxo.SituacoesBoleto.Any())
            {
                visaoFluxo.SituacoesBoleto.ForEach(f => f.VisaoFluxoId = visaoFluxoDoBanco.Id);
                _todasAsVisaoFluxoSituacaoBoleto.Incluir(visaoFluxo.SituacoesBoleto);
            }

            // Groupings are renumbered from zero by position, as on insert, so the stored order
            // always follows the list order.
            _todosOsVisaoFluxoAgrupamento.Remover(visaoFluxoDoBanco.Agrupamentos);
            if (visaoFluxo.Agrupamentos.Any())
            {
                var ordem = 0;
                visaoFluxo.Agrupamentos.ForEach(f =>
                {
                    f.VisaoFluxoId = visaoFluxoDoBanco.Id;
                    f.Ordem = ordem;
                    ordem++;
                });
                _todosOsVisaoFluxoAgrupamento.Incluir(visaoFluxo.Agrupamentos);
            }

            _todosOsVisaoFluxoItemFluxo.Remover(visaoFluxoDoBanco.ItemsFluxo);
            if (visaoFluxo.ItemsFluxo.Any())
            {
                visaoFluxo.ItemsFluxo.ForEach(f => f.VisaoFluxoId = visaoFluxoDoBanco.Id);
                _todosOsVisaoFluxoItemFluxo.Incluir(visaoFluxo.ItemsFluxo);
            }

            _todosOsVisaoFluxoProjeto.Remover(visaoFluxoDoBanco.Projetos);
            if (visaoFluxo.Projetos.Any())
            {
                visaoFluxo.Projetos.ForEach(f => f.VisaoFluxoId = visaoFluxoDoBanco.Id);
                _todosOsVisaoFluxoProjeto.Incluir(visaoFluxo.Projetos);
            }

            _todosOsVisaoFluxoStatusBoleto.Remover(visaoFluxoDoBanco.StatusBoleto);
            if (visaoFluxo.StatusBoleto.Any())
            {
                visaoFluxo.StatusBoleto.ForEach(f => f.VisaoFluxoId = visaoFluxoDoBanco.Id);
                _todosOsVisaoFluxoStatusBoleto.Incluir(visaoFluxo.StatusBoleto);
            }

            _todasAsVisaoFluxoContasParaDesconsiderar.Remover(visaoFluxoDoBanco.ContasParaDesconsiderar);
            if (visaoFluxo.ContasParaDesconsiderar.Any())
            {
                visaoFluxo.ContasParaDesconsiderar.ForEach(c => c.VisaoFluxoId = visaoFluxoDoBanco.Id);
                _todasAsVisaoFluxoContasParaDesconsiderar.Incluir(visaoFluxo.ContasParaDesconsiderar);
            }

            _todosOsVisaoFluxoTipoDeDocumento.Remover(visaoFluxoDoBanco.TipoDeDocumentos);
            if (visaoFluxo.TipoDeDocumentos.Any())
            {
                visaoFluxo.TipoDeDocumentos.ForEach(c => c.VisaoFluxoId = visaoFluxoDoBanco.Id);
                _todosOsVisaoFluxoTipoDeDocumento.Incluir(visaoFluxo.TipoDeDocumentos);
            }

            _todosOsVisaoFluxoUsuario.Remover(visaoFluxoDoBanco.Usuarios);
            if (visaoFluxo.Usuarios.Any())
            {
                visaoFluxo.Usuarios.ForEach(f => f.VisaoFluxoId = visaoFluxoDoBanco.Id);
                _todosOsVisaoFluxoUsuario.Incluir(visaoFluxo.Usuarios);
            }
        }

        /// <summary>
        /// Expects the view to exist: the stored copy from ObterPor supplies the child rows to
        /// delete, and a null result would fail at the first child access.
        /// </summary>
        public void Remover(VisaoFluxo visaoFluxo)
        {
            var visaoFluxoDoBanco = ObterPor(visaoFluxo.Id);

            using (var controleTransacao = _controleDeTransacao.Crie())
            {
                // Children are removed before the header, inside the same transaction, so the
                // header is never deleted while rows still point at it.
                _todasAsVisaoFluxoFilial.Remover(visaoFluxoDoBanco.Filiais);
                _todasAsVisaoFluxoCategoriaFinanceira.Remover(visaoFluxoDoBanco.CategoriasFinanceira);
                _todasAsVisaoFluxoContaCaixa.Remover(visaoFluxoDoBanco.ContasCaixa);
                _todasAsVisaoFluxoSituacaoBoleto.Remover(visaoFluxoDoBanco.SituacoesBoleto);
                _todosOsVisaoFluxoAgrupamento.Remover(visaoFluxoDoBanco.Agrupamentos);
                _todosOsVisaoFluxoItemFluxo.Remover(visaoFluxoDoBanco.ItemsFluxo);
                _todosOsVisaoFluxoProjeto.Remover(visaoFluxoDoBanco.Projetos);
                _todosOsVisaoFluxoStatusBoleto.Remover(visaoFluxoDoBanco.StatusBoleto);
                _todosOsVisaoFluxoUsuario.Remover(visaoFluxoDoBanco.Usuarios);
                _todasAsVisaoFluxoContasParaDesconsiderar.Remover(visaoFluxoDoBanco.ContasParaDesconsiderar);
                _todosOsVisaoFluxoTipoDeDocumento.Remover(visaoFluxoDoBanco.TipoDeDocumentos);

                // The header is removed using the caller's object, while the children come from
                // the stored copy.
                _todasAsVisaoFluxo.Remover(visaoFluxo);
                controleTransacao.Complete();
            }
        }

        /// <summary>
        /// Only the caller's Id is used; the view is reloaded with all children, so unsaved edits
        /// on the argument are ignored.
        /// </summary>
        public VisaoFluxo Duplicar(VisaoFluxo visaoFluxo)
        {
            visaoFluxo = ObterPor(visaoFluxo.Id);

            // The copy's header and child rows are then modified; nothing here writes to the
            // repositories.
            var copiaVisaoFluxo = visaoFluxo.Copy2<VisaoFluxo>();

            // With its Id zeroed and a suffix added, a view described as Mensal comes back as
            // Mensal - Copia; if it is passed to Salvar and Id 0 matches no stored view, it takes
            // the insert path and its children receive the new id.
            copiaVisaoFluxo.Id = 0;
            copiaVisaoFluxo.Descricao += " - Copia";

            // Every child list gets both its own Id and its VisaoFluxoId cleared, so none of the
            // copied rows still refers to the source view's rows.
            copiaVisaoFluxo.Usuarios.ForEach(f =>
            {
                f.VisaoFluxoId = 0;
                f.Id = 0;
            });

            copiaVisaoFluxo.Agrupamentos.ForEach(f =>
            {
                f.VisaoFluxoId = 0;
                f.Id = 0;
            });

            copiaVisaoFluxo.Filiais.ForEach(f =>
            {
                f.VisaoFluxoId = 0;
                f.Id = 0;
            });

            copiaVisaoFluxo.ContasCaixa.ForEach(f =>
            {
                f.VisaoFluxoId = 0;
                f.Id = 0;
            });

            copiaVisaoFluxo.CategoriasFinanceira.ForEach(f =>
            {
                f.VisaoFluxoId = 0;
                f.Id = 0;
            });

            copiaVisaoFluxo.ItemsFluxo.ForEach(f =>
            {
                f.VisaoFluxoId = 0;
                f.Id = 0;
            });

            copiaVisaoFluxo.StatusBoleto.ForEach(f =>
            {
                f.VisaoFluxoId = 0;
                f.Id = 0;
            });

            copiaVisaoFluxo.SituacoesBoleto.ForEach(f =>
            {
                f.VisaoFluxoId = 0;
                f.Id = 0;
            });

            copiaVisaoFluxo.Projetos.ForEach(f =>
            {
                f.VisaoFluxoId = 0;
                f.Id = 0;
            });

            copiaVisaoFluxo.ContasParaDesconsiderar.ForEach(f =>
            {
                f.VisaoFluxoId = 0;
                f.Id = 0;
            });

            copiaVisaoFluxo.TipoDeDocumentos.ForEach(f =>
            {
                f.VisaoFluxoId = 0;
                f.Id = 0;
            });

            return copiaVisaoFluxo;
        }

        /// <summary>
        /// Fills ContasCaixa with every cash-relevant ledger account of the view's branches, for
        /// use when balances must include cash accounts.
        /// </summary>
        public void PreecherContaFluxoParaSaldo(VisaoFluxo visaoFluxo)
        {
            // A view whose ConsideraContaCaixaEnum is NaoInformado or Não is left untouched.
            var lista = new List<ConsiderarContaCaixaFluxoFinanceiroEnum>() { ConsiderarContaCaixaFluxoFinanceiroEnum.NaoInformado, ConsiderarContaCaixaFluxoFinanceiroEnum.Não };

            if (lista.Contains(visaoFluxo.ConsideraContaCaixaEnum))
                return;

            // When the view already filters by an explicit set of cash accounts, that set is kept
            // rather than replaced.
            if (visaoFluxo.FiltrarPorContaCaixa && visaoFluxo.ContasCaixa.Any())
                return;

            // Branch ids come from the view's Filiais, so the accounts found depend on those
            // branches being loaded beforehand.
            var listaIds = visaoFluxo.Filiais.Select(x => x.FilialId).ToList();

            var contasContabeis = _todasAsContaContabilDoSap.ObterPorFilial(listaIds);

            // Only accounts whose RelevanteNoFluxoDeCaixa flag is exactly "Y" are kept.
            var contas = contasContabeis.Where(x => x.RelevanteNoFluxoDeCaixa == "Y");

            // Any existing ContasCaixa list is overwritten; each account yields one entry carrying
            // its code, name and balance converted to decimal, and VisaoFluxoId is left unset.
            visaoFluxo.ContasCaixa =
                contas
                    .SelectMany(c => new List<VisaoFluxoContaCaixa>()
                    {
                        new VisaoFluxoContaCaixa()
                        {
                            ContaContabil = c.Codigo,
                            ContaContabilNome = c.Nome,
                            SaldoConta = (decimal)c.Saldo
                        }
                    }
                    )
                    .ToList();
        }


    }
}
