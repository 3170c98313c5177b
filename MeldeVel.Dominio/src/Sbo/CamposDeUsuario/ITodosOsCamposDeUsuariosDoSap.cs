/*
 * Declares reads and writes of SAP user fields and tables: listing the fields of given tables,
 * several existence checks, inserting fields, and creating or checking a user table.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace MeldeVel.Dominio.Sbo.CamposDeUsuario
{
    public interface ITodosOsCamposDeUsuariosDoSap
    {
        List<CampoDeUsuarioDoSap> ObterTodos(IEmpresaLogada empresa, params string[] tabelas);
        bool ExisteCampo(IEmpresaLogada empresa, string tabela, string nomeDoCampo);
        /// <summary>
        /// Takes an IEmpresaLocal and a field object, while the other field checks take
        /// IEmpresaLogada with table and field names.
        /// </summary>
        bool ExisteCampos(IEmpresaLocal empresaLocal, CampoDeUsuarioDoSap camposDeUsuarioDoSap);
        bool ExisteCampoIgual(IEmpresaLogada empresa, string tabela, string nomeDoCampo);
        /// <summary>
        /// EmpresaLocal comes first with a null default because a params array must be the last
        /// parameter.
        /// </summary>
        void Incluir(EmpresaLocal empresaLocal = null, params CampoDeUsuarioDoSap[] camposDeUsuarioDoSap);
        void CriarTabelaUsuario(string nomeDaTabela, string descricaoDaTabela, EmpresaLocal empresaLocal = null);
        bool ExisteTabelaDeUsuario(string nomeDaTabela, EmpresaLocal empresaLocal = null);
    }
}
