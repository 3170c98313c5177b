/*
 * Lets the user keep, for one billing contract and one protest instruction, the list of customers
 * that instruction applies to. Listar loads two things: the customers of the contract's company,
 * and the rows already stored for the chosen contract and instruction. Incluir and Retirar then
 * edit `_incluidos` in memory only. `MostrarListas` redraws both grids from `_parceiros` and
 * `_incluidos`, so every list change goes through it. Salvar writes the working list and reloads
 * it. Incluir depends on `_contrato`, which only Listar sets, so Listar must run first.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.CobrancaEletronica.InstrucoesDeProtesto;

/// <summary>
/// The customers that a protest instruction applies to under a billing contract (menu TortaRia >
/// Cobrança > Configurações > Instruções de Protesto / Cliente): the contract's customers not yet
/// included above, the included ones below; Incluir and Retirar move the selected one, Salvar
/// stores the included ones (IServicoDeInstrucaoDeProtesto, as TortaRia.Web.API's InstrucoesProtestoCliente).
/// </summary>
public partial class FormInstrucaoDeProtestoPorParceiro : Nampula.UI.Form
{
    private readonly IPermissao _permissao;
    private readonly IServicoDeInstrucaoDeProtesto _servicoDeInstrucaoDeProtesto;
    private readonly IServicoDeContratoBancario _servicoDeContratoBancario;
    private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
    private readonly IServicoDeParceiro _servicoDeParceiro;
    private ContratoBancario _contrato;
    /// <summary>
    /// All customers of the contract's company. A customer is shown as available when its code is
    /// absent from `_incluidos`.
    /// </summary>
    private List<Parceiro> _parceiros = new();
    /// <summary>
    /// Working list of included rows, edited in memory until Salvar persists it and replaces it
    /// with the stored version.
    /// </summary>
    private List<InstrucaoDeProtestoDoParceiro> _incluidos = new();

    public FormInstrucaoDeProtestoPorParceiro(IPermissao permissao, IServicoDeInstrucaoDeProtesto servicoDeInstrucaoDeProtesto,
        IServicoDeContratoBancario servicoDeContratoBancario, IServicoDeEmpresaLocal servicoDeEmpresaLocal, IServicoDeParceiro servicoDeParceiro)
    {
        InitializeComponent();
        _permissao = permissao;
        // Read-only access to this configuration is checked before the combos are filled.
        _permissao.TemPermisssao(Seguranca.CobrancaConfiguracaoInstrucaoProtesto, TipoDePermissaoEnum.SomenteLeitura, true);
        _servicoDeInstrucaoDeProtesto = servicoDeInstrucaoDeProtesto;
        _servicoDeContratoBancario = servicoDeContratoBancario;
        _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
        _servicoDeParceiro = servicoDeParceiro;
        // Inactive contracts are never offered.
        _servicoDeContratoBancario.ObterTodos().Where(c => !c.Inativo).ToList().ForEach(c => cboContrato.ValidValues.Add(c.Codigo, c.Descricao));
        _servicoDeInstrucaoDeProtesto.ObterTodas().ForEach(i => cboProtesto.ValidValues.Add(i.Codigo, i.Descricao));
        viewDisponiveis
            .DefinirColunasCom<Parceiro>()
            .IncluirCampo(p => p.Codigo, "Cliente")
            .IncluirCampo(p => p.RazaoSocial, "Razão Social");
        viewIncluidos
            .DefinirColunasCom<InstrucaoDeProtestoDoParceiro>()
            .IncluirCampo(p => p.ParceiroCodigo, "Cliente")
            .IncluirCampo(p => p.ParceiroNome, "Razão Social");
    }

    /// <summary>
    /// With nothing selected, `Selected` is null and the id falls back to 0. The same holds for
    /// `ProtestoId`.
    /// </summary>
    private int ContratoId => Convert.ToInt32(cboContrato.Selected?.Value ?? 0);
    private int ProtestoId => Convert.ToInt32(cboProtesto.Selected?.Value ?? 0);

    private void MostrarListas()
    {
        // Available customers are those whose code is not among the included ones. For example,
        // customers A, B, C with B included show A and C above and B below.
        var codigos = _incluidos.Select(i => i.ParceiroCodigo).ToList();
        grdDisponiveis.DataSource = _parceiros.Where(p => !codigos.Contains(p.Codigo)).ToList();
        // A fresh copy is bound each time, so the grid receives a new object after every change to
        // `_incluidos`.
        grdIncluidos.DataSource = _incluidos.ToList();
        viewDisponiveis.BestFitColumns();
        viewIncluidos.BestFitColumns();
    }

    private void btListar_Click(object sender, EventArgs e)
    {
        try
        {
            // `_contrato` is kept for later clicks. Incluir stamps each new row with its company
            // and code.
            _contrato = _servicoDeContratoBancario.ObterPor(ContratoId, comLinhas: false) ?? throw new Exception("Não ha contrato bancário selecionado");
            var empresaLocal = _servicoDeEmpresaLocal.ObterPor(_contrato.EmpresaId)
                               ?? throw new Exception($"Empresa [{_contrato.EmpresaId}] do contrato não encontrada");
            // Customers are read from the company's own database, taken from the contract's local
            // company record.
            _parceiros = _servicoDeParceiro.ObterPorTipo(TipoDeParceiro.Cliente, empresaLocal.BancoDeDados);
            // Loads the rows stored for the pair currently selected in the two combos. Anything
            // edited in memory before this is discarded.
            _incluidos = _servicoDeInstrucaoDeProtesto.ObterInstrucaoDoParceiroPor(ContratoId, ProtestoId);
            MostrarListas();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btIncluir_Click(object sender, EventArgs e)
    {
        try
        {
            // The focused row comes from the available grid, which already excludes included
            // codes, so the same customer is not added twice from there.
            var parceiro = viewDisponiveis.GetFocusedRow() as Parceiro ?? throw new Exception("Selecione uma linha em Clientes Disponíveis.");
            _incluidos.Add(new InstrucaoDeProtestoDoParceiro
            {
                EmpresaId = _contrato.EmpresaId,
                ContratoId = _contrato.Codigo,
                ParceiroCodigo = parceiro.Codigo,
                ParceiroNome = parceiro.RazaoSocial,
                InstrucaoProtestoId = ProtestoId
            });
            MostrarListas();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btRetirar_Click(object sender, EventArgs e)
    {
        try
        {
            var incluido = viewIncluidos.GetFocusedRow() as InstrucaoDeProtestoDoParceiro ?? throw new Exception("Selecione uma linha em Clientes Incluídos.");
            // Removes every row with that customer code, not just the focused instance.
            _incluidos.RemoveAll(i => i.ParceiroCodigo == incluido.ParceiroCodigo);
            MostrarListas();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btSalvar_Click(object sender, EventArgs e)
    {
        try
        {
            // Saving needs full permission on a separate security item, beyond the read-only one
            // checked on opening.
            _permissao.TemPermisssao(Seguranca.CobrancaConfiguracaoInstrucaoProtestoParceiroAtualizar, TipoDePermissaoEnum.Completa, true);
            if (_contrato == null) throw new Exception("Não ha contrato bancário selecionado");
            // Contract and instruction ids come from the current combo selections, not from
            // `_contrato`.
            _servicoDeInstrucaoDeProtesto.SalvarInstrucaoDoParceiro(_incluidos, ContratoId, ProtestoId);
            // Reloading after the save makes the lower grid show the stored state rather than the
            // edited list.
            _incluidos = _servicoDeInstrucaoDeProtesto.ObterInstrucaoDoParceiroPor(ContratoId, ProtestoId);
            MostrarListas();
            ShowSucessfullMessage("Dados salvos com sucesso!");
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
