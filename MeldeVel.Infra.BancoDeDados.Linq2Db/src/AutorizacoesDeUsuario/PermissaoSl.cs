/*
 * Offers the same permission check and permission-tree sync as Permissao, but writes the tree as
 * JSON through the SAP Business One Service Layer instead of the DI API. Reads still go through
 * the shared repositories. TemPermisssao resolves the user, lets master users through, then tries
 * the user's own row and, after the version check, each group. VerificaSeHaNovaPermissao walks the
 * tree parent first: it POSTs nodes the repository lacks and PATCHes the name of nodes whose
 * stored name differs. Each request is waited on synchronously, and failures are rethrown with the
 * node's Id and name.
 */
using System;
using System.Linq;
using SimpleJson;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Extencoes;
using MeldeVel.Dominio.Sbo.Usuarios;
using System.Collections.Generic;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AutorizacoesDeUsuario
{
    public class PermissaoSl : IPermissao
    {
        private readonly IUsuarioConectado _usuarioDoSapConectado;
        private readonly ITodasAsAutorizacaoDeUsuario _todasAsAutorizacaoDeUsuario;
        private readonly ITodosGrupoDoUsuario _todosGrupoDoUsuario;
        private readonly ITodasAsAutorizacaoDoGrupo _todasAsAutorizacaoDoGrupo;
        private readonly ITodosSboVersion _sboVersion;
        private readonly ITodasAsArvoreAutorizacaoDeUsuario _todasAsArvoreAutorizacaoDeUsuario;
        private readonly ITodosOsUsuariosSbo _todosOsUsuariosSbo;
        private readonly IServiceLayerApi _serviceLayerApi;

        public PermissaoSl(IUsuarioConectado usuarioDoSapConectado, ITodasAsAutorizacaoDeUsuario todasAsAutorizacaoDeUsuario, ITodosGrupoDoUsuario todosGrupoDoUsuario, ITodasAsAutorizacaoDoGrupo todasAsAutorizacaoDoGrupo, ITodosSboVersion sboVersion, ITodasAsArvoreAutorizacaoDeUsuario todasAsArvoreAutorizacaoDeUsuario, ITodosOsUsuariosSbo todosOsUsuariosSbo, IServiceLayerApi serviceLayerApi)
        {
            _usuarioDoSapConectado = usuarioDoSapConectado;
            _todasAsAutorizacaoDeUsuario = todasAsAutorizacaoDeUsuario;
            _todosGrupoDoUsuario = todosGrupoDoUsuario;
            _todasAsAutorizacaoDoGrupo = todasAsAutorizacaoDoGrupo;
            _sboVersion = sboVersion;
            _todasAsArvoreAutorizacaoDeUsuario = todasAsArvoreAutorizacaoDeUsuario;
            _todosOsUsuariosSbo = todosOsUsuariosSbo;
            _serviceLayerApi = serviceLayerApi;
        }

        /// <summary>
        /// Gives the same outcome as Permissao.TemPermisssao: the user's row is tried first, then
        /// the groups. A requested level other than Completa or SomenteLeitura never grants access,
        /// and the method throws unless geraExcessao is false.
        /// </summary>
        public bool TemPermisssao(string permissaoId, TipoDePermissaoEnum permissaoRequerida, bool geraExcessao = true)
        {
            var codigoDoUsuario = _usuarioDoSapConectado.UserName.Split('\\').Last();
            var usuarioDoSap = _todosOsUsuariosSbo.ObterPorCodigo(codigoDoUsuario);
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

            // Group rows are read only when the user's own row fails and the version check returns
            // true.
            if (!temPermissao && _sboVersion.EqualOrMoreThenSap91Pl04())
            {
                var grupos = _todosGrupoDoUsuario.ObterPor(usuarioDoSap.Codigo);
                foreach (var grupoDoUsuario in grupos)
                {
                    // The first granting group wins and the rest are skipped; null groups and
                    // groups with no row for this permission are ignored.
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
            VerificaSeHaNovaPermissao(new List<ArvoreAutorizacaoDeUsuario> { autorizacaoDeUsuario });
        }

        /// <summary>
        /// Parents are written before their children, so each child's ParentID refers to a node
        /// already present. Existing nodes whose name is unchanged cause no request at all.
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

                if (permissaoExistente != null && !Equals(permissaoExistente.Nome, autorizacaoDeUsuario.Nome))
                {
                    AtualizarNome(autorizacaoDeUsuario);
                }

                if (!autorizacaoDeUsuario.RamosFilhos.Any())
                {
                    continue;
                }
                // Sets each child's PaiId from this node's Id before recursing, replacing whatever
                // value the child held.
                autorizacaoDeUsuario.RamosFilhos.ForEach(a => a.PaiId = autorizacaoDeUsuario.Id);
                VerificaSeHaNovaPermissao(autorizacaoDeUsuario.RamosFilhos);
            }
        }

        private void Incluir(ArvoreAutorizacaoDeUsuario autorizacaoDeUsuario)
        {
            // This check sits outside the try, so its message reaches the caller without the
            // wrapping applied below.
            if (autorizacaoDeUsuario.Nome.Length > 64)
            {
                var falhaMsg = $"A autorização [{autorizacaoDeUsuario.Id}-{autorizacaoDeUsuario.Nome}] tem mais que 64 caracteres.";
                throw new Exception(falhaMsg);
            }

            try
            {
                var json = new JsonObject();
                json.AddNew("PermissionID", autorizacaoDeUsuario.Id);
                json.AddNew("ParentID", autorizacaoDeUsuario.PaiId);
                json.AddNew("Name", autorizacaoDeUsuario.Nome);
                json.AddNew("IsItem", autorizacaoDeUsuario.EhUmItem ? "tYES" : "tNO");
                // Options is sent by name; any value ObterOpcao does not map is sent as an empty
                // string.
                json.AddNew("Options", ObterOpcao(autorizacaoDeUsuario.OpcaoEnum));

                var connectionSql = _serviceLayerApi.ObterServiceLayer(null);
                var requestSql = connectionSql.Request("UserPermissionTree");
                var taskSaved = requestSql.PostAsync(json);
                // Wait blocks the caller until the POST completes, and rethrows a faulted task's
                // error wrapped in an AggregateException.
                taskSaved.Wait();
            }
            catch (Exception e)
            {
                // Any failure inside the try, including building the JSON or getting the
                // connection, becomes a new Exception whose message holds the original message
                // plus the node's Id and name.
                var msg = $"Erro [{e.Message}],ao tentar adicionar a autorização [{autorizacaoDeUsuario.Id} {autorizacaoDeUsuario.Nome}]";
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// Maps the two handled option values to their Service Layer names; every other value gives
        /// an empty string.
        /// </summary>
        private string ObterOpcao(TipoDeOpcaoEnum opcao)
        {
            switch (opcao)
            {
                case TipoDeOpcaoEnum.FullNone:
                    return "bou_FullNone";
                case TipoDeOpcaoEnum.FullReadNone:
                    return "bou_FullReadNone";
            }
            return string.Empty;
        }

        private void AtualizarNome(ArvoreAutorizacaoDeUsuario autorizacaoDeUsuario)
        {
            // Re-reads the node and sends no request if it is not found at that moment.
            var permissaoExistente = _todasAsArvoreAutorizacaoDeUsuario.ObterPor(autorizacaoDeUsuario.Id);
            if (permissaoExistente == null) return;
            try
            {
                var json = new JsonObject();
                json.AddNew("Name", autorizacaoDeUsuario.Nome);

                var connectionSql = _serviceLayerApi.ObterServiceLayer(null);
                // The Id is placed in quotes in the key segment, so the PATCH targets that one
                // node. The body carries only Name, so the node's other fields keep their stored
                // values.
                var requestSql = connectionSql.Request($"UserPermissionTree('{autorizacaoDeUsuario.Id}')");
                var taskSaved = requestSql.PatchAsync(json);
                taskSaved.Wait();
            }
            catch (Exception e)
            {
                var msg = $"Erro [{e.Message}],ao tentar atualizar a autorização [{autorizacaoDeUsuario.Id} {autorizacaoDeUsuario.Nome}]";
                throw new Exception(msg);
            }
        }
    }
}
