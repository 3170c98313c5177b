/*
 * Tests the extension methods for IMigrationInfoSbo, ICompany, UserFields, Recordset and COM
 * release, using Moq fakes of the SAP Business One DI API interfaces. Each test builds a chain of
 * mocks, typically ICompany.GetBusinessObject returning a Recordset whose Fields.Item yields a
 * Field, then calls one extension and checks the result, the calls made on the mocks, or the
 * exception raised. Field names are registered on the mocks only in their "U_"-prefixed form. So a
 * lookup under any other name gets Moq's loose default of null, which is how the prefix tests see
 * whether the name was rewritten. The two private helpers build these chains for the user-field
 * and recordset tests.
 */
using System;
using SAPbobsCOM;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using Moq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Extencoes;

public class TesteExtensionsForIMigrationInfoSbo
{
    /// <summary>
    /// The message test requires this code, its description and the caller's context text all to
    /// appear in the exception message.
    /// </summary>
    private const int CodigoDoUltimoErroDoSap = -2028;
    private const string DescricaoDoUltimoErroDoSap = "Registro nao encontrado";
    private const string ContextoDaMensagem = "Falha ao gravar o lancamento";
    private const string ConsultaDeTeste = "SELECT 1";
    private const int ValorEscalarDeTeste = 42;
    /// <summary>
    /// These two names differ only by the "U_" prefix; helpers register only the prefixed one, so
    /// reaching the field through the bare name proves the extension added the prefix.
    /// </summary>
    private const string NomeDoCampoSemPrefixo = "CampoTeste";
    private const string NomeDoCampoComPrefixo = "U_CampoTeste";
    private const string ValorAntigoDoCampo = "valor-antigo";
    private const string ValorNovoDoCampo = "valor-novo";
    private const string ValorIgualDoCampo = "valor-igual";
    private const string ValorQualquerDoCampo = "valor";
    private const string MensagemDeErroSimulada = "campo nao encontrado";

    [Fact]
    public void Deve_considerar_a_migracao_atribuida_quando_nao_e_o_adaptador_de_nao_atribuidas()
    {
        // A default loose mock with no setups must be reported as attributed by IsAttributed.
        var migracao = new Mock<IMigrationInfoSbo>().Object;

        var atribuida = migracao.IsAttributed();

        Assert.True(atribuida);
    }

    [Fact]
    public void Deve_lancar_excecao_com_o_codigo_e_a_descricao_do_ultimo_erro_do_sap()
    {
        var empresa = new Mock<ICompany>();
        empresa.Setup(x => x.GetLastErrorCode())
            .Returns(CodigoDoUltimoErroDoSap);
        empresa.Setup(x => x.GetLastErrorDescription())
            .Returns(DescricaoDoUltimoErroDoSap);

        // Assert.Throws matches the exact type, so the extension must throw a plain Exception, not
        // a subclass.
        var excecao = Assert.Throws<Exception>(
            () => empresa.Object.ThrowExceptionForLastError(ContextoDaMensagem));

        Assert.Contains(ContextoDaMensagem, excecao.Message);
        Assert.Contains(CodigoDoUltimoErroDoSap.ToString(), excecao.Message);
        Assert.Contains(DescricaoDoUltimoErroDoSap, excecao.Message);
    }

    [Fact]
    public void Deve_adicionar_prefixo_u_ao_gravar_quando_o_nome_do_campo_nao_possui()
    {
        var (userFields, fieldMock) = ObterUserFieldsComCampo(
            NomeDoCampoComPrefixo,
            ValorAntigoDoCampo);

        userFields.Object.SetUserField(NomeDoCampoSemPrefixo, ValorNovoDoCampo);

        // The setter can only be reached if "CampoTeste" was turned into "U_CampoTeste", the sole
        // name the Fields mock answers.
        fieldMock.VerifySet(x => x.Value = ValorNovoDoCampo);
    }

    [Fact]
    public void Nao_deve_duplicar_prefixo_u_ao_gravar_quando_o_nome_do_campo_ja_possui()
    {
        var (userFields, fieldMock) = ObterUserFieldsComCampo(
            NomeDoCampoComPrefixo,
            ValorAntigoDoCampo);

        userFields.Object.SetUserField(NomeDoCampoComPrefixo, ValorNovoDoCampo);

        // Had the prefix been doubled to "U_U_CampoTeste", Item would return null and this setter
        // would never be called.
        fieldMock.VerifySet(x => x.Value = ValorNovoDoCampo);
    }

    [Fact]
    public void Nao_deve_alterar_o_campo_quando_o_valor_informado_e_nulo()
    {
        var (userFields, fieldMock) = ObterUserFieldsComCampo(
            NomeDoCampoComPrefixo,
            ValorAntigoDoCampo);

        userFields.Object.SetUserField(NomeDoCampoSemPrefixo, null);

        // A null value must leave the field untouched: no write of any value at all.
        fieldMock.VerifySet(x => x.Value = It.IsAny<object>(), Times.Never);
    }

    [Fact]
    public void Nao_deve_alterar_o_campo_quando_o_valor_informado_e_igual_ao_atual()
    {
        var (userFields, fieldMock) = ObterUserFieldsComCampo(
            NomeDoCampoComPrefixo,
            ValorIgualDoCampo);

        userFields.Object.SetUserField(NomeDoCampoSemPrefixo, ValorIgualDoCampo);

        // The current value and the new one are equal, so the extension must skip the write
        // entirely.
        fieldMock.VerifySet(x => x.Value = It.IsAny<object>(), Times.Never);
    }

    [Fact]
    public void Deve_encapsular_excecao_ao_falhar_gravar_valor_no_campo_de_usuario()
    {
        var fields = new Mock<Fields>();
        // The lookup under the prefixed name throws, so the extension must wrap the failure in a
        // plain Exception.
        fields.Setup(x => x.Item(NomeDoCampoComPrefixo))
            .Throws(new InvalidOperationException(MensagemDeErroSimulada));

        var userFields = new Mock<UserFields>();
        userFields.Setup(x => x.Fields).Returns(fields.Object);

        var excecao = Assert.Throws<Exception>(
            () => userFields.Object.SetUserField(NomeDoCampoSemPrefixo, ValorQualquerDoCampo));

        // The wrapping message must carry the name as the caller passed it, without the prefix,
        // plus the inner error text.
        Assert.Contains(NomeDoCampoSemPrefixo, excecao.Message);
        Assert.Contains(MensagemDeErroSimulada, excecao.Message);
    }

    [Fact]
    public void Deve_adicionar_prefixo_u_ao_ler_quando_o_nome_do_campo_nao_possui()
    {
        var recordset = ObterRecordsetComCampo(
            NomeDoCampoComPrefixo,
            ValorEscalarDeTeste.ToString());

        // The field holds the string "42", so GetValue<int> must both resolve the prefixed name
        // and convert the text to the integer 42.
        var valor = recordset.Object.GetValue<int>(NomeDoCampoSemPrefixo);

        Assert.Equal(ValorEscalarDeTeste, valor);
    }

    [Fact]
    public void Nao_deve_duplicar_prefixo_u_ao_ler_quando_o_nome_do_campo_ja_possui()
    {
        var recordset = ObterRecordsetComCampo(
            NomeDoCampoComPrefixo,
            ValorEscalarDeTeste.ToString());

        var valor = recordset.Object.GetValue<int>(NomeDoCampoComPrefixo);

        Assert.Equal(ValorEscalarDeTeste, valor);
    }

    [Fact]
    public void Deve_encapsular_excecao_ao_falhar_ler_valor_do_campo_de_usuario()
    {
        var fields = new Mock<Fields>();
        // Reading fails the same way as writing: the inner error from Item must surface inside a
        // plain Exception naming the field.
        fields.Setup(x => x.Item(NomeDoCampoComPrefixo))
            .Throws(new InvalidOperationException(MensagemDeErroSimulada));

        var recordset = new Mock<Recordset>();
        recordset.Setup(x => x.Fields).Returns(fields.Object);

        var excecao = Assert.Throws<Exception>(
            () => recordset.Object.GetValue<int>(NomeDoCampoSemPrefixo));

        Assert.Contains(NomeDoCampoSemPrefixo, excecao.Message);
        Assert.Contains(MensagemDeErroSimulada, excecao.Message);
    }

    [Fact]
    public void Deve_obter_os_metadados_da_tabela_de_usuario()
    {
        var metadados = new Mock<UserTablesMD>();
        var empresa = new Mock<ICompany>();
        // Only the oUserTables business object type is set up, so GetUserTableMd must request
        // exactly that type and return the instance itself.
        empresa.Setup(x => x.GetBusinessObject(BoObjectTypes.oUserTables))
            .Returns(metadados.Object);

        var resultado = empresa.Object.GetUserTableMd();

        Assert.Same(metadados.Object, resultado);
    }

    [Fact]
    public void Deve_obter_os_metadados_do_campo_de_usuario()
    {
        var metadados = new Mock<UserFieldsMD>();
        var empresa = new Mock<ICompany>();
        // Same as the table case but keyed on oUserFields, so each metadata getter must ask for
        // its own object type.
        empresa.Setup(x => x.GetBusinessObject(BoObjectTypes.oUserFields))
            .Returns(metadados.Object);

        var resultado = empresa.Object.GetUserFieldMd();

        Assert.Same(metadados.Object, resultado);
    }

    [Fact]
    public void Deve_devolver_o_valor_padrao_do_tipo_quando_o_recordset_de_escalar_esta_vazio()
    {
        var recordset = new Mock<Recordset>();
        // EoF is true before any row is read, so SqlExecuteScalar<int> must fall back to
        // default(int), which is 0.
        recordset.Setup(x => x.EoF).Returns(true);

        var empresa = new Mock<ICompany>();
        empresa.Setup(x => x.GetBusinessObject(BoObjectTypes.BoRecordset))
            .Returns(recordset.Object);

        var valor = empresa.Object.SqlExecuteScalar<int>(ConsultaDeTeste);

        Assert.Equal(0, valor);
    }

    [Fact]
    public void Deve_falhar_ao_ler_valor_escalar_quando_o_sbo_nao_cria_o_recordset()
    {
        var empresa = new Mock<ICompany>();
        // The lambda form of Returns is used because passing null directly would be ambiguous
        // between Moq's value and delegate overloads.
        empresa.Setup(x => x.GetBusinessObject(BoObjectTypes.BoRecordset))
            .Returns(() => null!);

        // Record.Exception captures whatever is thrown so the exact type can be checked; a null
        // recordset must surface as NullReferenceException, not be wrapped.
        var excecao = Record.Exception(
            () => empresa.Object.SqlExecuteScalar<int>(ConsultaDeTeste));

        Assert.IsType<NullReferenceException>(excecao);
    }

    [Fact]
    public void Deve_devolver_lista_vazia_quando_o_recordset_nao_possui_linhas()
    {
        var recordset = new Mock<Recordset>();
        // With EoF true at once, SqlExecute<T> must return an empty list rather than null.
        recordset.Setup(x => x.EoF).Returns(true);

        var empresa = new Mock<ICompany>();
        empresa.Setup(x => x.GetBusinessObject(BoObjectTypes.BoRecordset))
            .Returns(recordset.Object);

        var resultado = empresa.Object.SqlExecute<LinhaDeTesteSql>(ConsultaDeTeste);

        Assert.Empty(resultado);
    }

    [Fact]
    public void Deve_mapear_os_campos_do_recordset_para_as_propriedades_do_tipo_informado()
    {
        var campoCodigo = new Mock<Field>();
        campoCodigo.Setup(x => x.Name).Returns("Codigo");
        campoCodigo.Setup(x => x.Value).Returns(7);

        var campoNome = new Mock<Field>();
        campoNome.Setup(x => x.Name).Returns("Nome");
        campoNome.Setup(x => x.Value).Returns("Fulano");

        var fields = new Mock<Fields>();
        // Fields are read by index from 0 to Count-1 and matched to properties by Field.Name, not
        // by the prefixed-name lookup used elsewhere.
        fields.Setup(x => x.Count).Returns(2);
        fields.Setup(x => x.Item(0)).Returns(campoCodigo.Object);
        fields.Setup(x => x.Item(1)).Returns(campoNome.Object);

        var recordset = new Mock<Recordset>();
        // EoF reads false and then true, so the loop maps exactly one row before stopping.
        recordset.SetupSequence(x => x.EoF).Returns(false).Returns(true);
        recordset.Setup(x => x.Fields).Returns(fields.Object);

        var empresa = new Mock<ICompany>();
        empresa.Setup(x => x.GetBusinessObject(BoObjectTypes.BoRecordset))
            .Returns(recordset.Object);

        var resultado = empresa.Object.SqlExecute<LinhaDeTesteSql>(ConsultaDeTeste);

        var linha = Assert.Single(resultado);
        // The boxed int 7 lands in the int Codigo and "Fulano" in Nome, showing names map to
        // same-named properties.
        Assert.Equal(7, linha.Codigo);
        Assert.Equal("Fulano", linha.Nome);
    }

    [Fact]
    public void Nao_deve_atribuir_propriedade_quando_o_valor_do_campo_esta_vazio()
    {
        var campoNome = new Mock<Field>();
        campoNome.Setup(x => x.Name).Returns("Nome");
        // A value of only spaces counts as empty, so the property must keep its initial value.
        campoNome.Setup(x => x.Value).Returns("   ");

        var fields = new Mock<Fields>();
        fields.Setup(x => x.Count).Returns(1);
        fields.Setup(x => x.Item(0)).Returns(campoNome.Object);

        var recordset = new Mock<Recordset>();
        recordset.SetupSequence(x => x.EoF).Returns(false).Returns(true);
        recordset.Setup(x => x.Fields).Returns(fields.Object);

        var empresa = new Mock<ICompany>();
        empresa.Setup(x => x.GetBusinessObject(BoObjectTypes.BoRecordset))
            .Returns(recordset.Object);

        var resultado = empresa.Object.SqlExecute<LinhaDeTesteSql>(ConsultaDeTeste);

        var linha = Assert.Single(resultado);
        // Nome is nullable, so null here proves the setter was skipped rather than given "   ".
        Assert.Null(linha.Nome);
    }

    [Fact]
    public void Deve_falhar_ao_executar_consulta_com_retorno_quando_o_sbo_nao_cria_o_recordset()
    {
        var empresa = new Mock<ICompany>();
        empresa.Setup(x => x.GetBusinessObject(BoObjectTypes.BoRecordset))
            .Returns(() => null!);

        var excecao = Record.Exception(
            () => empresa.Object.SqlExecute<LinhaDeTesteSql>(ConsultaDeTeste));

        Assert.IsType<NullReferenceException>(excecao);
    }

    [Fact]
    public void Deve_repassar_a_consulta_ao_recordset_sem_retorno()
    {
        var recordset = new Mock<Recordset>();
        var empresa = new Mock<ICompany>();
        empresa.Setup(x => x.GetBusinessObject(BoObjectTypes.BoRecordset))
            .Returns(recordset.Object);

        empresa.Object.SqlExecute(ConsultaDeTeste);

        // The query must reach DoQuery exactly once and unchanged.
        recordset.Verify(x => x.DoQuery(ConsultaDeTeste), Times.Once);
    }

    [Fact]
    public void Deve_falhar_ao_executar_consulta_sem_retorno_quando_o_sbo_nao_cria_o_recordset()
    {
        var empresa = new Mock<ICompany>();
        empresa.Setup(x => x.GetBusinessObject(BoObjectTypes.BoRecordset))
            .Returns(() => null!);

        // As with the other query forms, a null recordset must end in NullReferenceException.
        var excecao = Record.Exception(() => empresa.Object.SqlExecute(ConsultaDeTeste));

        Assert.IsType<NullReferenceException>(excecao);
    }

    [Fact]
    public void Nao_deve_falhar_ao_liberar_um_objeto_nulo()
    {
        object? objetoNulo = null;

        // ReleaseCom is called on a null reference through extension syntax and must return
        // quietly.
        var excecao = Record.Exception(() => objetoNulo.ReleaseCom());

        Assert.Null(excecao);
    }

    [Fact]
    public void Nao_deve_liberar_um_objeto_que_nao_e_com()
    {
        // A Moq proxy is a managed object, not a COM object, so ReleaseCom must tolerate non-COM
        // instances without throwing.
        Recordset objetoQueNaoEhCom = new Mock<Recordset>().Object;

        var excecao = Record.Exception(() => ((object)objetoQueNaoEhCom).ReleaseCom());

        Assert.Null(excecao);
    }

    [Fact]
    public void Deve_liberar_o_objeto_quando_ele_e_realmente_com()
    {
        // The object from DadosDeObjetoComParaTeste goes through the actual release path, which
        // must complete without an exception.
        object objetoCom = DadosDeObjetoComParaTeste.ObterObjetoComReal();

        var excecao = Record.Exception(() => objetoCom.ReleaseCom());

        Assert.Null(excecao);
    }

    /// <summary>
    /// Builds UserFields.Fields.Item(nomeDoCampo) returning a field whose Value is valorAtual, and
    /// hands back the field mock so tests can verify its setter. Only nomeDoCampo is registered;
    /// any other name gets null from the loose mock.
    /// </summary>
    private static (Mock<UserFields> UserFields, Mock<Field> FieldMock) ObterUserFieldsComCampo(
        string nomeDoCampo,
        string valorAtual)
    {
        var fieldMock = new Mock<Field>();
        fieldMock.Setup(x => x.Value).Returns(valorAtual);

        var fields = new Mock<Fields>();
        fields.Setup(x => x.Item(nomeDoCampo)).Returns(fieldMock.Object);

        var userFields = new Mock<UserFields>();
        userFields.Setup(x => x.Fields).Returns(fields.Object);

        return (userFields, fieldMock);
    }

    /// <summary>
    /// Builds Recordset.Fields.Item(nomeDoCampo) returning a field with the given text value; like
    /// the user-field helper, only this exact name resolves.
    /// </summary>
    private static Mock<Recordset> ObterRecordsetComCampo(
        string nomeDoCampo,
        string valor)
    {
        var fieldMock = new Mock<Field>();
        fieldMock.Setup(x => x.Value).Returns(valor);

        var fields = new Mock<Fields>();
        fields.Setup(x => x.Item(nomeDoCampo)).Returns(fieldMock.Object);

        var recordset = new Mock<Recordset>();
        recordset.Setup(x => x.Fields).Returns(fields.Object);

        return recordset;
    }

    /// <summary>
    /// Row type for SqlExecute&lt;T&gt;; its property names match the Field.Name values the mapping
    /// tests return.
    /// </summary>
    private class LinhaDeTesteSql
    {
        public int Codigo { get; set; }
        public string? Nome { get; set; }
    }
}
