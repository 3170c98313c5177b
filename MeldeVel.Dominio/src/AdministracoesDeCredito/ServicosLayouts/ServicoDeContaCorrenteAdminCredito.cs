using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito;
using System;
using System.Linq;

namespace MeldeVel.Dominio.AdministracoesDeCredito.ServicosLayouts
{
    /// <summary>
    /// The file object of a bureau layout: the branch's company as the sender, the agreement's
    /// code and extra fields, and the period and complementary-record settings the agreement keeps
    /// for that layout. The callers set the dates, sequence numbers and transactions.
    /// </summary>
    public class ServicoDeContaCorrenteAdminCredito : IServicoDeContaCorrenteAdminCredito
    {
        private readonly IServicoDeFilial _servicoDeFilial;

        public ServicoDeContaCorrenteAdminCredito(IServicoDeFilial servicoDeFilial)
        {
            _servicoDeFilial = servicoDeFilial;
        }

        public IAdministracaoCredito ObterContaCorrente(Filial filial, string layout, ConvenioAdminCredito convenio)
        {
            var layoutDoConvenio = convenio.LayoutsDoConvenio.FirstOrDefault(l => l.Layout == layout);

            return new AdministracaoCredito
            {
                LayoutRemessa = layout,
                CodigoConvenio = convenio.Codigo,
                OutrasInformacoes1 = convenio.OutrasInformacoes1,
                OutrasInformacoes2 = convenio.OutrasInformacoes2,
                OutrasInformacoes3 = convenio.OutrasInformacoes3,
                Periodicidade = layoutDoConvenio?.TipoPeriodo ?? 0,
                GerarRegistroComplementar = layoutDoConvenio?.GerarRegistroComplementar ?? false,
                SequenciaArquivo = layoutDoConvenio?.SequenciaArquivo ?? 0,
                Cedente = _servicoDeFilial.ObterEntidadeFilial(filial.Codigo, null)
            };
        }

        public IPropriedadeAdminCredito ObterPropriedadeAdminCredito(string layout)
        {
            var layoutDeAdminCredito = new LayoutsDeAdminCredito().ObterTodosOsLayouts()
                .FirstOrDefault(l => l.CodigoDoLayout == layout);
            if (layoutDeAdminCredito == null)
                throw new Exception($"Layout [{layout}] de Administração de Crédito não encontrado.");
            return layoutDeAdminCredito.PropriedadeAdminCredito;
        }
    }
}
