using System;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using Nampula.Framework;

namespace MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca
{
public partial class FormRetornoDeCobranca
{
private void ViewValidated_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
{
try
{
if (ViewValidated.FocusedColumn.FieldName != "DebitoDoBancoManual")
return;
var row = ViewValidated.GetRow(ViewValidated.FocusedRowHandle) as Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.RetornoCobranca;
if (row == null) return;
var _houveAlteracao = row.DefinirManual;
e.Cancel = !_houveAlteracao;
}
catch (Exception ex)
{
ShowMessageErrorInStatusBar(ex);
}
}

private void cmdFilter_Click(object sender, EventArgs e)
{
try
{
System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
AplicarFiltroRetorno();
}
catch (Exception ex)
{
ShowMensagemOuStatusBarMensagem(ex);
}
finally
{
System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
}
}
private void AplicarFiltroRetorno()
{
var statusRetorno = (RetornoCobrancaStatusEnum)((object)cboStatusRetorno.Selected.Value ?? decimal.Zero).To<int>();

grdOpen.DataSource = null;
grdValidated.DataSource = null;
grdProcessed.DataSource = null;

if (_contratoSelecionado == null)
throw new Exception("Não há nenhum contrato selecionado!");

tabControl1.SelectedTabPageIndex = statusRetorno == RetornoCobrancaStatusEnum.Todos 
? 
tabControl1.SelectedTabPageIndex 
: 
statusRetorno.To<int>() - 1;

switch (statusRetorno)
{
case RetornoCobrancaStatusEnum.Todos:

FormatarColunasCentroDeCusto(ViewOpen, RetornoCobrancaStatusEnum.Aberto, _contratoSelecionado);
FormatarColunasCentroDeCusto(ViewValidated, RetornoCobrancaStatusEnum.Validado, _contratoSelecionado);
FormatarColunasCentroDeCusto(ViewProcessed, RetornoCobrancaStatusEnum.Processado, _contratoSelecionado);

PreencherRetorno(RetornoCobrancaStatusEnum.Aberto, ViewOpen);
PreencherRetorno(RetornoCobrancaStatusEnum.Validado, ViewValidated);
PreencherRetorno(RetornoCobrancaStatusEnum.Processado, ViewProcessed);

break;
case RetornoCobrancaStatusEnum.Aberto:

FormatarColunasCentroDeCusto(ViewOpen, RetornoCobrancaStatusEnum.Aberto, _contratoSelecionado);
PreencherRetorno(RetornoCobrancaStatusEnum.Aberto, ViewOpen);

break;
case RetornoCobrancaStatusEnum.Validado:
FormatarColunasCentroDeCusto(ViewValidated, RetornoCobrancaStatusEnum.Validado, _contratoSelecionado);
PreencherRetorno(RetornoCobrancaStatusEnum.Validado, ViewValidated);

break;
case RetornoCobrancaStatusEnum.Processado:
FormatarColunasCentroDeCusto(ViewProcessed, RetornoCobrancaStatusEnum.Processado, _contratoSelecionado);
PreencherRetorno(RetornoCobrancaStatusEnum.Processado, ViewProcessed);

break;
default:
throw new ArgumentOutOfRangeException();
}

HabilitaDebitoNoBancoPorContrato(_contratoSelecionado);
}

private void cmdClear_Click(object sender, EventArgs e)
{
txtReturnDateEnd.EditValue = string.Empty;
txtReturnDateStart.EditValue = string.Empty;
cboStatusRetorno.Select(Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.RetornoCobrancaStatusEnum.Todos.To<int>(), Nampula.UI.BoSearchKey.psk_Index);
grdOpen.DataSource = null;
grdValidated.DataSource = null;
grdProcessed.DataSource = null;
}

#region Windows Form Designer generated code

/// <summary> 
/// Clean up any resources being used.
/// </summary>
/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
protected override void Dispose(bool disposing)
{
if (disposing && (components != null))
{
components.Dispose();
}
base.Dispose(disposing);
}

#endregion
}
}
