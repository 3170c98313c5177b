using System.Collections.Generic;

using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Nampula.UI;

namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos
{
	public partial class ContratoDeCartaoForm : Nampula.UI.Form
	{
        /// <summary>
        /// Property settings must precede the EndInit and ResumeLayout calls, which close each
        /// control's initialization batch.
        /// </summary>
        private void InitializeComponentPart6()
        {

			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).Appearance.Options.UseFont = true;
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).Appearance.Options.UseTextOptions = true;
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).AppearanceDisabled.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).AppearanceDisabled.Options.UseBackColor = true;
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).AppearanceDisabled.Options.UseForeColor = true;
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).AppearanceDisabled.Options.UseTextOptions = true;
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).AppearanceFocused.BackColor = System.Drawing.Color.FromArgb(255, 243, 156);
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).AppearanceFocused.Options.UseBackColor = true;
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).AppearanceFocused.Options.UseForeColor = true;
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).AppearanceFocused.Options.UseTextOptions = true;
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).AppearanceReadOnly.BackColor = System.Drawing.Color.FromArgb(217, 229, 242);
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).AppearanceReadOnly.Options.UseBackColor = true;
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).AppearanceReadOnly.Options.UseForeColor = true;
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).AppearanceReadOnly.Options.UseTextOptions = true;
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).AutoHeight = false;
			this.contaCompensacaoEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).DisplayFormat.FormatString = "f0";
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).EditFormat.FormatString = "f0";
			((DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)(this.contaCompensacaoEdit.Properties)).EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.contaCompensacaoEdit.Size = new System.Drawing.Size(93, 17);
			this.contaCompensacaoEdit.TabIndex = 3;
			this.Appearance.Options.UseFont = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(993, 631);
			this.Controls.Add(this.cmdLog);
			this.Controls.Add(this.cmdReplicar);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.tblContract);
			this.IconOptions.ShowIcon = false;
			this.MaximizeBox = false;
			this.Name = "ContratoDeCartaoForm";
			this.Text = "Cadastro de Contrato de Cartão";
			this.Shown += ContratoDeCartaoForm_Shown;
			((System.ComponentModel.ISupportInitialize)(this.codigoEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.descricaoEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataEdit.Properties.CalendarTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tblContract)).EndInit();
			this.tblContract.ResumeLayout(false);
			this.tabGeral.ResumeLayout(false);
			this.tabGeral.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbOrigemNumeroDoComprovante.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.IdentificarComprovantePorCombo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusCombo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.origemContaCombo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.matrizCombo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.filialCombo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.operadoraCombo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.codigoLojaEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.variacaoParaConciliacaoManualEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numeroDoContratoEdit.Properties)).EndInit();
			this.gbContabilizacao.ResumeLayout(false);
			this.gbContabilizacao.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.contaComissaoNomeEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contaCompensacaoNomeEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contaAluguelNomeEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contaAjusteCreditoNomeEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contaAjusteDebitoNomeEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contaProvisaoNomeEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contaBancoNomeEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contaCancelamentoNomeEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contaAntecipacaoNomeEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbCentroDeCustosAjuste5.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbCentroDeCustosAjuste4.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbCentroDeCustosAjuste3.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbCentroDeCustosAjuste2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbCentroDeCustosAjuste.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbCentroDeCustos5.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbCentroDeCustos4.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbCentroDeCustos3.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbCentroDeCustos2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbCentroDeCustos1.Properties)).EndInit();
			this.tabWebService.ResumeLayout(false);
			this.gbWebService.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cboLayoutWebService.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.wsSenhaEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.wsUsuarioEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.wsUrlEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.wsChaveAutorizacaoEncryptedDataEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.wsChaveAutorizacaoRawDataEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.wsChaveDeAutorizacaoEdit.Properties)).EndInit();
			this.tabConfiguracao.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.accountDeterminationTabControl)).EndInit();
			this.accountDeterminationTabControl.ResumeLayout(false);
			this.tabProdutos.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grdProdutos)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ViewProdutos)).EndInit();
			this.panel2.ResumeLayout(false);
			this.tabLayouts.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grdTipoDeExtrato)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ViewTipoDeExtrato)).EndInit();
			this.tabPontosDeVenda.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grdPontoDeVenda)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ViewPontoDeVenda)).EndInit();
			this.tabMaisConfiguracoes.ResumeLayout(false);
			this.tabMaisConfiguracoes.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbFormaDePagamento.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbCartao.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contaProvisaoEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contaBancoEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contaComissaoEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contaCancelamentoEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contaAntecipacaoEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contaAjusteDebitoEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contaAjusteCreditoEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contaAluguelEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contaCompensacaoEdit.Properties)).EndInit();
			this.ResumeLayout(false);
		}
    }
}
