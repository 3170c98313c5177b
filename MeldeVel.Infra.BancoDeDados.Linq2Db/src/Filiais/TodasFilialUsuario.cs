/*
 * Maps FilialUsuario to table USR6, with UserCode and BPLId as columns. It lists the branch links
 * of one user from the logged-in company's database.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Filiais
{
    public class TodasFilialUsuario : Repositorio<FilialUsuario>, ITodasFilialUsuario
    {
        private readonly IEmpresaLogada _empresaLogada;
        private readonly string _nomeDaTabela = "USR6";

        public TodasFilialUsuario(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaLogada = empresaLogada;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
            fluentMappingBuilder.Entity<FilialUsuario>().HasTableName(_nomeDaTabela)
                                .Property(p => p.UsuarioCodigo).HasColumnName("UserCode")
                                .Property(p => p.FilialCodigo).HasColumnName("BPLId");
        }

        public List<FilialUsuario> ObterPor(string usuarioCodigo)
        {
            return Executar(_empresaLogada.CompanyDb, db =>
            {
                // Both sides are uppercased, so the user code matches regardless of case. For
                // example, "admin" finds rows stored as "ADMIN".
                var query = ObterTabela<FilialUsuario>(db).Where(x => x.UsuarioCodigo.ToUpper() == usuarioCodigo.ToUpper());

                return query.ToList();
            });
        }
    }
}
