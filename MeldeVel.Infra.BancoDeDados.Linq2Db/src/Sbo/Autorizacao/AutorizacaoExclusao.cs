/*
 * Collects every id of the tree built by Seguranca into a set. It then walks the stored entries
 * under the root's id, depth first, and removes through the DI API's user permission tree each
 * stored entry whose id is not in that set. The recursion visits an entry's stored children before
 * deciding on the entry, so children go first. The root itself is never removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Autorizacao;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Autorizacao
{
    /// <summary>
    /// Removes from the company's authorization tree the add-on entries that the current tree of
    /// Seguranca no longer holds, each entry's children before the entry itself.
    /// </summary>
    public class AutorizacaoExclusao : IAutorizacaoExclusao
    {
        private readonly IUsuarioConectado _usuarioDoSapConectado;
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly ITodasAsArvoreAutorizacaoDeUsuario _todasAsArvoreAutorizacaoDeUsuario;

        public AutorizacaoExclusao(IUsuarioConectado usuarioDoSapConectado, IEmpresaDoSapConectada empresaDoSapConectada, IControleDeTransacao controleDeTransacao, ITodasAsArvoreAutorizacaoDeUsuario todasAsArvoreAutorizacaoDeUsuario)
        {
            _usuarioDoSapConectado = usuarioDoSapConectado;
            _empresaDoSapConectada = empresaDoSapConectada;
            _controleDeTransacao = controleDeTransacao;
            _todasAsArvoreAutorizacaoDeUsuario = todasAsArvoreAutorizacaoDeUsuario;
        }

        public void ExcluirAutorizacaoSeNecessario()
        {
            var raiz = new Seguranca().ObterArvoreDeAutorizacao();
            var idsAtuais = new HashSet<string>();
            Coletar(raiz, idsAtuais);
            ExcluirFilhosForaDaArvore(raiz.Id, idsAtuais);
        }

        private static void Coletar(ArvoreAutorizacaoDeUsuario no, HashSet<string> ids)
        {
            // A set, so ids repeated in the tree count once.
            ids.Add(no.Id);
            no.RamosFilhos.ForEach(filho => Coletar(filho, ids));
        }

        private void ExcluirFilhosForaDaArvore(string paiId, HashSet<string> idsAtuais)
        {
            foreach (var gravada in _todasAsArvoreAutorizacaoDeUsuario.ObterTodasPor(paiId))
            {
                // Recurses before the check, so the children of a kept entry are still examined.
                // For example, with A kept, B under it and C under B, and both B and C gone from
                // the tree, C is removed before B.
                ExcluirFilhosForaDaArvore(gravada.Id, idsAtuais);
                if (!idsAtuais.Contains(gravada.Id))
                    Excluir(gravada);
            }
        }

        private void Excluir(ArvoreAutorizacaoDeUsuario autorizacao)
        {
            var company = _controleDeTransacao.Company<ICompany>(_empresaDoSapConectada, _usuarioDoSapConectado);
            // Returns quietly when the object cannot be created or the id is not found, so an
            // entry already removed is skipped.
            if (company.GetBusinessObject(BoObjectTypes.oUserPermissionTree) is not UserPermissionTree userPermissionTree) return;
            if (!userPermissionTree.GetByKey(autorizacao.Id)) return;

            // The doubled braces stay as {0} and {1} after interpolation, and Fmt fills them with
            // the error code and description.
            if (userPermissionTree.Remove() != 0)
                throw new Exception($"Erro ao tentar excluir a autorização [{autorizacao.Id} {autorizacao.Nome}] :\n{{0}} - {{1}}".Fmt(company.GetLastErrorCode(), company.GetLastErrorDescription()));
        }
    }
}
