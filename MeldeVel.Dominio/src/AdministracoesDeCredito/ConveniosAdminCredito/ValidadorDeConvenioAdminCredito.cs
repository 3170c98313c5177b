/*
 * Validates a credit-administration agreement with FluentValidation rules grouped into four named
 * rule sets, so a caller checks saving, removal, consultation or partner registration separately.
 * Saving checks required fields, each active layout's remittance directory and file name, that
 * Serasa agreements have a layout or API, a default branch, and the document identifier used with
 * the two Serasa Cob130 layouts. Removal and consultation delegate to the injected repositories.
 * None of the rules changes the agreement.
 */
using FluentValidation;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab130CON;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab130REC;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito
{
    public class ValidadorDeConvenioAdminCredito : AbstractValidator<ConvenioAdminCredito>
    {
        /// <summary>
        /// Queried by the Remover rule set, which refuses removal while remittances or returns
        /// still reference the agreement.
        /// </summary>
        private readonly ITodasAsAdminCreditoRemessa _todasAsAdminCreditoRemessa;
        private readonly ITodasAsAdminCreditoRetorno _todosAsAdminCreditoRetorno;
        /// <summary>
        /// Used with the logged-in company and the two constants below to check that table OCRD has
        /// the U_Score user field.
        /// </summary>
        private readonly ITodosOsCamposDeUsuariosDoSap _todosOsCamposDeUsuariosDoSap;
        private readonly IEmpresaLogada _empresaLogada;
        private const string TabelaNomeOcrd = "OCRD";
        private const string ColunaScoreExiste = "U_Score";
        /// <summary>
        /// Both identifier rules overwrite these on every call before reading CodigoDoLayout, so
        /// nothing from an earlier validation is reused.
        /// </summary>
        private SerasaCob130LayoutRec _layoutReciprocidade;
        private SerasaCob130LayoutConc _layoutConciliacao;        

        public ValidadorDeConvenioAdminCredito(ITodasAsAdminCreditoRemessa todasAsAdminCreditoRemessa,
            ITodasAsAdminCreditoRetorno todosAsAdminCreditoRetorno,
            ITodosOsCamposDeUsuariosDoSap todosOsCamposDeUsuariosDoSap,
            IEmpresaLogada empresaLogada)
        {
            _todasAsAdminCreditoRemessa = todasAsAdminCreditoRemessa;
            _todosAsAdminCreditoRetorno = todosAsAdminCreditoRetorno;
            _todosOsCamposDeUsuariosDoSap = todosOsCamposDeUsuariosDoSap;
            _empresaLogada = empresaLogada;

            RuleSet("SALVAR", () =>
            {
                RuleFor(c => c.EntidadeId).NotEmpty().WithMessage("O campo [Instituição] não pode ficar em branco");
                RuleFor(c => c.Convenio).NotEmpty().WithMessage("O campo [N° do Convênio] não pode ficar em branco.");
                RuleFor(c => c.Descricao).NotEmpty().WithMessage("O campo [Descrição] não pode ficar em branco.");
                RuleFor(x => x).Must(TemDiretorioRemessa).WithMessage("O campo [Directório de Remessa] não pode ficar em branco.");
                RuleFor(x => x).Must(TemNomeDoArquivoDeRemessa).WithMessage("O campo [Nome Arquivo Remessa] não pode ficar em branco.");
                RuleFor(x => x).Must(ExisteLayoutOuApiConfiguradoParaConvenio).WithMessage("Layout ou API não Configurado Para Instituição Selecionada");
                // Projects only the branches flagged FilialPadrao, and the rule fails when that
                // list is empty, so at least one branch must be the default.
                RuleFor(c => c.FiliaisDoConvenio.Where(f => f.FilialPadrao).ToList()).NotEmpty().WithMessage("Nenhuma Empresa Definida Como Padrão");
                RuleFor(x => x).Must(ExisteIdentificadorConfiguradoParaoConvenio).WithMessage("Identificador do Documento não Informado");
                RuleFor(x => x).Must(IdentificadorCorretoCadastradoParaMultiFiliais).WithMessage("Para Multi Filiais utilizar Id do Documento como Identificador");
            });

            // Each rule receives Codigo as the agreement id and passes only when the repository
            // reports nothing linked, so a linked remittance or a linked return each block removal
            // with its own message.
            RuleSet("Remover", () =>
            {
                RuleFor(c => c.Codigo).Must(ExisteRemessasVinculadasAoConvenio).WithMessage("Existem remessas relacionadas ao Convênio.");
                RuleFor(c => c.Codigo).Must(ExisteRetornosVinculadosAoConvenio).WithMessage("Existem retornos relacionados ao Convênio.");
            });

            RuleSet("Consultar", () =>
            {
                // The rule ignores the agreement's contents and passes or fails only on whether
                // the user field exists.
                RuleFor(x => x).Must(ValidaCampoDeUsuario)
                           .WithMessage("Campos de Usuários não existem na tabela");
            });
            RuleSet("CadastrarParceiro", () =>
            {
                // NotEmpty fails on null and on the default value of the property's type, which
                // matches the message about zero or null.
                RuleFor(x => x.SerieDoCliente).NotEmpty().WithMessage("Serie do Cliente cadastrada no convênio não pode ser zero ou nula!");
            });
        }

        /// <summary>
        /// Only agreements with an active layout whose code is one of the two Cob130 layout codes
        /// need an identifier, and agreements with no layout list pass. Example: an active
        /// conciliation layout with Identificador equal to the int value of NaoInforado fails; the
        /// same agreement with that layout inactive passes.
        /// </summary>
        private bool ExisteIdentificadorConfiguradoParaoConvenio(ConvenioAdminCredito convenio)
        {
            _layoutReciprocidade = new SerasaCob130LayoutRec();
            _layoutConciliacao = new SerasaCob130LayoutConc();

            List<string> codigosLayoutsParaValidar = new List<string>()
            {
                _layoutReciprocidade.CodigoDoLayout,
                _layoutConciliacao.CodigoDoLayout
            };

            bool utilizaLayoutCorrespondente = convenio.LayoutsDoConvenio != null &&
                                 convenio.LayoutsDoConvenio.Any(x => x.Ativo && codigosLayoutsParaValidar.Contains(x.Layout));

            if (!utilizaLayoutCorrespondente) return true;

            return !(convenio.Identificador == IdentificadorDoDocumentoEnum.NaoInforado.To<int>());
        }

        /// <summary>
        /// Uses the same active-layout gate, then accepts any identifier for zero or one branch;
        /// with two or more branches it must equal IdDocumento. Example: three branches, an active
        /// reciprocity layout and any other identifier fails.
        /// </summary>
        private bool IdentificadorCorretoCadastradoParaMultiFiliais(ConvenioAdminCredito convenio)
        {
            _layoutReciprocidade = new SerasaCob130LayoutRec();
            _layoutConciliacao = new SerasaCob130LayoutConc();

            List<string> codigosLayoutsParaValidar = new List<string>()
            {
                _layoutReciprocidade.CodigoDoLayout,
                _layoutConciliacao.CodigoDoLayout
            };

            bool utilizaLayoutCorrespondente = convenio.LayoutsDoConvenio != null &&
                                 convenio.LayoutsDoConvenio.Any(x => x.Ativo && codigosLayoutsParaValidar.Contains(x.Layout));

            if (!utilizaLayoutCorrespondente) return true;

            if (convenio.FiliaisDoConvenio.Count <= 1) return true;

            return convenio.Identificador == IdentificadorDoDocumentoEnum.IdDocumento.To<int>();
        }

        /// <summary>
        /// Passes when there are no layouts or when no active layout has a null or empty remittance
        /// file name; inactive layouts are not checked. Equals(false) just negates the Any result.
        /// </summary>
        private bool TemNomeDoArquivoDeRemessa(ConvenioAdminCredito convenio)
        {
            return convenio.LayoutsDoConvenio.IsEmpty() || convenio.LayoutsDoConvenio.Where(x => x.Ativo).Any(c => string.IsNullOrEmpty(c.NomeDoArquivoDeRemessa)).Equals(false);
        }

        /// <summary>
        /// Same check as TemNomeDoArquivoDeRemessa, applied to DiretorioParaRemessa.
        /// </summary>
        private bool TemDiretorioRemessa(ConvenioAdminCredito convenio)
        {
            return convenio.LayoutsDoConvenio.IsEmpty() || convenio.LayoutsDoConvenio.Where(x => x.Ativo).Any(c => string.IsNullOrEmpty(c.DiretorioParaRemessa)).Equals(false);
        }


        /// <summary>
        /// Only Serasa agreements are constrained: they pass with the online API enabled or at
        /// least one active layout. Example: Serasa, API off and every layout inactive fails, while
        /// Assertiva with no layouts passes.
        /// </summary>
        private bool ExisteLayoutOuApiConfiguradoParaConvenio(ConvenioAdminCredito convenio)
        {
            var temLayouts = !convenio.LayoutsDoConvenio.IsEmpty() && convenio.LayoutsDoConvenio.Any(x => x.Ativo);

            return convenio.HabilitaOnlineApi || temLayouts || !(convenio.EntidadeEnum == Enums.EntidadeAdminEnum.Serasa);
        }

        private bool ExisteRemessasVinculadasAoConvenio(int convenioId)
        {
            return !_todasAsAdminCreditoRemessa.ExisteRemessasVinculadasAoConvenio(convenioId);
        }

        private bool ExisteRetornosVinculadosAoConvenio(int convenioId)
        {
            return !_todosAsAdminCreditoRetorno.ExisteRetornosVinculadosAoConvenio(convenioId);
        }

        private bool ValidaCampoDeUsuario(ConvenioAdminCredito convenio)
        {
            return _todosOsCamposDeUsuariosDoSap.ExisteCampo(_empresaLogada, TabelaNomeOcrd, ColunaScoreExiste);
        }
    }
}
