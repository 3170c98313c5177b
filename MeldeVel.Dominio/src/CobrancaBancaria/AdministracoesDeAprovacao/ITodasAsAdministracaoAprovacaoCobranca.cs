/*
 * Repository for AdministracaoAprovacaoCobranca records: Adicionar returns an int, and lookups go
 * by code, by company id, by company id plus a validity date, or to the latest record, with lists
 * of all or by company ids.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao
{
    public interface ITodasAsAdministracaoAprovacaoCobranca
    {
        int Adicionar(AdministracaoAprovacaoCobranca administracaoAprovacaoCobranca);

        void Atualizar(AdministracaoAprovacaoCobranca administracaoAprovacaoCobranca);

        void RemoverPor(int codigo);

        AdministracaoAprovacaoCobranca ObterPor(int codigo);

        AdministracaoAprovacaoCobranca ObterPorEmpresaId(int empresaId);

        /// <summary>
        /// This shares the ObterPor name with the lookup by code, so only the int-plus-DateTime
        /// signature tells the two apart.
        /// </summary>
        AdministracaoAprovacaoCobranca ObterPor(int empresaId, DateTime dataVigencia);

        AdministracaoAprovacaoCobranca ObterUltima();

        List<AdministracaoAprovacaoCobranca> ObterTodas();

        List<AdministracaoAprovacaoCobranca> ObterTodasPor(List<int> empresaIds);
    }
}
