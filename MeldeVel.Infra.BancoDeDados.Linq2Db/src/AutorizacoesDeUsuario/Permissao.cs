/*
 * Decides whether the connected SAP Business One user may use a permission, and keeps the
 * company's user permission tree in step with a tree built in code, writing through the DI API
 * company object. TemPermisssao resolves the user and lets master users through. For anyone else
 * it checks the user's own authorization row and then, when the version check allows, each of the
 * user's groups. VerificaSeHaNovaPermissao walks the given tree parent first, adding nodes the
 * repository does not find and renaming those whose stored name differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AutorizacoesDeUsuario
{
    public class Permissao : IPermissao
    {
        private readonly IUsuarioConectado _usuarioDoSapConectado;
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly ITodasAsAutorizacaoDeUsuario _todasAsAutorizacaoDeUsuario;
        private readonly ITodosGrupoDoUsuario _todosGrupoDoUsuario;
        private readonly ITodasAsAutorizacaoDoGrupo _todasAsAutorizacaoDoGrupo;
        private readonly ITodosSboVersion _sboVersion;
        private readonly ITodasAsArvoreAutorizacaoDeUsuario _todasAsArvoreAutorizacaoDeUsuario;
        private readonly ITodosOsUsuariosSbo _todosOsUsuariosSbo;

        public Permissao(IUsuarioConectado usuarioDoSapConectado, IEmpresaDoSapConectada empresaDoSapConectada, IControleDeTransacao controleDeTransacao, ITodasAsAutorizacaoDeUsuario todasAsAutorizacaoDeUsuario, ITodosGrupoDoUsuario todosGrupoDoUsuario, ITodasAsAutorizacaoDoGrupo todasAsAutorizacaoDoGrupo, ITodosSboVersion sboVersion, ITodasAsArvoreAutorizacaoDeUsuario todasAsArvoreAutorizacaoDeUsuario, ITodosOsUsuariosSbo todosOsUsuariosSbo)
        {
            _usuarioDoSapConectado = usuarioDoSapConectado;
            _empresaDoSapConectada = empresaDoSapConectada;
            _controleDeTransacao = controleDeTransacao;
            _todasAsAutorizacaoDeUsuario = todasAsAutorizacaoDeUsuario;
            _todosGrupoDoUsuario = todosGrupoDoUsuario;
            _todasAsAutorizacaoDoGrupo = todasAsAutorizacaoDoGrupo;
            _sboVersion = sboVersion;
            _todasAsArvoreAutorizacaoDeUsuario = todasAsArvoreAutorizacaoDeUsuario;
            _todosOsUsuariosSbo = todosOsUsuariosSbo;
        }

        /// <summary>
        /// Returns true when the user holds the requested level for permissaoId. Otherwise it
        /// throws, unless geraExcessao is false, in which case it returns false. Only Completa and
        /// SomenteLeitura are handled as requested levels, so any other requested value never
        /// grants access.
        /// </summary>
        public bool TemPermisssao(string permissaoId, TipoDePermissaoEnum permissaoRequerida, bool geraExcessao = true)
        {
            var codigoDoUsuario = _usuarioDoSapConectado.UserName.Split('\\').Last();
            var usuarioDoSap = _todosOsUsuariosSbo.ObterPorCodigo(codigoDoUsuario);
            // Master users get every permission with no further lookup, and no exception is thrown
            // for them.
            if (usuarioDoSap.Master) return true;

            var permissao = _todasAsAutorizacaoDeUsuario.ObterPor(usuarioDoSap.Codigo, permissaoId);
            var temPermissao = false;
            if (permissao != null)
                switch (permissaoRequerida)
                {
                    case TipoDePermissaoEnum.Completa:
                        temPermissao = permissao.TipoPermissaoEnum == TipoDePermissaoEnum.Completa;
                        break;
                    case TipoDePermissaoEnum.SomenteLeitura:
                        // Any stored type other than Nenhuma satisfies this request, including
                        // Completa.
                        temPermissao = permissao.TipoPermissaoEnum != TipoDePermissaoEnum.Nenhuma;
                        break;
                }

            // Group rows are read only when the user's own row did not grant access and the
            // version check returns true; otherwise the result rests on the user's row alone.
            if (!temPermissao && _sboVersion.EqualOrMoreThenSap91Pl04())
            {
                var grupos = _todosGrupoDoUsuario.ObterPor(usuarioDoSap.Codigo);
                foreach (var grupoDoUsuario in grupos)
                {
                    // Once a group grants access the remaining groups are skipped, so a later
                    // Nenhuma row cannot take it back. Null groups and groups with no row for this
                    // permission are passed over.
                    if (temPermissao) continue;
                    if (grupoDoUsuario == null) continue;
                    var permissaoGrupo = _todasAsAutorizacaoDoGrupo.ObterPor(grupoDoUsuario.GrupoId, permissaoId);
                    if (permissaoGrupo == null) continue;
                    switch (permissaoRequerida)
                    {
                        case TipoDePermissaoEnum.Completa:
                            temPermissao = permissaoGrupo.TipoPermissaoEnum == TipoDePermissaoEnum.Completa;
                            break;
                        case TipoDePermissaoEnum.SomenteLeitura:
                            temPermissao = permissaoGrupo.TipoPermissaoEnum != TipoDePermissaoEnum.Nenhuma;
                            break;
                    }
                }
            }

            if (!temPermissao & geraExcessao) throw new Exception("Usuário não tem permissão para acessar esse recurso !");
            return temPermissao;
        }

        public void VerificaSeHaNovaPermissao(ArvoreAutorizacaoDeUsuario autorizacaoDeUsuario)
        {
            // Wraps the root in a one-element list so it goes through the same walk as its
            // descendants; the root's PaiId is sent as the caller set it.
            VerificaSeHaNovaPermissao(new List<ArvoreAutorizacaoDeUsuario> { autorizacaoDeUsuario });
        }

        /// <summary>
        /// Depth-first, parent before children: each node is added or renamed before its children
        /// are visited, so a child's ParentID already exists when the child is added. Existing
        /// nodes only ever have their name changed.
        /// </summary>
        private void VerificaSeHaNovaPermissao(List<ArvoreAutorizacaoDeUsuario> autorizacoesDeUsuario)
        {
            foreach (var autorizacaoDeUsuario in autorizacoesDeUsuario)
            {
                var permissaoExistente = _todasAsArvoreAutorizacaoDeUsuario.ObterPor(autorizacaoDeUsuario.Id);
                if (permissaoExistente == null)
                {
                    Incluir(autorizacaoDeUsuario);
                }

                // A node added just above is not renamed in the same pass, because
                // permissaoExistente is still null for it.
                if (permissaoExistente != null && !Equals(permissaoExistente.Nome, autorizacaoDeUsuario.Nome))
                {
                    AtualizarNome(autorizacaoDeUsuario);
                }

                if (!autorizacaoDeUsuario.RamosFilhos.Any())
                {
                    continue;
                }
                // Each child's PaiId is overwritten with this node's Id, so the tree shape alone
                // decides the parent sent to SAP.
                autorizacaoDeUsuario.RamosFilhos.ForEach(a => a.PaiId = autorizacaoDeUsuario.Id);
                VerificaSeHaNovaPermissao(autorizacaoDeUsuario.RamosFilhos);
            }
        }

        private void Incluir(ArvoreAutorizacaoDeUsuario autorizacaoDeUsuario)
        {
            // Names over 64 characters are refused before any SAP call, and the exception ends the
            // walk for every node not yet visited.
            if (autorizacaoDeUsuario.Nome.Length > 64)
            {
                var falhaMsg = $"A autorização [{autorizacaoDeUsuario.Id}-{autorizacaoDeUsuario.Nome}] tem mais que 64 caracteres.";
                throw new Exception(falhaMsg);
            }

            var conectionStringSap = _controleDeTransacao.Company<ICompany>(_empresaDoSapConectada, _usuarioDoSapConectado);
            // If the company does not return a UserPermissionTree object, the node is skipped with
            // no error.
            if (conectionStringSap.GetBusinessObject(BoObjectTypes.oUserPermissionTree) is not UserPermissionTree userPermissionTree) return;
            userPermissionTree.PermissionID = autorizacaoDeUsuario.Id;
            userPermissionTree.ParentID = autorizacaoDeUsuario.PaiId;
            userPermissionTree.Name = autorizacaoDeUsuario.Nome;
            userPermissionTree.IsItem = autorizacaoDeUsuario.EhUmItem ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
            // Opcao is cast directly to BoUPTOptions, so its numeric values must match that enum.
            userPermissionTree.Options = (BoUPTOptions)autorizacaoDeUsuario.Opcao;

            // Add returns 0 on success; any other value raises an exception with the company's
            // last error code and description. The doubled braces survive interpolation as literal
            // {0} and {1}, which Fmt receives with those two values.
            var result = userPermissionTree.Add();
            if (result != 0)
                throw new Exception($"Erro ao tentar adicionar a autorização [{autorizacaoDeUsuario.Id} {autorizacaoDeUsuario.Nome}] :\n{{0}} - {{1}}".Fmt(conectionStringSap.GetLastErrorCode(), conectionStringSap.GetLastErrorDescription()));
        }

        private void AtualizarNome(ArvoreAutorizacaoDeUsuario autorizacaoDeUsuario)
        {
            var conectionStringSap = _controleDeTransacao.Company<ICompany>(_empresaDoSapConectada, _usuarioDoSapConectado);
            var userPermissionTree = conectionStringSap.GetBusinessObject(BoObjectTypes.oUserPermissionTree) as UserPermissionTree;
            // If the node cannot be loaded by its Id, the rename is skipped without error. Only
            // Name changes before Update, so the node's other properties keep their stored values.
            if (userPermissionTree != null && !userPermissionTree.GetByKey(autorizacaoDeUsuario.Id)) return;
            if (userPermissionTree == null) return;
            userPermissionTree.Name = autorizacaoDeUsuario.Nome;

            var result = userPermissionTree.Update();
            if (result != 0)
                throw new Exception($"Erro ao tentar atualizar a autorização [{autorizacaoDeUsuario.Id} {autorizacaoDeUsuario.Nome}] :\n{{0}} - {{1}}".Fmt(conectionStringSap.GetLastErrorCode(), conectionStringSap.GetLastErrorDescription()));
        }
    }
}
