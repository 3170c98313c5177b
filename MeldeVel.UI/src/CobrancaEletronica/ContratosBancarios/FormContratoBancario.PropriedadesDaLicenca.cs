/*
 * Configures the bank-contract form from the properties of a selected licence, and handles the
 * folder pickers and the bill-of-exchange preview button. PreencherPropriedadesDaLicenca drives
 * most of it: it obtains the licence properties (exporting the licence's charge file to the temp
 * folder first unless the licence comes from the bank), stores them on the licence, then refills
 * combos, grid columns, labels, masks and bank-specific switches. Remittance actions are grouped
 * by occurrence code into the shared _acoesDaRemessa dictionary by PreencherAcoesDaRemessa.
 * ObterComandosDaRemessa and ObterComandosDaRemessaStatus read that dictionary, so it has to be
 * filled before they run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Nampula.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.CobrancaEletronica.BoletosBancarios;
using ServicoDeContaCorrente = MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts.ServicoDeContaCorrente;
namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios;

public partial class FormContratoBancario : Nampula.UI.Form
{
	private void cmdDirectoryRemittance_Click(object sender, EventArgs e)
	{
		try
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				// The separator is appended so the stored directory always ends with one; picking
				// C:\Remessa on Windows stores "C:\Remessa\".
				txtDirectoryRemittance.EditValue = folderBrowserDialog.SelectedPath + Path.DirectorySeparatorChar;
			}
		}
		catch (Exception exception)
		{
			// Any failure, including from the dialog itself, is shown to the user instead of
			// escaping the click handler.
			ShowMessageError(exception, false);
		}
	}

	private void cmdDirectoryReturn_Click(object sender, EventArgs e)
	{
		try
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				// Same rule as the remittance folder: the chosen path is stored with a trailing
				// separator.
				txtDirectoryReturn.EditValue = folderBrowserDialog.SelectedPath + Path.DirectorySeparatorChar;
			}
		}
		catch (Exception exception)
		{
			ShowMessageError(exception, false);
		}
	}

	private void PreencherPropriedadesDaLicenca(ContratoBancarioLicenca licensa)
	{
		// Stays null for bank-origin licences, so the property service receives no file path in
		// that case.
		string licensaPath = null;
		if (!licensa.OrigemBanco)
		{
			ArquivoCobranca arquivoCobranca = licensa.ArquivoCobranca;
			// Only file-origin licences have a charge file; it is written to the temp folder and
			// the returned path is what ObterPropriedadeDaLicenca reads.
			licensaPath = _servicoDeArquivoCobranca.Exportar(arquivoCobranca, Path.GetTempPath(), true, true);
		}
		ContratoBancarioPropriedadeDaLicenca contratoBancarioPropriedadeDaLicenca = _servicoDeContaCorrente.ObterPropriedadeDaLicenca(_contratoBancario, licensaPath, licensa, false);
		// Stored on the licence before the bank-code check, so even a licence without a bank code
		// keeps its properties.
		licensa.PropriedadeDaLicenca = contratoBancarioPropriedadeDaLicenca;
		// Without a bank code nothing else on the form is touched; combos, labels, masks and
		// switches keep whatever the previous licence left.
		if (string.IsNullOrWhiteSpace(contratoBancarioPropriedadeDaLicenca.BancoCodigo))
		{
			return;
		}
		// For bank-origin licences the guarantor, beneficiary and Pix controls follow the licence
		// flags directly; file-origin licences get these decided further down by bank rules.
		if (licensa.OrigemBanco)
		{
			ExibirEsconderSacadorAvalista(contratoBancarioPropriedadeDaLicenca.TemSacadorAvalista);
			ExibirEsconderCnpjSacadorAvalista(contratoBancarioPropriedadeDaLicenca.TemSacadorAvalista);
			ExibirEsconderAlterarBeneficiario(contratoBancarioPropriedadeDaLicenca.AlterarBeneficiario);
			ExibirEsconderChavePix(contratoBancarioPropriedadeDaLicenca);
			if (contratoBancarioPropriedadeDaLicenca.TemSacadorAvalista)
			{
				CrieMascarasCpfCnpjSacadorAvalia();
			}
		}
		// Each combo is cleared before refilling, so switching licences never accumulates layouts
		// from an earlier one.
		cboLayoutRemittance.ValidValues.Clear();
		foreach (string layoutsDeRemessa in contratoBancarioPropriedadeDaLicenca.LayoutsDeRemessa)
		{
			cboLayoutRemittance.ValidValues.Add(layoutsDeRemessa, layoutsDeRemessa);
		}
		cboLayoutReturn.ValidValues.Clear();
		foreach (string layoutsDeRetorno in contratoBancarioPropriedadeDaLicenca.LayoutsDeRetorno)
		{
			cboLayoutReturn.ValidValues.Add(layoutsDeRetorno, layoutsDeRetorno);
		}
		CarregarLayoutsDeBoletos(contratoBancarioPropriedadeDaLicenca.LayoutsDeBoleto, _contratoBancario);
		cboDucumentType.ValidValues.Clear();
		foreach (KeyValuePair<string, string> documento in contratoBancarioPropriedadeDaLicenca.Documentos)
		{
			cboDucumentType.ValidValues.Add(documento.Key, documento.Value);
		}
		// flag is true for Citibank and flag2 for Banco Industrial; both feed the column
		// visibility below.
		bool flag = _servicoDeContratoBancario.EhCitibank(contratoBancarioPropriedadeDaLicenca.BancoCodigo);
		bool flag2 = _servicoDeContratoBancario.EhBancoIndustrial(contratoBancarioPropriedadeDaLicenca.BancoCodigo);
		// The extra-information column appears only when the licence has other information and the
		// bank is one of those two.
		ViewLicense.Columns["OutrasInformacoes"].Visible = contratoBancarioPropriedadeDaLicenca.TemOutrasInformacoes && (flag || flag2);
		ViewLicense.Columns["Agencia"].Visible = flag;
		// These columns depend on the contract's licence origin, not the single licence: bank
		// origin shows bank, portfolio, layout and guarantor columns, while any other origin shows
		// only the file name column.
		ViewLicense.Columns["OrigemBanco"].Visible = _contratoBancario.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemBanco;
		ViewLicense.Columns["CarteiraCodigo"].Visible = _contratoBancario.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemBanco;
		ViewLicense.Columns["CarteiraNome"].Visible = _contratoBancario.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemBanco;
		ViewLicense.Columns["BancoCodigo"].Visible = _contratoBancario.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemBanco;
		ViewLicense.Columns["NomeDoArquivo"].Visible = _contratoBancario.OrigemDaLicencaEnum != OrigemDaLicencaDoContratoEnum.OrigemBanco;
		ViewLicense.Columns["LayoutRemessa"].Visible = _contratoBancario.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemBanco;
		ViewLicense.Columns["SacadorAvalista"].Visible = _contratoBancario.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemBanco;
		ViewLicense.Columns["CnpjCpfSacador"].Visible = _contratoBancario.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemBanco;
		lblOtherInfo2.Visible = (lblOtherInfo1.Visible = (txtOtherInfo1.Visible = (txtOtherInfo2.Visible = (lblOutrasInformacoes3.Visible = (txtOutrasInformacoes3.Visible = (licensa.OrigemBanco ? contratoBancarioPropriedadeDaLicenca.TemOutrasInformacoes : (contratoBancarioPropriedadeDaLicenca.TemOutrasInformacoes && !flag)))))));
		// The first extra-information label doubles as the grid column caption.
		ViewLicense.Columns["OutrasInformacoes"].Caption = (lblOtherInfo1.Text = contratoBancarioPropriedadeDaLicenca.OutrasInformacao1Label);
		ViewLicense.Columns["Agencia"].Caption = contratoBancarioPropriedadeDaLicenca.AgenciaLabel;
		lblBranch.Text = contratoBancarioPropriedadeDaLicenca.AgenciaLabel;
		lblTransferorCode.Text = contratoBancarioPropriedadeDaLicenca.ConvenioLabel;
		lblAccount.Text = contratoBancarioPropriedadeDaLicenca.ContaLabel;
		lblOtherInfo2.Text = contratoBancarioPropriedadeDaLicenca.OutrasInformacao2Label;
		lblOutrasInformacoes3.Text = contratoBancarioPropriedadeDaLicenca.OutrasInformacao3Label;
		txtAssignor.Text = contratoBancarioPropriedadeDaLicenca.NomeDoCedente;
		// Each extra-information box is placed six pixels per label character to the right, on
		// fixed rows 148, 168 and 188; a 20-character label gives X 120, a 40-character label
		// gives X 240.
		if (contratoBancarioPropriedadeDaLicenca.TemOutrasInformacoes)
		{
			if (contratoBancarioPropriedadeDaLicenca.OutrasInformacao1Label != null)
			{
				txtOtherInfo1.Location = new Point(contratoBancarioPropriedadeDaLicenca.OutrasInformacao1Label.Length * 6, 148);
			}
			if (contratoBancarioPropriedadeDaLicenca.OutrasInformacao2Label != null)
			{
				txtOtherInfo2.Location = new Point(contratoBancarioPropriedadeDaLicenca.OutrasInformacao2Label.Length * 6, 168);
			}
			if (contratoBancarioPropriedadeDaLicenca.OutrasInformacao3Label != null)
			{
				txtOutrasInformacoes3.Location = new Point(contratoBancarioPropriedadeDaLicenca.OutrasInformacao3Label.Length * 6, 188);
			}
			// X is clamped to at least 178, so the 20-character example ends at 178; this also
			// applies when a label was null and the box kept an earlier position left of 178.
			if (txtOtherInfo1.Location.X < 178)
			{
				txtOtherInfo1.Location = new Point(178, 148);
			}
			if (txtOtherInfo2.Location.X < 178)
			{
				txtOtherInfo2.Location = new Point(178, 168);
			}
			if (txtOutrasInformacoes3.Location.X < 178)
			{
				txtOutrasInformacoes3.Location = new Point(178, 188);
			}
		}
		// A field and its label are visible only when the label has non-blank text; a label of
		// only spaces trims to empty and hides both.
		txtOtherInfo1.Visible = (lblOtherInfo1.Visible = !string.IsNullOrEmpty(contratoBancarioPropriedadeDaLicenca.OutrasInformacao1Label?.Trim()));
		txtOtherInfo2.Visible = (lblOtherInfo2.Visible = !string.IsNullOrEmpty(contratoBancarioPropriedadeDaLicenca.OutrasInformacao2Label?.Trim()));
		txtOutrasInformacoes3.Visible = (lblOutrasInformacoes3.Visible = !string.IsNullOrEmpty(contratoBancarioPropriedadeDaLicenca.OutrasInformacao3Label?.Trim()));
		// Masks depend on the licence, so they are reapplied on every licence change.
		AtribuirMascaraParaAContaBancaria(contratoBancarioPropriedadeDaLicenca);
		// The contract gets the bank code before PreencherBanco and HabilitaUsoRateioDeCredito,
		// which both receive _contratoBancario.
		_contratoBancario.BancoNumero = contratoBancarioPropriedadeDaLicenca.BancoCodigo;
		PreencherBanco(_contratoBancario);
		chkUtilizarRateioCreditoEntreFilial.Enabled = _servicoDeContratoBancario.HabilitaUsoRateioDeCredito(_contratoBancario);
		// _numberBankCode comes from BancoNumero, not BancoCodigo, and is what
		// EhParaExibirSacadorAvalista reads, so it must be set before that call below.
		_numberBankCode = contratoBancarioPropriedadeDaLicenca.BancoNumero;
		if (_servicoDeContratoBancario.EhBancoSicoob(contratoBancarioPropriedadeDaLicenca.BancoCodigo))
		{
			CrieMascarasCpfCnpjSacadorAvalia();
		}
		// Computed once and reused for the CIP code and the first guarantor visibility step.
		bool flag6 = _servicoDeContratoBancario.PrecisaPreencherSacadorAvalista(contratoBancarioPropriedadeDaLicenca.BancoCodigo, _contratoBancario);
		// For file-origin licences the CNPJ/CPF guarantor fields are shown only for Sicoob.
		if (!licensa.OrigemBanco)
		{
			ExibirEsconderUsoDoBancoCodigoCip(flag6);
			ExibirEsconderSacadorAvalista(flag6);
			ExibirEsconderCnpjSacadorAvalista(_servicoDeContratoBancario.EhBancoSicoob(contratoBancarioPropriedadeDaLicenca.BancoCodigo));
		}
		PreencherComboCorrespondenteBancario(contratoBancarioPropriedadeDaLicenca.BancoCodigo);
		PreencherComboVersaoApi(contratoBancarioPropriedadeDaLicenca.BancoCodigo);
		// The percentage-fine option is enabled only for Santander.
		chkCodigoMultaPercentual.Enabled = _servicoDeContratoBancario.EhSantander(contratoBancarioPropriedadeDaLicenca.BancoCodigo);
		_isBancoItau = _servicoDeContratoBancario.EhBancoItau(contratoBancarioPropriedadeDaLicenca.BancoCodigo);
		// The second guarantor step runs after the correspondent combo is filled and uses the
		// correspondent and Sicoob rules, so it sets the final guarantor visibility for
		// file-origin licences.
		if (!licensa.OrigemBanco)
		{
			ExibirEsconderCorrespondenteBancario(contratoBancarioPropriedadeDaLicenca.BancoCodigo);
			bool exibir = EhParaExibirSacadorAvalista();
			ExibirEsconderSacadorAvalista(exibir);
		}
		chkDownPaymentWithCheckIsAlwaysPaid.Enabled = _servicoDeContratoBancario.EhBancoItau(contratoBancarioPropriedadeDaLicenca.BancoCodigo);
		// Receives the contract's local company and return layout as they are when this method
		// runs.
		chkAddBankRateToTheAmountOfCredit.Enabled = _servicoDeContratoBancario.ChecarSomaDeTaxaAoValorDoCredito(_contratoBancario, _contratoBancario.EmpresaLocal, _contratoBancario.LayoutDeRetorno);
		// Rebuilds the action dictionary and grid from the licence's remittance actions.
		PreencherAcoesDaRemessa(contratoBancarioPropriedadeDaLicenca.AcoesDeRemessa);
		AplicarRestricoesDeContabilizacaoDoVendor();
	}

	private void ExibirEsconderChavePix(ContratoBancarioPropriedadeDaLicenca licenseProperies)
	{
		// Pix key and key type are shown when the boleto modality is integrated Pix or the licence
		// enables the Pix key on its own.
		lbChavePix.Visible = (txtChavePix.Visible = licenseProperies.ModalidadeDeBoleto == ModalidadeDeBoletoEnum.BoletoComPixIntegrado || licenseProperies.HabilitaChavePix);
		lbTipoChavePix.Visible = (cboTipoChavePix.Visible = licenseProperies.ModalidadeDeBoleto == ModalidadeDeBoletoEnum.BoletoComPixIntegrado || licenseProperies.HabilitaChavePix);
	}

	private void CarregarLayoutsDeBoletos(List<string> layoutsDeBoleto, ContratoBancario contratoBancario)
	{
		List<string> layoutsDeBoletoCopia = layoutsDeBoleto.Copy2();
		contratoBancario.LayoutsBoleto.ForEach(delegate(ContratoBancarioLayoutBoleto l)
		{
			// The contract's own layout names are added after the licence layouts, so they appear
			// later in the combo.
			layoutsDeBoletoCopia.Add(l.NomeFormato);
		});
		cboLayoutBillOfExchange.ValidValues.Clear();
		foreach (string item in layoutsDeBoletoCopia)
		{
			// Any name containing "HTML" (case-sensitive) is left out of the combo.
			if (!item.Contains("HTML"))
			{
				cboLayoutBillOfExchange.ValidValues.Add(item, item);
			}
		}
		// The contract's saved layout is preferred; when it has none, the first combo entry is
		// selected.
		cboLayoutBillOfExchange.Select((!string.IsNullOrEmpty(contratoBancario.LayoutDoBoleto)) ? contratoBancario.LayoutDoBoleto : cboLayoutBillOfExchange.ValidValues.Item(0).Value);
	}

	private bool EhParaExibirSacadorAvalista()
	{
		// A correspondent other than None, or a Sicoob bank, always shows the guarantor.
		// Otherwise the bank rule decides.
		if (_contratoBancario.BancoCorrespondenteEnum != CorrespondenteBancarioEnum.None || _servicoDeContratoBancario.EhBancoSicoob(_numberBankCode))
		{
			return true;
		}
		return _servicoDeContratoBancario.PrecisaPreencherSacadorAvalista(_numberBankCode, _contratoBancario);
	}

	private void ExibirEsconderAlterarBeneficiario(bool exibir)
	{
		gbBeneficiaryBoe.Visible = exibir;
	}

	private void SetVisibleIdentificationBoeBeneficiary(bool exibir)
	{
		IdentificationBoeBeneficiaryStatic.Visible = IdentificationBoeBeneficiaryText.Visible = exibir;
	}

	private void ExibirEsconderSacadorAvalista(bool exibir)
	{
		drawerGuarantorStatic.Visible = (drawerGuarantorEdit.Visible = exibir);
	}

	private void ExibirEsconderCorrespondenteBancario(string bankCode)
	{
		// Label and combo are shown together and only when at least one correspondent exists for
		// the bank code.
		int num = _todosOsCorrespondenteBancario.ObterPor(bankCode).Count;
		CorrespondingBankStatic.Visible = num > 0;
		cboCorrespondingBank.Visible = num > 0;
	}

	private void AtribuirMascaraParaAContaBancaria(ContratoBancarioPropriedadeDaLicenca propriedadesDaLicenca)
	{
		AtribuirMascara(txtBranch, propriedadesDaLicenca.AgenciaMascara);
		AtribuirMascara(txtAccount, propriedadesDaLicenca.ContaMascara);
		// Runs after the agency and account masks so that, for Itaú with the ABC correspondent,
		// its fixed masks replace the licence masks.
		AtribuirMascaraBancoAbc(propriedadesDaLicenca.BancoNumero);
		AtribuirMascara(remittanceBranchEdit, propriedadesDaLicenca.AgenciaMascara);
		AtribuirMascara(remittanceAccountEdit, propriedadesDaLicenca.ContaMascara);
		AtribuirMascara(txtNextOurNumber, propriedadesDaLicenca.NossoNumeroMascara);
		AtribuirMascara(txtBeginOurNumber, propriedadesDaLicenca.NossoNumeroMascara);
		AtribuirMascara(txtEndOurNumber, propriedadesDaLicenca.NossoNumeroMascara);
		AtribuirMascara(txtOtherInfo1, propriedadesDaLicenca.OutrasInformacao1Mascara);
		AtribuirMascara(txtOtherInfo2, propriedadesDaLicenca.OutrasInformacao2Mascara);
		AtribuirMascara(txtOutrasInformacoes3, propriedadesDaLicenca.OutrasInformacao3Mascara);
		// For Daycoval, the agreement-code mask is left unchanged unless the licence origin is
		// OrigemBanco.
		if (!_servicoDeContratoBancario.EhBancoDaycoval(propriedadesDaLicenca.BancoNumero) || _contratoBancario.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemBanco)
		{
			AtribuirMascara(txtTransferorCode, propriedadesDaLicenca.ConvenioMascara);
		}
	}

	/// <summary>
	/// The default "341" applies only when no code is passed; the caller above always passes
	/// BancoNumero.
	/// </summary>
	private void AtribuirMascaraBancoAbc(string bancoCodigo = "341")
	{
		// Both conditions must hold: an Itaú bank code and the BancoAbcCorrespondente341
		// correspondent; otherwise the masks set earlier stay.
		if (_servicoDeContratoBancario.EhBancoItau(bancoCodigo) && _contratoBancario.BancoCorrespondenteEnum == CorrespondenteBancarioEnum.BancoAbcCorrespondente341)
		{
			AtribuirMascara(txtBranch, "0000-0");
			AtribuirMascara(txtAccount, "000000-0");
		}
	}

	private void ExibirEsconderCnpjSacadorAvalista(bool exibir)
	{
		EditText editText = drawerGuarantorCnpjCpfEdit;
		StaticText staticText = drawerGuarantorCnpjCpfStatic;
		// One value drives the two radio buttons, the label and the edit box together.
		bool flag = rdbdrawerGuarantorCnpj.Visible = (rdbdrawerGuarantorCpf.Visible = exibir);
		staticText.Visible = flag;
		editText.Visible = flag;
	}

	private void PreencherAcoesDaRemessa(List<KeyValuePair<string, string>> listActions)
	{
		// A new dictionary is built on every call, so actions from a previous licence are dropped.
		_acoesDaRemessa = new Dictionary<string, List<ContratoBancarioAcoesDaRemessa>>();
		foreach (KeyValuePair<string, string> item in listActions)
		{
			// Each code maps to the contract's actions whose occurrence code matches, possibly an
			// empty list; codes in listActions must be distinct because Dictionary.Add throws on a
			// repeated key.
			List<ContratoBancarioAcoesDaRemessa> value = (from p in _contratoBancario.AcoesDaRemessa
				where p.OcorrenciaCodigo == item.Key
				select p).ToList();
			_acoesDaRemessa.Add(item.Key, value);
		}
		grdActions.DataSource = ObterComandosDaRemessa(listActions);
		ViewActions.BestFitColumns();
		// A handle of zero or more means a data row is focused; the focus-change handler is
		// invoked by hand with int.MinValue as the previous handle so the focused row is refreshed
		// after rebinding.
		if (ViewActions.FocusedRowHandle >= 0)
		{
			ViewActions_FocusedRowChanged(ViewActions, new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(int.MinValue, ViewActions.FocusedRowHandle));
		}
	}

	private void AtualizaFormularioParaModoUpdate()
	{
		// Outside add mode any change moves the form into update mode and relabels the OK button.
		if (base.FormMode != BoFormMode.fm_ADD_MODE)
		{
			UpdateFormMode(cmdOK, BoFormMode.fm_UPDATE_MODE);
			cmdOK.Text = "Atualizar";
		}
	}

	private List<ContratoBancarioComandoDaRemessa> ObterComandosDaRemessa(List<KeyValuePair<string, string>> pListActions)
	{
		List<ContratoBancarioComandoDaRemessa> list = new List<ContratoBancarioComandoDaRemessa>();
		foreach (KeyValuePair<string, string> pListAction in pListActions)
		{
			// Each flag is true when any stored action for that code has it set; with two actions
			// for a code and only one marked AlteraCampo, the command still gets AlteraCampo true.
			list.Add(new ContratoBancarioComandoDaRemessa
			{
				Codigo = pListAction.Key,
				Descricao = pListAction.Value,
				AlteraVencimento = _acoesDaRemessa.ContainsKey(pListAction.Key) && _acoesDaRemessa[pListAction.Key].Exists((ContratoBancarioAcoesDaRemessa x) => x.AlteraVencimento),
				AlteraCampo = _acoesDaRemessa.ContainsKey(pListAction.Key) && _acoesDaRemessa[pListAction.Key].Exists((ContratoBancarioAcoesDaRemessa x) => x.AlteraCampo),
				AlteraDesconto = _acoesDaRemessa.ContainsKey(pListAction.Key) && _acoesDaRemessa[pListAction.Key].Exists((ContratoBancarioAcoesDaRemessa x) => x.AlteraDesconto),
				AteraAbatimento = _acoesDaRemessa.ContainsKey(pListAction.Key) && _acoesDaRemessa[pListAction.Key].Exists((ContratoBancarioAcoesDaRemessa x) => x.AlteraAbatimento),
				ProcessamentoAutomatico = _acoesDaRemessa.ContainsKey(pListAction.Key) && _acoesDaRemessa[pListAction.Key].Exists((ContratoBancarioAcoesDaRemessa x) => x.ProcessamentoAutomatico),
				InclusaoDeProtestoNegativacao = _acoesDaRemessa.ContainsKey(pListAction.Key) && _acoesDaRemessa[pListAction.Key].Exists((ContratoBancarioAcoesDaRemessa x) => x.InclusaoDeProtestoNegativacao),
				InclusaoDeVendor = _acoesDaRemessa.ContainsKey(pListAction.Key) && _acoesDaRemessa[pListAction.Key].Exists((ContratoBancarioAcoesDaRemessa x) => x.InclusaoDeVendor)
			});
		}
		return list;
	}

	private List<ContratoBancarioComandoDaRemessaStatus> ObterComandosDaRemessaStatus(ContratoBancarioComandoDaRemessa comandoRemessa)
	{
		List<ContratoBancarioComandoDaRemessaStatus> list = new List<ContratoBancarioComandoDaRemessaStatus>();
		// Status ID 0 and Errado are never offered as rows.
		foreach (BaseParaEnumerador<StatusDeBoletoEnum> item in _todosOsStatusDeBoleto.Where((BaseParaEnumerador<StatusDeBoletoEnum> x) => x.ID != 0 && x.ID != StatusDeBoletoEnum.Errado))
		{
			// Indexes _acoesDaRemessa directly, so the code must have been added by
			// PreencherAcoesDaRemessa; Sel is true when any stored action for the code has that
			// status as an integer.
			bool num = _acoesDaRemessa[comandoRemessa.Codigo].Count((ContratoBancarioAcoesDaRemessa x) => x.Status == item.ID.To<int>()) > 0;
			// Every status row copies the command's flags, so all rows for one command share the
			// same flag values.
			list.Add(new ContratoBancarioComandoDaRemessaStatus
			{
				Sel = num,
				Codigo = item.ID.To<int>(),
				Descricao = item.Description,
				AlteraVencimento = comandoRemessa.AlteraVencimento,
				AlteraCampo = comandoRemessa.AlteraCampo,
				AlteraDesconto = comandoRemessa.AlteraDesconto,
				AlteraAbatimento = comandoRemessa.AteraAbatimento,
				ProcessamentoAutomatico = comandoRemessa.ProcessamentoAutomatico,
				InclusaoDeProtestoNegativacao = comandoRemessa.InclusaoDeProtestoNegativacao,
				InclusaoDeVendor = comandoRemessa.InclusaoDeVendor
			});
		}
		return list;
	}

	private void AtribuirMascara(TextEdit textBox, string mask)
	{
		// EhUmRegex selects a regular-expression mask; any other mask string is used as a simple
		// mask.
		MaskType maskType = (mask.EhUmRegex() ? MaskType.RegEx : MaskType.Simple);
		textBox.Properties.Mask.MaskType = maskType;
		textBox.Properties.Mask.EditMask = mask;
		// The mask also formats the value while the editor is not being edited.
		textBox.Properties.Mask.UseMaskAsDisplayFormat = true;
	}

	private void cmdView_Click(object sender, EventArgs e)
	{
		try
		{
			// A contract with code zero or below is treated as not yet inserted, and the preview
			// is refused.
			if (_contratoBancario.Codigo <= 0.0m)
			{
				throw new Exception("É necessário inserir o contrato antes de visualizar o boleto");
			}
			if (cboLayoutBillOfExchange.Selected == null)
			{
				throw new Exception("Selecione um layout de boleto");
			}
			base.Cursor = Cursors.WaitCursor;
			// The form is copied into the contract before the preview service receives
			// _contratoBancario, so unsaved edits are reflected.
			PreencherClasse();
			Dictionary<BoletoDeCobranca, MemoryStream> filesBillets = _servicoDeBoletoDeCobranca.VisualizarLayoutBoleto(_contratoBancario);
			// The preview window gets an empty invoice list; only the generated boletos are shown.
			List<RelatorioModeloFatura> invoicesPDFS = new List<RelatorioModeloFatura>();
			new FormVisualizacaoDeBoleto(filesBillets, invoicesPDFS)
			{
				WindowState = FormWindowState.Maximized
			}.ShowDialog(this);
		}
		catch (Exception exception)
		{
			ShowMessageError(exception, false);
		}
		finally
		{
			// Runs on success and on error, so the wait cursor never stays after the preview or a
			// failure.
			base.Cursor = Cursors.Default;
		}
	}
}
