using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using MeldeVel.Dominio.AdministracoesDeCredito.Enums;
using MeldeVel.Dominio.AdministracoesDeCredito.ServicosLayouts;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;

namespace MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito
{
    /// <summary>
    /// Credit bureau agreements with their branches and layouts. An agreement is read whole
    /// (branches and layouts loaded by its code) and saved whole: the agreement row, then its
    /// branches and layouts replaced by the lists it carries, in one transaction.
    /// </summary>
    public class ServicoDeConvenioAdminCredito : IServicoDeConvenioAdminCredito
    {
        private const string RuleSetSalvar = "SALVAR";
        private const string RuleSetRemover = "Remover";

        /// <summary>
        /// The partner field the validator's "Consultar" rule set looks for (OCRD.U_Score).
        /// </summary>
        private const string TabelaDoParceiro = "OCRD";
        private const string CampoScoreDoParceiro = "Score";

        private readonly ITodosOsConvenioAdminCredito _todosOsConvenioAdminCredito;
        private readonly ITodosOsAdminCreditoFilial _todosOsAdminCreditoFilial;
        private readonly ITodosOsAdminCreditoLayout _todosOsAdminCreditoLayout;
        private readonly IValidator<ConvenioAdminCredito> _validador;
        private readonly ITodosOsCamposDeUsuariosDoSap _todosOsCamposDeUsuariosDoSap;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly IServicoAdminCreditoLayout _servicoAdminCreditoLayout;

        public ServicoDeConvenioAdminCredito(
            ITodosOsConvenioAdminCredito todosOsConvenioAdminCredito,
            ITodosOsAdminCreditoFilial todosOsAdminCreditoFilial,
            ITodosOsAdminCreditoLayout todosOsAdminCreditoLayout,
            IValidator<ConvenioAdminCredito> validador,
            ITodosOsCamposDeUsuariosDoSap todosOsCamposDeUsuariosDoSap,
            IControleDeTransacao controleDeTransacao,
            IServicoAdminCreditoLayout servicoAdminCreditoLayout)
        {
            _todosOsConvenioAdminCredito = todosOsConvenioAdminCredito;
            _todosOsAdminCreditoFilial = todosOsAdminCreditoFilial;
            _todosOsAdminCreditoLayout = todosOsAdminCreditoLayout;
            _validador = validador;
            _todosOsCamposDeUsuariosDoSap = todosOsCamposDeUsuariosDoSap;
            _controleDeTransacao = controleDeTransacao;
            _servicoAdminCreditoLayout = servicoAdminCreditoLayout;
        }

        /// <summary>
        /// Null when no agreement has this code.
        /// </summary>
        public ConvenioAdminCredito ObterPor(int convenioId)
        {
            var convenio = _todosOsConvenioAdminCredito.ObterPor(convenioId);
            if (convenio == null) return null;

            CarregarFiliaisELayouts(convenio);
            return convenio;
        }

        /// <summary>
        /// The agreements only, without branches and layouts, for lists.
        /// </summary>
        public List<ConvenioAdminCredito> ObterTodos()
        {
            return _todosOsConvenioAdminCredito.ObterTodos();
        }

        public void Salvar(ConvenioAdminCredito convenioAdminCredito)
        {
            if (convenioAdminCredito == null) throw new ArgumentNullException(nameof(convenioAdminCredito));

            convenioAdminCredito.FiliaisDoConvenio ??= new List<ConvenioAdminCreditoFilial>();
            convenioAdminCredito.LayoutsDoConvenio ??= new List<ConvenioAdminCreditoLayout>();

            _validador.Validate(convenioAdminCredito, opcoes => opcoes.IncludeRuleSets(RuleSetSalvar).ThrowOnFailures());

            using (var transacao = _controleDeTransacao.Crie())
            {
                if (convenioAdminCredito.Codigo == 0)
                {
                    if (convenioAdminCredito.DataConvenio == default) convenioAdminCredito.DataConvenio = DateTime.Today;
                    convenioAdminCredito.Codigo = _todosOsConvenioAdminCredito.Incluir(convenioAdminCredito);
                }
                else
                {
                    _todosOsConvenioAdminCredito.Atualizar(convenioAdminCredito);
                    _todosOsAdminCreditoFilial.RemoverPor(convenioAdminCredito.Codigo);
                    _todosOsAdminCreditoLayout.RemoverPor(convenioAdminCredito.Codigo);
                }

                foreach (var filial in convenioAdminCredito.FiliaisDoConvenio)
                    filial.ConvenioCodigo = convenioAdminCredito.Codigo;
                foreach (var layout in convenioAdminCredito.LayoutsDoConvenio)
                    layout.ConvenioCodigo = convenioAdminCredito.Codigo;

                if (convenioAdminCredito.FiliaisDoConvenio.Any())
                    _todosOsAdminCreditoFilial.Incluir(convenioAdminCredito.FiliaisDoConvenio);
                if (convenioAdminCredito.LayoutsDoConvenio.Any())
                    _todosOsAdminCreditoLayout.Incluir(convenioAdminCredito.LayoutsDoConvenio);

                transacao.Complete();
            }
        }

        /// <summary>
        /// Refused while any remittance or return still points at the agreement (rule set
        /// "Remover"); otherwise its branches, layouts and the agreement go together.
        /// </summary>
        public void Remover(ConvenioAdminCredito convenioAdminCredito)
        {
            if (convenioAdminCredito == null) throw new ArgumentNullException(nameof(convenioAdminCredito));

            _validador.Validate(convenioAdminCredito, opcoes => opcoes.IncludeRuleSets(RuleSetRemover).ThrowOnFailures());

            using (var transacao = _controleDeTransacao.Crie())
            {
                _todosOsAdminCreditoFilial.RemoverPor(convenioAdminCredito.Codigo);
                _todosOsAdminCreditoLayout.RemoverPor(convenioAdminCredito.Codigo);
                _todosOsConvenioAdminCredito.RemoverPor(convenioAdminCredito.Codigo);

                transacao.Complete();
            }
        }

        /// <summary>
        /// A new, unsaved agreement dated today, with empty branch and layout lists.
        /// </summary>
        public ConvenioAdminCredito NovoConvenio()
        {
            return new ConvenioAdminCredito
            {
                DataConvenio = DateTime.Today,
                FiliaisDoConvenio = new List<ConvenioAdminCreditoFilial>(),
                LayoutsDoConvenio = new List<ConvenioAdminCreditoLayout>()
            };
        }

        /// <summary>
        /// The agreement's branch list with the given branches added: branches already in the list
        /// are kept as they are, new ones come in not as default. When the list ends with no default
        /// branch and has exactly one branch, that one becomes the default.
        /// </summary>
        public List<ConvenioAdminCreditoFilial> ObterPor(List<Filial> filiais, ConvenioAdminCredito convenio)
        {
            var resultado = new List<ConvenioAdminCreditoFilial>(convenio?.FiliaisDoConvenio ?? new List<ConvenioAdminCreditoFilial>());
            if (filiais == null) return resultado;

            foreach (var filial in filiais)
            {
                if (resultado.Any(f => f.FilialCodigo == filial.Codigo)) continue;

                resultado.Add(new ConvenioAdminCreditoFilial
                {
                    ConvenioCodigo = convenio?.Codigo ?? 0,
                    FilialCodigo = filial.Codigo,
                    EmpresaNome = filial.NomeDaFilial,
                    FilialPadrao = false
                });
            }

            if (resultado.Count == 1 && !resultado[0].FilialPadrao)
                resultado[0].FilialPadrao = true;

            return resultado;
        }

        /// <summary>
        /// Creates the partner's score field (OCRD.U_Score) when it is missing; the agreement's
        /// consultations need it.
        /// </summary>
        public void CriacaoCamposDeUsuario()
        {
            var campo = new CampoDeUsuarioDoSap
            {
                TableID = TabelaDoParceiro,
                AliasID = CampoScoreDoParceiro,
                Descr = "Score",
                EditSize = 11,
                Type = TiposDeCamposDoSap.db_Numeric,
                SubType = SubTiposDeCamposDoSap.st_None
            };

            if (_todosOsCamposDeUsuariosDoSap.ExisteCampos(null, campo)) return;

            _todosOsCamposDeUsuariosDoSap.Incluir(null, campo);
        }

        /// <summary>
        /// The layout settings apply when the bureau has file layouts; a bureau reached through its
        /// API only has none.
        /// </summary>
        public bool ExibirLayoutSeNecessario(EntidadeAdminEnum entidadeAdminEnum)
        {
            var layouts = _servicoAdminCreditoLayout.ObterPorEntidade(entidadeAdminEnum);
            return layouts != null && layouts.Any();
        }

        private void CarregarFiliaisELayouts(ConvenioAdminCredito convenio)
        {
            convenio.FiliaisDoConvenio = _todosOsAdminCreditoFilial.ObterListaPor(convenio.Codigo) ?? new List<ConvenioAdminCreditoFilial>();
            convenio.LayoutsDoConvenio = _todosOsAdminCreditoLayout.ObterListaPor(convenio.Codigo) ?? new List<ConvenioAdminCreditoLayout>();
        }
    }
}
