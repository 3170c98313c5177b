/*
 * Service contract for billing approval administration: it saves records and looks one up by id,
 * as the latest one, or as the one in force for an EmpresaLocal; it also lists all records or
 * those for given company ids, and removes by id.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao
{
    public interface IServicoDeAdministracaoAprovacaoCobranca
    {
        void Salvar(AdministracaoAprovacaoCobranca administracaoAprovacaoCobranca);

        AdministracaoAprovacaoCobranca ObterAdmAprovacaoDataVigenciaAtual(EmpresaLocal empresaLocal);

        AdministracaoAprovacaoCobranca ObterUltimaAdmAprovacao();

        AdministracaoAprovacaoCobranca ObterPor(int administracaoAprovacaoCobrancaId);

        List<AdministracaoAprovacaoCobranca> ObterTodas();

        /// <summary>
        /// preencherCombos defaults to false, so callers that need the combo fields filled must
        /// pass true.
        /// </summary>
        List<AdministracaoAprovacaoCobranca> ObterTodasPor(List<int> empresaIds, bool preencherCombos = false);

        void RemoverAdmAprovacaoPor(int administracaoAprovacaoCobrancaId);
    }
}
