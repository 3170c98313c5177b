/*
 * Builds SAP user-field definitions and hands each group to the user-field repository's Incluir in
 * a single call, with the company passed along as given. Campo is the one factory every method
 * uses. The four public methods are independent and each adds its own group, so they can be called
 * in any order.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario;

/// <summary>
/// Creates the SAP user fields that the bank contract options read from the invoices (OINV) and
/// journal entries (OJDT): the Itaú front-message texts, the NFS-e print query, the customer's
/// account-debit identification and the fine and interest of the document.
/// </summary>
public class TodosOsContratoBancarioCriacaoDeCampoDeUsuario : ITodosOsContratoBancarioCriacaoDeCampoDeUsuario
{
    private const string TabelaDeNotasFiscaisDeSaida = "OINV";
    private const string TabelaDeLancamentosContabeis = "OJDT";
    private readonly ITodosOsCamposDeUsuariosDoSap _todosOsCamposDeUsuariosDoSap;

    public TodosOsContratoBancarioCriacaoDeCampoDeUsuario(ITodosOsCamposDeUsuariosDoSap todosOsCamposDeUsuariosDoSap)
    {
        _todosOsCamposDeUsuariosDoSap = todosOsCamposDeUsuariosDoSap;
    }

    /// <summary>
    /// Every field is alpha with no subtype unless the caller says otherwise, and only the fine and
    /// interest fields do.
    /// </summary>
    private static CampoDeUsuarioDoSap Campo(string tabela, string alias, string descricao, short tamanho,
        TiposDeCamposDoSap tipo = TiposDeCamposDoSap.db_Alpha, SubTiposDeCamposDoSap subTipo = SubTiposDeCamposDoSap.st_None) =>
        new CampoDeUsuarioDoSap { TableID = tabela, AliasID = alias, Descr = descricao, EditSize = tamanho, Type = tipo, SubType = subTipo };

    /// <summary>
    /// The four texts printed on the front of Itaú slips (U_IB_Info01 to 04).
    /// </summary>
    public void CriarCamposDeUsuario(EmpresaLocal empresaLocal = null) =>
        _todosOsCamposDeUsuariosDoSap.Incluir(empresaLocal,
            Enumerable.Range(1, 4)
                .Select(i => Campo(TabelaDeNotasFiscaisDeSaida, $"IB_Info{i:00}", $"Informação {i:00} do Boleto", 200))
                .ToArray());

    /// <summary>
    /// Adds one 250-character alpha field on OINV. A null company is passed on as it is.
    /// </summary>
    public void CriarCamposDeUsuarioQueryNfse(EmpresaLocal empresaLocal = null) =>
        _todosOsCamposDeUsuariosDoSap.Incluir(empresaLocal, Campo(TabelaDeNotasFiscaisDeSaida, "TX_QueryPrint", "Query NFSe", 250));

    /// <summary>
    /// Adds both 30-character alpha fields on OINV in one call.
    /// </summary>
    public void CriarCamposDeUsuarioIdentificaaoClienteNoDocumento(EmpresaLocal empresaLocal = null) =>
        _todosOsCamposDeUsuariosDoSap.Incluir(empresaLocal,
            Campo(TabelaDeNotasFiscaisDeSaida, "DAClienteBanco", "Débito Aut. Cliente no Banco", 30),
            Campo(TabelaDeNotasFiscaisDeSaida, "DAClienteEmpresa", "Débito Aut. Cliente na Empresa", 30));

    /// <summary>
    /// SelectMany pairs each table with both fields, so four definitions go in one call, in this
    /// order: OINV multa, OINV juros, OJDT multa, OJDT juros. Unlike the other methods, the company
    /// has no default here.
    /// </summary>
    public void CriarCamposDeUsuarioMultaJurosNoDocumento(EmpresaLocal empresaLocal) =>
        _todosOsCamposDeUsuariosDoSap.Incluir(empresaLocal,
            new[] { TabelaDeNotasFiscaisDeSaida, TabelaDeLancamentosContabeis }
                .SelectMany(tabela => new[]
                {
                    Campo(tabela, "IV_Multa", "Valor Multa", 18, TiposDeCamposDoSap.db_Float, SubTiposDeCamposDoSap.st_Price),
                    Campo(tabela, "IV_Juros", "Valor Juros", 18, TiposDeCamposDoSap.db_Float, SubTiposDeCamposDoSap.st_Price)
                })
                .ToArray());
}
