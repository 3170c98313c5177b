/*
 * Finds, for one user code, which employees' records that user reaches for each object type,
 * following the per-object flags in HEM5 for the user's own employee. ObterPor takes the SQL text
 * from ObterQueryPropriedadeDados and rewrites the parameter marker to the colon form when the
 * connection is HANA. It then runs the text with the user code bound as a parameter. Each result
 * row is mapped into PropriedadeDadoUsuario through the TipoObjeto and DonoTitular column aliases.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.PropriedadeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PropriedadeDados;

public class TodasAsPropriedadeDadoUsuario : Repositorio<PropriedadeDadoUsuario>, ITodasAsPropriedadeDadoUsuario
{
    private readonly IEmpresaLogada _empresaLogada;
    private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;

    public TodasAsPropriedadeDadoUsuario(
        IControleDeTransacao controleDeTransacao,
        IEmpresaLogada empresaLogada,
        ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados,
        MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
        _tiposDeConexaoComBancoDeDados = tiposDeConexaoComBancoDeDados;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    { }

    public List<PropriedadeDadoUsuario> ObterPor(string usuario)
    {
        var isHana = _tiposDeConexaoComBancoDeDados.IsHana();

        var query = ObterQueryPropriedadeDados();

        if (isHana)
        {
            // Replace changes every "@usuario" in the text, and the parameter name stays
            // "usuario", so the same DataParameter binds on both databases. Example: U."USER_CODE"
            // = @usuario becomes U."USER_CODE" = :usuario.
            query = query.Replace("@usuario", ":usuario");
        }

        // Binding the user code as a VarChar parameter keeps its value out of the SQL text on both
        // databases.
        var parametroUsuario = new DataParameter("usuario", usuario, DataType.VarChar);

        // Rows are mapped to PropriedadeDadoUsuario by column name, so renaming the TipoObjeto or
        // DonoTitular aliases in the SQL breaks the mapping.
        return this.Executar(_empresaLogada.CompanyDb, db => db.Query<PropriedadeDadoUsuario>(query, parametroUsuario).ToList());
    }

    private string ObterQueryPropriedadeDados()
    {
        // E2 is joined to every employee (ON 1 = 1) and the WHERE keeps only those reached by a
        // rule. The user always sees their own employee, and each HEM5 flag other than 'N' adds
        // department, manager, peer, subordinate, team or branch matches. Peer and manager
        // need E1.manager > 0, so employees with no manager never match everyone else with no
        // manager. DISTINCT removes the repeats that several matching rules or team and branch
        // rows produce.
        var query = @"SELECT DISTINCT
                                H.""Object""           AS ""TipoObjeto"",
                                E2.""empID""           AS ""DonoTitular""
                            FROM ""OHEM"" E1
                            INNER JOIN ""OUSR"" U
                                ON U.""USERID"" = E1.""userId""
                            INNER JOIN ""HEM5"" H
                                ON H.""empID"" = E1.""empID""
                            INNER JOIN ""OHEM"" E2
                                ON 1 = 1
                            LEFT JOIN ""HTM1"" TM1
                                ON TM1.""empID"" = E1.""empID""
                            LEFT JOIN ""HTM1"" TM2
                                ON TM2.""teamID"" = TM1.""teamID""
                               AND TM2.""empID"" = E2.""empID""
                            LEFT JOIN ""HEM10"" B1
                                ON B1.""empID"" = E1.""empID""
                            LEFT JOIN ""HEM10"" B2
                                ON B2.""BPLId"" = B1.""BPLId""
                               AND B2.""empID"" = E2.""empID""
                            WHERE
                                U.""USER_CODE"" = @usuario
                                AND
                                (
                                    E2.""empID"" = E1.""empID""
                                    OR (H.""Dept""    <> 'N' AND E2.""dept""    = E1.""dept"")
                                    OR (H.""Manager"" <> 'N' AND E1.""manager"" > 0 AND E2.""empID""   = E1.""manager"")
                                    OR (H.""Peer""    <> 'N' AND E1.""manager"" > 0 AND E2.""manager"" = E1.""manager"")
                                    OR (H.""Subord""  <> 'N' AND E2.""manager"" = E1.""empID"")
                                    OR (H.""Team""    <> 'N' AND TM2.""empID"" IS NOT NULL)
                                    OR (H.""Branch""  <> 'N' AND B2.""empID"" IS NOT NULL)
                                );";
        // The joins from OHEM to OUSR and HEM5 are inner joins, so a user with no linked employee,
        // or whose employee has no HEM5 row, gets an empty list. Otherwise each row pairs one
        // object type with one employee the user can see.
        return query;
    }
}
