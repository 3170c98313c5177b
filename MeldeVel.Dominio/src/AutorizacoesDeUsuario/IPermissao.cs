/*
 * Permission check contract: TemPermisssao tests a permission id against a required
 * TipoDePermissaoEnum level, with geraExcessao defaulting to true.
 */
namespace MeldeVel.Dominio.AutorizacoesDeUsuario
{
    public interface IPermissao
    {
        bool TemPermisssao(string permissaoId, TipoDePermissaoEnum permissaoRequerida, bool geraExcessao = true);

        void VerificaSeHaNovaPermissao(ArvoreAutorizacaoDeUsuario autorizacaoDeUsuario);
    }
}
