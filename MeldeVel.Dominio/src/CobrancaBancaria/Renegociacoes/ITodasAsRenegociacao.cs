/*
 * Repository contract for renegotiations. It looks them up by code, by any number of filters
 * passed through params, or by a list of codes plus a status. It inserts a renegotiation and
 * returns the new code, updates one or a batch, and removes by code or by entity. ObterCampos
 * takes an optional renegotiation and defaults to listing all fields.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
    /// <summary>
    /// Renegotiations, and the fields (with their values) that templates can name for one.
    /// </summary>
    public interface ITodasAsRenegociacao
    {
        Renegociacao ObterPor(int codigo);
        List<Renegociacao> ObterPor(params IFiltroRenegociacao[] filtros);
        List<Renegociacao> ObterPor(List<int> codigos, StatusRenegociacaoEnum status);
        bool ExisteRenegociacaoEmAberto();
        int Adicionar(Renegociacao renegociacao);
        void Atualizar(Renegociacao renegociacao);
        void Atualizar(List<Renegociacao> renegociacoes);
        void RemoverPor(int codigo);
        void RemoverPor(Renegociacao renegociacao);
        List<KeyValuePair<string, string>> ObterCampos(Renegociacao renegociacao = null, bool somenteRenegociacao = false);
        Dictionary<string, object> ObterCamposDaRenegociacaoEValor(Renegociacao renegociacao, EmpresaLocal empresaLocal, bool somenteRenegociacao = false);
    }
}
