/*
 * Fills the bank-contract form's selection controls from enumerations, services and repositories,
 * and writes the user's company choice back into the contract being edited. Most combos follow the
 * same steps: clear, add ID/description pairs, then select the value already held by
 * `_contratoBancario`. Because of that, the contract must be loaded before these methods run, or
 * the selections will reflect an empty contract. The company pick list is attached to two text
 * boxes that share one callback, which keeps code and name in step. The correspondent-bank and
 * API-version combos take a bank code, so their entries are built per bank.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.CobrancaEletronica.EmpresasLocal;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios;

public partial class FormContratoBancario : Form
{
    private void FormatarListaDeSelecaoDeEmpresa()
    {
        ListaDeSelecaoParametroEmpresaLocal empresaCode = new("Codigo");
        ListaDeSelecaoParametroEmpresaLocal empresaNome = new("NomeDaEmpresa");

        // Both boxes use the same company source and end in the same callback; only the parameter
        // string differs, so the user can start the search from either the code box or the name
        // box.
        txtCompany.CriarListaDeSelecaoPara(this, _todasListaDeSelecaoEmpresaLocal, empresaCode, null, AposSelecionarUmaEmpresa);
        txtCompanyName.CriarListaDeSelecaoPara(this, _todasListaDeSelecaoEmpresaLocal, empresaNome, null, AposSelecionarUmaEmpresa);
    }

    private void AposSelecionarUmaEmpresa(object _, ListaDeSelecaoEventArg<EmpresaLocal> empresaArg)
    {
        try
        {
            // A null selection returns here and leaves the contract and both boxes exactly as they
            // were.
            if (empresaArg.ObjetoSelecionado == null)
                return;

            // The object, its code and its name are all copied, so the contract's fields agree
            // with each other whichever box started the search.
            _contratoBancario.EmpresaLocal = empresaArg.ObjetoSelecionado;
            _contratoBancario.EmpresaId = _contratoBancario.EmpresaLocal.Codigo;
            _contratoBancario.EmpresaNome = _contratoBancario.EmpresaLocal.NomeDaEmpresa;

            // Both boxes are overwritten after the contract is updated, so picking by name also
            // fills the code box and picking by code also fills the name box.
            txtCompany.EditValue = _contratoBancario.EmpresaLocal.Codigo;
            txtCompanyName.EditValue = _contratoBancario.EmpresaLocal.NomeDaEmpresa;
        }
        catch (Exception ex)
        {
            // Any exception raised while copying the selection is shown to the user rather than
            // propagated out of the list callback.
            ShowMessageError(ex, false);
        }
    }

    private void FormatarGridEmpresas()
    {
        // Companies are read once and used as the combo's source. The stored value is `Codigo` and
        // the shown text is "code - name". For example, a company with `Codigo` "01" and name
        // "Matriz" appears as "01 - Matriz", while `EmpresaCodigo` keeps "01".
        var empresas = _servicoDeEmpresaLocal.ObterTodas();

        ViewContractCompany.DefinirColunasCom<ContratoBancarioEmpresa>()
            .IncluirCampo(e => e.EmpresaCodigo, "Empresa").ComoCombo(empresas, e => e.Codigo, e => $"{e.Codigo} - {e.NomeDaEmpresa}")
            .IncluirCampo(e => e.FormaDePagamentoCodigo, "Forma de Pagamento")
            .IncluirCampo(e => e.ContaContabilParaBaixa, "Conta Contábil de Baixa")
            .IncluirCampo(e => e.ContaContabilParaDesconto, "Conta de Desconto")
            .IncluirCampo(e => e.AgenciaBanco, "Agência p/ Rateio")
            .IncluirCampo(e => e.ContaBanco, "Conta Bancária p/ Rateio")
            .IncluirCampo(e => e.ContaContabilBanco, "Conta Contábil do Banco");

        // Turns off the grid's column header menu for this view.
        ViewContractCompany.OptionsMenu.EnableColumnMenu = false;
    }

    private void FormatarCombos()
    {
        // Every option list except the form items is fetched before any combo is touched. Van APIs
        // come from a service, API environments from a dedicated method, and the rest from generic
        // enumeration lookups.
        var tipoContratoBancarioEnum = _todosOsEnumeradores.ObterTodos<TipoDeContratoBancarioEnum>();
        var boletoIdentificadoPorEnum = _todosOsEnumeradores.ObterTodos<BoletoIdentificadoPorEnum>();
        var codigoDeBaixaNoRetornoEnum = _todosOsEnumeradores.ObterTodos<CodigoDeBaixaNoRetornoEnum>();
        var comportamentoDaParcelaFechadaEnum = _todosOsEnumeradores.ObterTodos<ComportamentoDaParcelaFechadaEnum>();
        var modalidadeDeDescontoEnum = _todosOsEnumeradores.ObterTodos<ModalidadeDeDescontoEnum>();
        var origemDeJurosEMultasEnum = _todosOsEnumeradores.ObterTodos<OrigemDeJurosEMultasEnum>();
        var origemDeVencimentoDoBoletoEnum = _todosOsEnumeradores.ObterTodos<OrigemDeVencimentoDoBoletoEnum>();
        var tipoIdentificadorDebitoEnum = _todosOsEnumeradores.ObterTodos<TipoIdentificadorDebitoEnum>();
        var tipoDataDaBaixaRetornoEnum = _todosOsEnumeradores.ObterTodos<TipoDataBaixaRetornoEnum>();
        var configTelefoneNoParceiroEnum = _todosOsEnumeradores.ObterTodos<ConfiguracaoDeTelefoneNoParceiroEnum>();
        var origemNrDocumentoEnum = _todosOsEnumeradores.ObterTodos<OrigemNrDocumentoEnum>();
        var tipoProtestoNegativacaoEnum = _todosOsEnumeradores.ObterTodos<TipoProtestoNegativacaoEnum>();
        var vansOnline = _servicoVanOnlineApi.ObterTodas();
        var chavesPixPossiveis = _todosOsEnumeradores.ObterTodos<TipoChavePixEnum>();
        var tipoEmissaoDistribuicaoTitulo = _todosOsEnumeradores.ObterTodos<TipoEmissaoDistribuicaoTituloGenericoEnum>();
        var tipoContabilizacaoDespesaCartorio = _todosOsEnumeradores.ObterTodos<TipoContabilizacaoDespesaCartorioEnum>();
        var tiposDeAmbienteApi = _todosOsEnumeradores.ObterTiposDeAmbienteApi();

        // Each combo is cleared first, so calling this method again rebuilds the entries instead
        // of appending duplicates. Enum IDs are converted to int to serve as entry values.
        cboType.ValidValues.Clear();
        tipoContratoBancarioEnum.ForEach(t => cboType.ValidValues.Add(t.ID.To<int>(), t.Description));
        // `Type` is searched with `psk_ByValue`, while most combos below pass `psk_Index` or no
        // key at all. Changing the key changes which entry a stored contract value picks.
        cboType.Select(_contratoBancario.Tipo, BoSearchKey.psk_ByValue);

        cboIdentifyBy.ValidValues.Clear();
        boletoIdentificadoPorEnum.ForEach(b => cboIdentifyBy.ValidValues.Add(b.ID.To<int>(), b.Description));
        cboIdentifyBy.Select(_contratoBancario.BoletoIdentificadoPor, BoSearchKey.psk_Index);

        cboLowReturnCode.ValidValues.Clear();
        codigoDeBaixaNoRetornoEnum.ForEach(b => cboLowReturnCode.ValidValues.Add(b.ID.To<int>(), b.Description));
        cboLowReturnCode.Select(_contratoBancario.CodigoDeBaixaERetorno, BoSearchKey.psk_Index);

        cboInstallmentClosedBeahavior.ValidValues.Clear();
        comportamentoDaParcelaFechadaEnum.ForEach(b => cboInstallmentClosedBeahavior.ValidValues.Add(b.ID.To<int>(), b.Description));
        cboInstallmentClosedBeahavior.Select(_contratoBancario.ComportamentoDaParcelaFechada, BoSearchKey.psk_Index);

        discountBoeModeCombBox.ValidValues.Clear();
        modalidadeDeDescontoEnum.ForEach(b => discountBoeModeCombBox.ValidValues.Add(b.ID.To<int>(), b.Description));
        discountBoeModeCombBox.Select(_contratoBancario.ModalidadeDescontoId, BoSearchKey.psk_Index);

        // The advanced-discount combos are filled in their own method, placed right after the
        // discount-mode combo.
        PreencherCombosDescontoAvancado();

        interestBoeModeCombBox.ValidValues.Clear();
        origemDeJurosEMultasEnum.ForEach(b => interestBoeModeCombBox.ValidValues.Add(b.ID.To<int>(), b.Description));
        interestBoeModeCombBox.Select(_contratoBancario.OrigemDeJurosEMultasId, BoSearchKey.psk_Index);

        dueDateInterestBoeModeCombBox.ValidValues.Clear();
        origemDeVencimentoDoBoletoEnum.ForEach(b => dueDateInterestBoeModeCombBox.ValidValues.Add(b.ID.To<int>(), b.Description));
        dueDateInterestBoeModeCombBox.Select(_contratoBancario.ModoOrigemVencimento, BoSearchKey.psk_Index);

        tipoIdentificadorDebitoCcCombo.ValidValues.Clear();
        tipoIdentificadorDebitoEnum.ForEach(b => tipoIdentificadorDebitoCcCombo.ValidValues.Add(b.ID.To<int>(), b.Description));
        tipoIdentificadorDebitoCcCombo.Select(_contratoBancario.TipoIdentificadorDebito, BoSearchKey.psk_Index);


        cbTipoDataDaBaixaRetorno.ValidValues.Clear();
        tipoDataDaBaixaRetornoEnum.ForEach(t => cbTipoDataDaBaixaRetorno.ValidValues.Add(t.ID.To<int>(), t.Description));
        // No search key is passed here, unlike the neighbouring combos, so the overload's default
        // search applies.
        cbTipoDataDaBaixaRetorno.Select(_contratoBancario.TipoDataBaixaRetorno);

        var itensDeFormulario = _todosOsSboItensDeFormulario.ObterTodos();
        cbItemDeFormularioPadrao.ValidValues.Clear();
        // A "not informed" entry with value 0 goes in before the real items, so a contract whose
        // `ItemDeFormularioPadrao` is 0 has an entry to select.
        cbItemDeFormularioPadrao.ValidValues.Add(0, "Não Informado");
        // Form items use their own `Codigo` as the value rather than an enum ID, so these values
        // come from stored data.
        itensDeFormulario.ForEach(t => cbItemDeFormularioPadrao.ValidValues.Add(t.Codigo, t.Descricao));
        cbItemDeFormularioPadrao.Select(_contratoBancario.ItemDeFormularioPadrao);

        cbConfigTelefoneNoParceiro.ValidValues.Clear();
        configTelefoneNoParceiroEnum.ForEach(b => cbConfigTelefoneNoParceiro.ValidValues.Add(b.ID.To<int>(), b.Description));
        cbConfigTelefoneNoParceiro.Select(_contratoBancario.ConfigTelefoneNoParceiro, BoSearchKey.psk_Index);

        cbOrigemNrDocumento.ValidValues.Clear();
        origemNrDocumentoEnum.ForEach(b => cbOrigemNrDocumento.ValidValues.Add(b.ID.To<int>(), b.Description));
        cbOrigemNrDocumento.Select(_contratoBancario.OrigemNrDocumento, BoSearchKey.psk_Index);

        cbTipoProtestoNegativacao.ValidValues.Clear();
        tipoProtestoNegativacaoEnum.ForEach(b => cbTipoProtestoNegativacao.ValidValues.Add(b.ID.To<int>(), b.Description));
        cbTipoProtestoNegativacao.Select(_contratoBancario.TipoProtestoNegativacao, BoSearchKey.psk_Index);

        cbVanApiCodigo.ValidValues.Clear();
        // Besides `ValidValues`, the editor's `Properties.Items` list is also cleared before the
        // placeholder and the van entries are added.
        cbVanApiCodigo.Properties.Items.Clear();
        cbVanApiCodigo.ValidValues.Add(0, "Não Informada");
        vansOnline.ForEach(b => cbVanApiCodigo.ValidValues.Add(b.Id, b.DescricaoApi));
        // Van `Id`s are the values and the search is by value, so a `VanApiCodigo` of 0 selects
        // "Não Informada" and any other code selects the van with that `Id`.
        cbVanApiCodigo.Select(_contratoBancario.VanApiCodigo, BoSearchKey.psk_ByValue);

        cboTipoChavePix.ValidValues.Clear();
        chavesPixPossiveis.ForEach(b => cboTipoChavePix.ValidValues.Add(b.ID.To<int>(), b.Description));
        cboTipoChavePix.Select(_contratoBancario.TipoChavePix, BoSearchKey.psk_Index);

        cboTipoEmissaoDistribuicaoTitulo.ValidValues.Clear();
        tipoEmissaoDistribuicaoTitulo.ForEach(t => cboTipoEmissaoDistribuicaoTitulo.ValidValues.Add(t.ID.To<int>(), t.Description));
        cboTipoEmissaoDistribuicaoTitulo.Select(_contratoBancario.TipoEmissaoDistribuicaoTitulo, BoSearchKey.psk_Index);

        cboTipoContabilizacaoDespesaCartorio.ValidValues.Clear();
        tipoContabilizacaoDespesaCartorio.ForEach(t => cboTipoContabilizacaoDespesaCartorio.ValidValues.Add(t.ID.To<int>(), t.Description));
        cboTipoContabilizacaoDespesaCartorio.Select(_contratoBancario.TipoContabilizacaoDespesaCartorio, BoSearchKey.psk_Index);

        cbTipoAmbienteApi.ValidValues.Clear();
        // API environment types come from `ObterTiposDeAmbienteApi` rather than the generic
        // lookup, but they are added the same way, with the ID converted to int.
        tiposDeAmbienteApi.ForEach(t => cbTipoAmbienteApi.ValidValues.Add(t.ID.To<int>(), t.Description));
        cbTipoAmbienteApi.Select(_contratoBancario.TipoAmbienteApi);
    }

    private void PreencherComboCorrespondenteBancario(string bancoCodigo)
    {
        // Correspondents for the given bank are sorted by `Id`, highest first. For example, Ids 3,
        // 7 and 5 are listed as 7, 5, 3.
        var correspondentes = _todosOsCorrespondenteBancario.ObterPor(bancoCodigo)
                                                            .OrderByDescending(x => x.Id);

        // Both `ValidValues` and the editor's `Properties.Items` are cleared, so entries from a
        // previously chosen bank do not remain.
        cboCorrespondingBank.ValidValues.Clear();
        cboCorrespondingBank.Properties.Items.Clear();

        foreach (var item in correspondentes)
        {
            cboCorrespondingBank.ValidValues.Add(item.Id, item.Descricao);
        }

        // After the list is rebuilt for this bank, the contract's stored correspondent is selected
        // again, with no explicit search key.
        cboCorrespondingBank.Select(_contratoBancario.BancoCorrespondente);
    }

    /// <summary>
    /// The online registration APIs that serve the bank, after the "not informed" entry ("0"); the
    /// contract's version is selected again.
    /// </summary>
    private void PreencherComboVersaoApi(string bancoCodigo)
    {
        // The list is rebuilt from scratch, and the placeholder "0" is added ahead of the bank's
        // APIs so it is always the first entry.
        cbVersaoApi.ValidValues.Clear();
        cbVersaoApi.ValidValues.Add("0", "Não Informada");
        _servicoApiDeRegistroDeBoletoOnline.ObterTodosPor(bancoCodigo)
            .ForEach(api => cbVersaoApi.ValidValues.Add(api.CodigoApi, api.DescricaoApi));
        // A null, empty or blank `VersaoApi` maps to "0", the placeholder. Any other value is
        // trimmed before the search, so " V2 " selects the entry whose `CodigoApi` is "V2".
        cbVersaoApi.Select(string.IsNullOrWhiteSpace(_contratoBancario.VersaoApi) ? "0" : _contratoBancario.VersaoApi.Trim());
    }
}
