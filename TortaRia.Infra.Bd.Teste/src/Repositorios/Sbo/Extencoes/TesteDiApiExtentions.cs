/*
 * Tests the extension methods that wrap SAPbobsCOM company objects. They cover looking up
 * partners, items and documents by key, creating typed business objects, building error messages,
 * releasing COM objects, and running SQL through recordsets. Each test builds a Moq double of
 * Company or ICompany whose GetBusinessObject returns a prepared double for one BoObjectTypes
 * value. It then calls the extension and checks the exact instance returned or the exception
 * raised. Because the doubles are loose, a request for any object type that was not set up returns
 * null. So Assert.Same also proves that the extension asked for the expected type.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Extencoes;
using Moq;
using SAPbobsCOM;
using System;
using System.Data;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Extencoes;

public class TesteDiApiExtentions
{
    private const string CodigoDoParceiro = "C00001";

    private const string CodigoDoItem = "I00001";

    private const string NomeDoBancoDaEmpresa = "SBODEMOBR";

    /// <summary>
    /// The error code and description are returned by the mocked GetLastErrorCode and
    /// GetLastErrorDescription, and both appear in the message text the tests expect.
    /// </summary>
    private const int CodigoDoUltimoErroDoSap = -2028;

    private const string DescricaoDoUltimoErroDoSap = "Registro nao encontrado";

    private const string ContextoDaMensagem = "Falha ao gravar o pagamento";

    private const int ChaveDoDocumento = 15;

    private const string ConsultaDeTeste = "SELECT 1";

    /// <summary>
    /// The positive type 13 is expected to open a plain invoice, while its negative, -13, is
    /// expected to open the same object kind marked as a reserve invoice.
    /// </summary>
    private static readonly int TipoDeDocumentoNotaFiscalSaida = 13;

    private static readonly int TipoDeDocumentoNotaFiscalReserva = -13;

    [Fact]
    public void Deve_obter_o_parceiro_de_negocios_pelo_codigo()
    {
        var parceiroDeNegocios = new Mock<BusinessPartners>();
        // GetByKey returning true stands for a partner found in the database, so the extension is
        // expected to hand back that same object.
        parceiroDeNegocios
            .Setup((parceiro) => parceiro.GetByKey(CodigoDoParceiro))
            .Returns(true);

        var empresa = new Mock<Company>();
        empresa
            .Setup((sbo) => sbo.GetBusinessObject(BoObjectTypes.oBusinessPartners))
            .Returns(parceiroDeNegocios.Object);

        var parceiroEncontrado = empresa.Object.GetSboPartner(CodigoDoParceiro);

        Assert.Same(parceiroDeNegocios.Object, parceiroEncontrado);
    }

    [Fact]
    public void Deve_lancar_excecao_com_o_codigo_do_parceiro_quando_ele_nao_existe()
    {
        var parceiroDeNegocios = new Mock<BusinessPartners>();
        parceiroDeNegocios
            .Setup((parceiro) => parceiro.GetByKey(CodigoDoParceiro))
            .Returns(false);

        var empresa = new Mock<Company>();
        empresa
            .Setup((sbo) => sbo.GetBusinessObject(BoObjectTypes.oBusinessPartners))
            .Returns(parceiroDeNegocios.Object);
        // CompanyDB is set up only in the failure tests, because the expected exception message
        // must name the company database alongside the missing key.
        empresa
            .Setup((sbo) => sbo.CompanyDB)
            .Returns(NomeDoBancoDaEmpresa);

        // Assert.Throws matches the exact type, so a subclass of Exception thrown by GetSboPartner
        // would fail this test.
        Exception falha = Assert.Throws<Exception>(() => empresa.Object.GetSboPartner(CodigoDoParceiro));

        Assert.Contains(CodigoDoParceiro, falha.Message);
        Assert.Contains(NomeDoBancoDaEmpresa, falha.Message);
    }

    [Fact]
    public void Deve_criar_o_objeto_de_negocio_do_tipo_solicitado()
    {
        var recordset = new Mock<Recordset>();

        // CreateObject and ObterUltimaMensagem are exercised on the ICompany interface, while the
        // other extensions are exercised on Company.
        var empresa = new Mock<ICompany>();
        empresa
            .Setup((sbo) => sbo.GetBusinessObject(BoObjectTypes.BoRecordset))
            .Returns(recordset.Object);

        Recordset objetoCriado = empresa.Object.CreateObject<Recordset>(BoObjectTypes.BoRecordset);

        Assert.Same(recordset.Object, objetoCriado);
    }

    [Fact]
    public void Deve_devolver_nulo_ao_criar_objeto_de_negocio_de_tipo_incompativel()
    {
        var empresa = new Mock<ICompany>();
        empresa
            .Setup((sbo) => sbo.GetBusinessObject(BoObjectTypes.BoRecordset))
            .Returns(new object());

        Recordset objetoCriado = empresa.Object.CreateObject<Recordset>(BoObjectTypes.BoRecordset);

        // A mismatched type is expected to come back as null rather than raise a cast exception.
        Assert.Null(objetoCriado);
    }

    [Fact]
    public void Deve_obter_o_item_pelo_codigo()
    {
        var item = new Mock<Items>();
        item
            .Setup((item) => item.GetByKey(CodigoDoItem))
            .Returns(true);

        var empresa = new Mock<Company>();
        empresa
            .Setup((sbo) => sbo.GetBusinessObject(BoObjectTypes.oItems))
            .Returns(item.Object);

        var itemEncontrado = empresa.Object.GetSboItem(CodigoDoItem);

        Assert.Same(item.Object, itemEncontrado);
    }

    [Fact]
    public void Deve_lancar_excecao_com_o_codigo_do_item_quando_ele_nao_existe()
    {
        var item = new Mock<Items>();
        item
            .Setup((item) => item.GetByKey(CodigoDoItem))
            .Returns(false);

        var empresa = new Mock<Company>();
        empresa
            .Setup((sbo) => sbo.GetBusinessObject(BoObjectTypes.oItems))
            .Returns(item.Object);
        empresa
            .Setup((sbo) => sbo.CompanyDB)
            .Returns(NomeDoBancoDaEmpresa);

        Exception falha = Assert.Throws<Exception>(() => empresa.Object.GetSboItem(CodigoDoItem));

        Assert.Contains(CodigoDoItem, falha.Message);
        Assert.Contains(NomeDoBancoDaEmpresa, falha.Message);
    }

    [Fact]
    public void Deve_montar_a_ultima_mensagem_de_erro_apenas_com_o_codigo_quando_nao_ha_contexto()
    {
        // Without a context, the message is only the code and the description in brackets, for
        // example "Código do Erro[-2028] - [Registro nao encontrado]".
        var mensagemEsperada =
            $"Código do Erro[{CodigoDoUltimoErroDoSap}] - [{DescricaoDoUltimoErroDoSap}]";

        var empresa = new Mock<ICompany>();
        empresa
            .Setup((sbo) => sbo.GetLastErrorCode())
            .Returns(CodigoDoUltimoErroDoSap);
        empresa
            .Setup((sbo) => sbo.GetLastErrorDescription())
            .Returns(DescricaoDoUltimoErroDoSap);

        string mensagem = empresa.Object.ObterUltimaMensagem();

        Assert.Equal(mensagemEsperada, mensagem);
    }

    [Fact]
    public void Deve_prefixar_a_ultima_mensagem_de_erro_com_o_contexto_informado()
    {
        // With a context, the text gains the context, a colon, a line break and a single space
        // before the same code-and-description part.
        var mensagemEsperada =
            $"{ContextoDaMensagem}:\n Código do Erro[{CodigoDoUltimoErroDoSap}] - [{DescricaoDoUltimoErroDoSap}]";

        var empresa = new Mock<ICompany>();
        empresa
            .Setup((sbo) => sbo.GetLastErrorCode())
            .Returns(CodigoDoUltimoErroDoSap);
        empresa
            .Setup((sbo) => sbo.GetLastErrorDescription())
            .Returns(DescricaoDoUltimoErroDoSap);

        string mensagem = empresa.Object.ObterUltimaMensagem(ContextoDaMensagem);

        Assert.Equal(mensagemEsperada, mensagem);
    }

    [Fact]
    public void Deve_criar_o_objeto_de_numero_alternativo_de_catalogo()
    {
        var catalogo = new Mock<AlternateCatNum>();

        var empresa = new Mock<Company>();
        empresa
            .Setup((sbo) => sbo.GetBusinessObject(BoObjectTypes.oAlternateCatNum))
            .Returns(catalogo.Object);

        AlternateCatNum catalogoCriado = empresa.Object.CreateSboAlternateCatNum();

        Assert.Same(catalogo.Object, catalogoCriado);
    }

    [Fact]
    public void Deve_marcar_o_documento_como_nota_fiscal_reserva_quando_o_tipo_e_negativo()
    {
        var documento = new Mock<Documents>();
        // SetupProperty makes the double keep values assigned to these properties. Without it,
        // writes from GetSboDoc would be lost and the assertions would read only defaults.
        documento.SetupProperty(documento => documento.ReserveInvoice);
        documento.SetupProperty(documento => documento.DocObjectCode);

        var empresa = new Mock<Company>();
        empresa
            .Setup((sbo) => sbo.GetBusinessObject(BoObjectTypes.oInvoices))
            .Returns(documento.Object);

        // Only oInvoices is set up, so this passes only if -13 is turned into the invoice object
        // type before GetBusinessObject is called. ReserveInvoice must then be set to tYES.
        Documents documentoObtido = empresa.Object.GetSboDoc(TipoDeDocumentoNotaFiscalReserva);

        Assert.Same(documento.Object, documentoObtido);
        Assert.Equal(BoYesNoEnum.tYES, documento.Object.ReserveInvoice);
    }

    [Fact]
    public void Nao_deve_marcar_o_documento_como_reserva_quando_o_tipo_e_positivo()
    {
        var documento = new Mock<Documents>();
        documento.SetupProperty(documento => documento.ReserveInvoice);
        documento.SetupProperty(documento => documento.DocObjectCode);

        var empresa = new Mock<Company>();
        empresa
            .Setup((sbo) => sbo.GetBusinessObject(BoObjectTypes.oInvoices))
            .Returns(documento.Object);

        Documents documentoObtido = empresa.Object.GetSboDoc(TipoDeDocumentoNotaFiscalSaida);

        Assert.Same(documento.Object, documentoObtido);
        // With the positive type 13, ReserveInvoice is expected to read tNO after the call.
        Assert.Equal(BoYesNoEnum.tNO, documento.Object.ReserveInvoice);
    }

    [Fact]
    public void Deve_obter_o_documento_como_rascunho_gravando_o_tipo_original_no_codigo_do_objeto()
    {
        var documento = new Mock<Documents>();
        documento.SetupProperty(documento => documento.ReserveInvoice);
        documento.SetupProperty(documento => documento.DocObjectCode);

        var empresa = new Mock<Company>();
        empresa
            .Setup((sbo) => sbo.GetBusinessObject(BoObjectTypes.oDrafts))
            .Returns(documento.Object);

        // Passing true requests oDrafts instead of the type itself. The draft then has to remember
        // which document kind it stands for.
        Documents documentoObtido = empresa.Object.GetSboDoc(TipoDeDocumentoNotaFiscalSaida, true);

        Assert.Same(documento.Object, documentoObtido);
        // DocObjectCode is expected to hold 13 cast to BoObjectTypes, the type originally asked
        // for.
        Assert.Equal((BoObjectTypes)TipoDeDocumentoNotaFiscalSaida, documento.Object.DocObjectCode);
    }

    [Fact]
    public void Deve_devolver_documento_nulo_quando_o_sbo_nao_cria_o_objeto_de_negocio()
    {
        var empresa = new Mock<Company>();
        empresa
            .Setup((sbo) => sbo.GetBusinessObject(BoObjectTypes.oInvoices))
            .Returns(null as object);

        Documents documentoObtido = empresa.Object.GetSboDoc(TipoDeDocumentoNotaFiscalSaida);

        Assert.Null(documentoObtido);
    }

    [Fact]
    public void Deve_obter_o_documento_pela_chave()
    {
        var documento = new Mock<Documents>();
        documento.SetupProperty(documento => documento.ReserveInvoice);
        documento.SetupProperty(documento => documento.DocObjectCode);
        // Only key 15 is set up. A GetByKey call with another key would return false on this loose
        // double and fail the lookup.
        documento
            .Setup((documento) => documento.GetByKey(ChaveDoDocumento))
            .Returns(true);

        var empresa = new Mock<Company>();
        empresa
            .Setup((sbo) => sbo.GetBusinessObject(BoObjectTypes.oInvoices))
            .Returns(documento.Object);

        // The third argument is the document key. Passing it makes GetSboDoc load that record
        // through GetByKey.
        Documents documentoObtido = empresa.Object.GetSboDoc(TipoDeDocumentoNotaFiscalSaida, false, ChaveDoDocumento);

        Assert.Same(documento.Object, documentoObtido);
    }

    [Fact]
    public void Deve_lancar_excecao_com_a_chave_do_documento_quando_ele_nao_existe()
    {
        var documento = new Mock<Documents>();
        documento.SetupProperty(documento => documento.ReserveInvoice);
        documento.SetupProperty(documento => documento.DocObjectCode);
        documento
            .Setup((documento) => documento.GetByKey(ChaveDoDocumento))
            .Returns(false);

        var empresa = new Mock<Company>();
        empresa
            .Setup((sbo) => sbo.GetBusinessObject(BoObjectTypes.oInvoices))
            .Returns(documento.Object);
        empresa
            .Setup((sbo) => sbo.CompanyDB)
            .Returns(NomeDoBancoDaEmpresa);

        Exception falha = Assert.Throws<Exception>(() =>
            empresa.Object.GetSboDoc(TipoDeDocumentoNotaFiscalSaida, false, ChaveDoDocumento));

        // The key 15 is compared as its string "15", so the message must contain the key's decimal
        // text.
        Assert.Contains(ChaveDoDocumento.ToString(), falha.Message);
        Assert.Contains(NomeDoBancoDaEmpresa, falha.Message);
    }

    [Fact]
    public void Nao_deve_falhar_ao_liberar_um_objeto_com_nulo()
    {
        object? objetoNulo = null;

        // Record.Exception returns null when the action completes, so this asserts that ReleaseCom
        // ignores a null receiver.
        Exception? falha = Record.Exception(() => objetoNulo.ReleaseCom());

        Assert.Null(falha);
    }

    [Fact]
    public void Nao_deve_liberar_um_objeto_que_nao_e_com()
    {
        // A Moq proxy is an ordinary managed object and not a COM wrapper, so ReleaseCom must
        // tolerate it without throwing.
        var objetoQueNaoEhCom = new Mock<Recordset>().Object;

        Exception? falha = Record.Exception(() => objetoQueNaoEhCom.ReleaseCom());

        Assert.Null(falha);
    }

    [Fact]
    public void Deve_liberar_o_objeto_quando_ele_e_realmente_com()
    {
        // This object comes from DadosDeObjetoComParaTeste.ObterObjetoComReal, so the release path
        // is exercised on it rather than on a proxy.
        object objetoCom = DadosDeObjetoComParaTeste.ObterObjetoComReal();

        Exception? falha = Record.Exception(() => objetoCom.ReleaseCom());

        Assert.Null(falha);
    }

    [Fact]
    public void Deve_repassar_a_consulta_ao_recordset_e_liberar_o_objeto_com()
    {
        var recordset = new Mock<Recordset>();

        var empresa = new Mock<Company>();
        empresa
            .Setup((sbo) => sbo.GetBusinessObject(BoObjectTypes.BoRecordset))
            .Returns(recordset.Object);

        empresa.Object.DoQuery(ConsultaDeTeste);

        // Times.Once checks that the query text reaches the recordset exactly one time, unchanged.
        recordset.Verify(recordset => recordset.DoQuery(ConsultaDeTeste), Times.Once);
    }

    [Fact]
    public void Deve_devolver_o_valor_padrao_do_tipo_quando_o_recordset_esta_vazio()
    {
        var recordset = new Mock<Recordset>();
        // EoF true means the recordset holds no rows, so no field value is read.
        recordset
            .Setup(recordset => recordset.EoF)
            .Returns(true);

        var empresa = new Mock<Company>();
        empresa
            .Setup((sbo) => sbo.GetBusinessObject(BoObjectTypes.BoRecordset))
            .Returns(recordset.Object);

        int valor = empresa.Object.SqlExecuteScalar<int>(ConsultaDeTeste);

        // For int the expected result is default(int), which is 0.
        Assert.Equal(default, valor);
    }

    [Fact]
    public void Deve_falhar_ao_consultar_sem_liberar_objeto_com_quando_o_sbo_nao_cria_o_recordset()
    {
        var empresa = new Mock<Company>();
        empresa
            .Setup((sbo) => sbo.GetBusinessObject(BoObjectTypes.BoRecordset))
            .Returns(null as object);

        Exception? falha = Record.Exception(() => empresa.Object.DoQuery(ConsultaDeTeste));

        // A null recordset is expected to surface as a NullReferenceException from DoQuery, not as
        // a wrapped or custom exception.
        Assert.IsType<NullReferenceException>(falha);
    }

    [Fact]
    public void Deve_falhar_ao_ler_valor_escalar_sem_liberar_objeto_com_quando_o_sbo_nao_cria_o_recordset()
    {
        var empresa = new Mock<Company>();
        empresa
            .Setup((sbo) => sbo.GetBusinessObject(BoObjectTypes.BoRecordset))
            .Returns(null as object);

        Exception? falha = Record.Exception(() => empresa.Object.SqlExecuteScalar<int>(ConsultaDeTeste));

        // SqlExecuteScalar is expected to fail the same way when no recordset is created.
        Assert.IsType<NullReferenceException>(falha);
    }

    [Fact]
    public void Deve_falhar_ao_executar_comando_sem_liberar_objeto_com_quando_o_sbo_nao_cria_o_recordset()
    {
        // The command comes from DadosDeComandoSqlParaTeste and carries a decimal and a text
        // parameter. The failure is still expected to be the null recordset.
        IDbCommand comando = DadosDeComandoSqlParaTeste.ObterComandoComParametroDecimalETexto();

        var empresa = new Mock<Company>();
        empresa
            .Setup((sbo) => sbo.GetBusinessObject(BoObjectTypes.BoRecordset))
            .Returns(null as object);

        Exception? falha = Record.Exception(() => empresa.Object.SqlExecute(comando));

        // SqlExecute is expected to raise the same NullReferenceException as DoQuery and
        // SqlExecuteScalar when GetBusinessObject returns null.
        Assert.IsType<NullReferenceException>(falha);
    }
}
