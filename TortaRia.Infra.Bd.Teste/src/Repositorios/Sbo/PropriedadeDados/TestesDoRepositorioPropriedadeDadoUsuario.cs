/*
 * Integration tests for the repository that takes a user code and returns the owner employee ids
 * (DonoTitular) whose data that user may see. Each test clears the user, employee, authorization,
 * team and branch tables, seeds the viewer in OUSR linked to an OHEM employee, adds other
 * employees, and adds an HEM5 row with six Y/N flags for the viewer. It then calls ObterPor and
 * checks which ids come back. The tests require the viewer's own id even with every flag "N", and
 * each flag adds one relation to the viewer.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Sbo.PropriedadeDados;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.PropriedadeDados;

[Collection("TestesMigracoesERepositorios")]
public class TestesDoRepositorioPropriedadeDadoUsuario
{
    /// <summary>
    /// The login code passed to ObterPor. The repository must get from this code to the OUSR row
    /// and then to the OHEM employee.
    /// </summary>
    private const string CodigoDoUsuarioViewer = "VIEWER01";

    /// <summary>
    /// Internal user number that ties the viewer's OUSR row to its OHEM row. CadastrarColaborador
    /// passes empId in this position, so colleagues use ids other than 1 to stay unlinked from the
    /// viewer.
    /// </summary>
    private const int CodigoInternoDoUsuarioViewer = 1;

    private readonly ITodasAsPropriedadeDadoUsuario _todasAsPropriedadeDadoUsuario;
    private readonly IBancoDeDadosParaTeste _banco;

    public TestesDoRepositorioPropriedadeDadoUsuario(TesteFixture fixture)
    {
        _todasAsPropriedadeDadoUsuario = fixture.Provider.GetRequiredService<ITodasAsPropriedadeDadoUsuario>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    /// <summary>
    /// Clears the authorization, team and branch tables before the employee and user tables. Two
    /// different helpers are used, LimparTabela and LimparTabelaComDelete, and each table keeps the
    /// one it has here.
    /// </summary>
    private void LimparTabelas()
    {
        _banco.LimparTabela("HEM5");
        _banco.LimparTabela("HTM1");
        _banco.LimparTabela("HEM10");
        _banco.LimparTabelaComDelete("OHEM");
        _banco.LimparTabelaComDelete("OUSR");
    }

    /// <summary>
    /// Inserts the user and its employee together, since a user with no OHEM row yields an empty
    /// list. In these tests a gestorId of 0 means the employee has no manager.
    /// </summary>
    private void CadastrarUsuarioViewer(int empId, int departamento, int gestorId)
    {
        _banco.Inserir("OUSR", DadosDePropriedadeDadoUsuarioParaTeste.ObterUsuario(CodigoInternoDoUsuarioViewer, CodigoDoUsuarioViewer));
        _banco.Inserir("OHEM", DadosDePropriedadeDadoUsuarioParaTeste.ObterColaborador(empId, CodigoInternoDoUsuarioViewer, departamento, gestorId));
    }

    /// <summary>
    /// Adds an employee that is not linked to the viewer's user. Such employees reach the result
    /// only through one of the flag relations.
    /// </summary>
    private void CadastrarColaborador(int empId, int departamento, int gestorId)
    {
        _banco.Inserir("OHEM", DadosDePropriedadeDadoUsuarioParaTeste.ObterColaborador(empId, empId, departamento, gestorId));
    }

    [Fact] // O proprio colaborador sempre entra na busca, mesmo quando o usuario nao tem nenhuma flag de subordinacao habilitada
    public void ObterPor_deve_retornar_o_proprio_colaborador_mesmo_sem_nenhuma_flag_habilitada()
    {
        LimparTabelas();

        CadastrarUsuarioViewer(100, 10, 0);
        // The six ObterAutorizacao flags, by the tests below, are in this order: department,
        // manager, peer, subordinate, team, branch. All "N" here, so only the viewer's own id 100
        // may come back.
        _banco.Inserir("HEM5", DadosDePropriedadeDadoUsuarioParaTeste.ObterAutorizacao(100, "N", "N", "N", "N", "N", "N"));

        List<PropriedadeDadoUsuario> propriedades = _todasAsPropriedadeDadoUsuario.ObterPor(CodigoDoUsuarioViewer);

        PropriedadeDadoUsuario propriedade = Assert.Single(propriedades);
        Assert.Equal(100, propriedade.DonoTitular);
    }

    [Fact] // Usuario que nao existe em OUSR retorna lista vazia
    public void ObterPor_com_usuario_inexistente_deve_retornar_lista_vazia()
    {
        LimparTabelas();

        // Nothing is seeded, so the code is not found in OUSR and the result is empty with no
        // exception.
        List<PropriedadeDadoUsuario> propriedades = _todasAsPropriedadeDadoUsuario.ObterPor("USUARIO-INEXISTENTE");

        Assert.Empty(propriedades);
    }

    [Fact] // Usuario valido, mas sem colaborador vinculado em OHEM, retorna lista vazia
    public void ObterPor_com_usuario_sem_colaborador_vinculado_deve_retornar_lista_vazia()
    {
        LimparTabelas();

        // The user exists but has no employee, which shows that the OHEM link is required before
        // any owner is produced.
        _banco.Inserir("OUSR", DadosDePropriedadeDadoUsuarioParaTeste.ObterUsuario(CodigoInternoDoUsuarioViewer, CodigoDoUsuarioViewer));

        List<PropriedadeDadoUsuario> propriedades = _todasAsPropriedadeDadoUsuario.ObterPor(CodigoDoUsuarioViewer);

        Assert.Empty(propriedades);
    }

    [Fact] // Flag dept: o colaborador do mesmo departamento entra na lista, o de outro departamento (20) nao e atrelado ao dono 100
    public void ObterPor_com_flag_dept_deve_retornar_colaborador_do_mesmo_departamento_e_nao_o_de_outro()
    {
        LimparTabelas();

        // Viewer 100 is in department 10, 200 shares department 10, and 300 is in department 20.
        // With only the department flag set, the expected result is 100 and 200.
        CadastrarUsuarioViewer(100, 10, 0);
        CadastrarColaborador(200, 10, 0);
        CadastrarColaborador(300, 20, 0);
        _banco.Inserir("HEM5", DadosDePropriedadeDadoUsuarioParaTeste.ObterAutorizacao(100, "Y", "N", "N", "N", "N", "N"));

        List<PropriedadeDadoUsuario> propriedades = _todasAsPropriedadeDadoUsuario.ObterPor(CodigoDoUsuarioViewer);

        List<int> donos = propriedades.Select(r => r.DonoTitular).ToList();

        Assert.Contains(100, donos);
        Assert.Contains(200, donos);
        Assert.DoesNotContain(300, donos);
    }

    /// <summary>
    /// Subordinate flag goes downward: employees whose manager is the viewer (200 has manager 100).
    /// 300 has manager 0 and must stay out.
    /// </summary>
    [Fact] // Flag subord: 200 reporta a 100 e entra na lista; 300 nao reporta a ninguem e fica de fora
    public void ObterPor_com_flag_subord_deve_retornar_os_subordinados_e_nao_quem_nao_reporta_a_ele()
    {
        LimparTabelas();

        // Only 200 has manager 100. 300 has manager 0 and, with the subordinate flag alone, must
        // be left out.
        CadastrarUsuarioViewer(100, 10, 0);
        CadastrarColaborador(200, 20, 100);
        CadastrarColaborador(300, 30, 0);
        _banco.Inserir("HEM5", DadosDePropriedadeDadoUsuarioParaTeste.ObterAutorizacao(100, "N", "N", "N", "Y", "N", "N"));

        List<PropriedadeDadoUsuario> propriedades = _todasAsPropriedadeDadoUsuario.ObterPor(CodigoDoUsuarioViewer);

        List<int> donos = propriedades.Select(r => r.DonoTitular).ToList();

        Assert.Contains(100, donos);
        Assert.Contains(200, donos);
        Assert.DoesNotContain(300, donos);
    }

    /// <summary>
    /// Manager flag goes upward: the viewer 200 reports to 100, so the viewer's own manager is
    /// returned.
    /// </summary>
    [Fact] // Flag manager: o colaborador 200 reporta a 100, entao o gestor 100 entra na lista
    public void ObterPor_com_flag_manager_deve_retornar_o_gestor_quando_o_colaborador_tem_gestor()
    {
        LimparTabelas();

        // The viewer here is employee 200 with manager 100, and 100 exists as an employee. The
        // manager flag (second) must add 100 next to 200.
        CadastrarUsuarioViewer(200, 20, 100);
        CadastrarColaborador(100, 10, 0);
        _banco.Inserir("HEM5", DadosDePropriedadeDadoUsuarioParaTeste.ObterAutorizacao(200, "N", "Y", "N", "N", "N", "N"));

        List<PropriedadeDadoUsuario> propriedades = _todasAsPropriedadeDadoUsuario.ObterPor(CodigoDoUsuarioViewer);

        List<int> donos = propriedades.Select(r => r.DonoTitular).ToList();

        Assert.Contains(200, donos);
        Assert.Contains(100, donos);
    }

    [Fact] // Flag subord sem gestor: so o proprio colaborador entra na lista
    public void ObterPor_com_flag_subord_e_sem_gestor_nao_deve_trazer_colaborador_algum_alem_do_proprio()
    {
        LimparTabelas();

        // 200 has manager 0, not 100, so the viewer has no subordinates and the result holds only
        // the viewer.
        CadastrarUsuarioViewer(100, 10, 0);
        CadastrarColaborador(200, 20, 0);
        _banco.Inserir("HEM5", DadosDePropriedadeDadoUsuarioParaTeste.ObterAutorizacao(100, "N", "N", "N", "Y", "N", "N"));

        List<PropriedadeDadoUsuario> propriedades = _todasAsPropriedadeDadoUsuario.ObterPor(CodigoDoUsuarioViewer);

        PropriedadeDadoUsuario propriedade = Assert.Single(propriedades);
        Assert.Equal(100, propriedade.DonoTitular);
    }

    [Fact] // Flag "peer": 200 e 300 reportam ao mesmo gestor (100); 400 reporta a outro gestor e fica de fora
    public void ObterPor_com_flag_peer_deve_retornar_colega_do_mesmo_gestor_e_nao_o_de_outro_gestor()
    {
        LimparTabelas();

        // 200 and 300 both have manager 100, while 400 has manager 999. Manager 100 is not seeded
        // as an employee, and the test does not check for it.
        CadastrarUsuarioViewer(200, 20, 100);
        CadastrarColaborador(300, 30, 100);
        CadastrarColaborador(400, 40, 999);
        _banco.Inserir("HEM5", DadosDePropriedadeDadoUsuarioParaTeste.ObterAutorizacao(200, "N", "N", "Y", "N", "N", "N"));

        List<PropriedadeDadoUsuario> propriedades = _todasAsPropriedadeDadoUsuario.ObterPor(CodigoDoUsuarioViewer);

        List<int> donos = propriedades.Select(r => r.DonoTitular).ToList();

        Assert.Contains(200, donos);
        Assert.Contains(300, donos);
        Assert.DoesNotContain(400, donos);
    }

    [Fact] // Dois colaboradores sem gestor nao sao tratados como colegas pela flag peer
    public void ObterPor_com_flag_peer_e_dois_colaboradores_sem_gestor_nao_deve_trata_los_como_colegas()
    {
        LimparTabelas();

        // Both have manager 0. The single-result assertion requires that a shared "no manager"
        // value does not count as a shared manager.
        CadastrarUsuarioViewer(200, 20, 0);
        CadastrarColaborador(300, 30, 0);
        _banco.Inserir("HEM5", DadosDePropriedadeDadoUsuarioParaTeste.ObterAutorizacao(200, "N", "N", "Y", "N", "N", "N"));

        List<PropriedadeDadoUsuario> propriedades = _todasAsPropriedadeDadoUsuario.ObterPor(CodigoDoUsuarioViewer);

        PropriedadeDadoUsuario propriedade = Assert.Single(propriedades);
        Assert.Equal(200, propriedade.DonoTitular);
    }

    [Fact] // Flag team: depende dos DOIS membros estarem cadastrados na mesma equipe em HTM1
    public void ObterPor_com_flag_team_deve_retornar_colega_da_mesma_equipe_e_nao_o_de_outra_equipe()
    {
        LimparTabelas();

        CadastrarUsuarioViewer(100, 10, 0);
        CadastrarColaborador(200, 20, 0);
        CadastrarColaborador(300, 30, 0);

        // Team 1 holds 100 and 200, and team 2 holds 300. The HTM1 membership rows, not department
        // or manager, decide which colleagues match.
        _banco.Inserir("HTM1", new List<Dictionary<string, object?>>
        {
            DadosDePropriedadeDadoUsuarioParaTeste.ObterEquipe(teamId: 1, empId: 100),
            DadosDePropriedadeDadoUsuarioParaTeste.ObterEquipe(teamId: 1, empId: 200),
            DadosDePropriedadeDadoUsuarioParaTeste.ObterEquipe(teamId: 2, empId: 300)
        });

        _banco.Inserir("HEM5", DadosDePropriedadeDadoUsuarioParaTeste.ObterAutorizacao(100, "N", "N", "N", "N", "Y", "N"));

        List<PropriedadeDadoUsuario> propriedades = _todasAsPropriedadeDadoUsuario.ObterPor(CodigoDoUsuarioViewer);

        List<int> donos = propriedades.Select(r => r.DonoTitular).ToList();

        Assert.Contains(100, donos);
        Assert.Contains(200, donos);
        Assert.DoesNotContain(300, donos);
    }

    [Fact] // Flag branch: mesmo esquema da flag team, so que em HEM10 (filial)
    public void ObterPor_com_flag_branch_deve_retornar_colega_da_mesma_filial_e_nao_o_de_outra_filial()
    {
        LimparTabelas();

        CadastrarUsuarioViewer(100, 10, 0);
        CadastrarColaborador(200, 20, 0);
        CadastrarColaborador(300, 30, 0);

        // Branch 1 holds 100 and 200, and branch 2 holds 300. These HEM10 rows decide the branch
        // relation the same way HTM1 does for teams.
        _banco.Inserir("HEM10", new List<Dictionary<string, object?>>
        {
            DadosDePropriedadeDadoUsuarioParaTeste.ObterFilial(bplId: 1, empId: 100),
            DadosDePropriedadeDadoUsuarioParaTeste.ObterFilial(bplId: 1, empId: 200),
            DadosDePropriedadeDadoUsuarioParaTeste.ObterFilial(bplId: 2, empId: 300)
        });

        _banco.Inserir("HEM5", DadosDePropriedadeDadoUsuarioParaTeste.ObterAutorizacao(100, "N", "N", "N", "N", "N", "Y"));

        List<PropriedadeDadoUsuario> propriedades = _todasAsPropriedadeDadoUsuario.ObterPor(CodigoDoUsuarioViewer);

        List<int> donos = propriedades.Select(r => r.DonoTitular).ToList();

        Assert.Contains(100, donos);
        Assert.Contains(200, donos);
        Assert.DoesNotContain(300, donos);
    }

    [Fact] // O mesmo colaborador nao se duplica: aqui o colaborador 200 corresponde por DOIS caminhos (departamento e equipe)
    public void ObterPor_com_colaborador_correspondendo_a_duas_relacoes_deve_retorna_lo_uma_unica_vez()
    {
        LimparTabelas();

        CadastrarUsuarioViewer(100, 10, 0);
        CadastrarColaborador(200, 10, 0);

        _banco.Inserir("HTM1", new List<Dictionary<string, object?>>
        {
            DadosDePropriedadeDadoUsuarioParaTeste.ObterEquipe(teamId: 1, empId: 100),
            DadosDePropriedadeDadoUsuarioParaTeste.ObterEquipe(teamId: 1, empId: 200)
        });

        // The department and team flags are both "Y", and 200 matches through both. Assert.Single
        // with a predicate requires exactly one entry with owner 200, so the repository must
        // remove duplicates.
        _banco.Inserir("HEM5", DadosDePropriedadeDadoUsuarioParaTeste.ObterAutorizacao(100, "Y", "N", "N", "N", "Y", "N"));

        List<PropriedadeDadoUsuario> propriedades = _todasAsPropriedadeDadoUsuario.ObterPor(CodigoDoUsuarioViewer);

        Assert.Single(propriedades, r => r.DonoTitular == 200);
    }
}
