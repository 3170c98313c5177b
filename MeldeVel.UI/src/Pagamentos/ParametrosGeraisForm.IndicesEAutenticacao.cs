/*
 * Partial of the general parameters form that handles several of its buttons and checkboxes. One
 * handler lets the user edit the journal observation template for manual write-offs, previewed
 * against a sample installment. Another removes the payment table indexes after two confirmations,
 * writing an audit log entry first. Toggling the SAP boleto checkbox shows or hides that removal
 * button depending on whether the checkbox differs from the loaded parameter. The Microsoft
 * authentication handler copies the form fields into the shared _parametro, saves it, and then
 * obtains the refresh token.
 */
using System.Diagnostics;
using DevExpress.XtraEditors;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Emails;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Infra.Tipos.LogsCadastro;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using Label = Nampula.UI.Label;
using Form = Nampula.UI.Form;
using CheckBox = Nampula.UI.CheckBox;
using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos
{
    public partial class ParametrosGeraisForm : Form
    {
        private void btnHistoricoBaixaManual_Click(object sender, EventArgs e)
        {
            try
            {
                AtualizaFormParaUpdate();
                // Fixed sample values only give the template editor realistic field values to
                // preview; this installment is never saved.
                var parcela = new MeldeVel.Dominio.Pagamentos.Parcelas.Parcela()
                {
                    CodigoFornecedor = "00",
                    NomeFornecedor = "Nome do Parceiro",
                    CodigoDaFilial = 1,
                    Projeto = "Projeto1",
                    NumeroNota = 1234,
                    NumeroManual = 1
                };
                var parcelasCampoEValorExemplo = _servicoDePagamento.ObterCamposDaParcelaEValor(parcela);

                // A missing stored template is passed as an empty string, so the editor always
                // receives a non-null starting text.
                var form = new FormObservacaoDiarioBaixaManual(_todasAsTemplateDeString, parcelasCampoEValorExemplo, _parametro?.TemplateBaixaManualObservacaoDiario?.Trim() ?? "",
                    "Observação Diário");

                var result = form.ShowDialog(this);

                // Only an OK result changes the parameter, and the template is trimmed before it
                // is stored. Cancelling keeps the previous value.
                if (result == DialogResult.OK)
                    _parametro.TemplateBaixaManualObservacaoDiario = form.Template.Trim();
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }

        private void cmdRemoverIndicesPagamento_Click(object sender, EventArgs e)
        {
            try
            {
                // Index removal is refused while the form is still in add mode, so the parameters
                // must be saved first.
                if (FormMode == BoFormMode.fm_ADD_MODE)
                    throw new Exception("Atualize os parametros antes de remover os indices da tabela de pagamento");

                // Answering No to either confirmation returns before any log is written or any
                // index is touched.
                if (MessageBox("Deseja mesmo remover os indices da tabela de pagamentos?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                if (MessageBox("Essa ação irá remover o indice UK_IDX_BoeKey da tabela de pagamento, é uma ação irreversivel, deseja mesmo continuar?",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;

                // The log entry is written before the removal call, so it is recorded even if the
                // removal then throws.
                MontarESalvarLogsDeRemovaoDeIndice();

                _servicoDePagamento.RemoverIndicesDePagamento();

                this.ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }

        private void MontarESalvarLogsDeRemovaoDeIndice()
        {
            // ValorAntigo is left empty because this entry records an action rather than a changed
            // field value.
            var log = new LogCadastro()
            {
                Ambiente = _empresaLogada.CompanyDb,
                Classe = "Parametro",
                Objeto = _parametro.Id.ToString(),
                Campo = "Remoção do indices [UK_IDX_BoeKey] da tabela de pagamento",
                ValorAntigo = string.Empty,
                ValorNovo = "O indice [UK_IDX_BoeKey] da tabela de pagamento foi removido",
                Usuario = _usuarioConectado.UserName,
                DataHora = DateTime.Now
            };
            _servicoLogCadastro.Incluir(new List<LogCadastro>() { log });
        }

        private void chkNaoUtilizarFuncionalidadeBoletosSap_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender is not CheckBox chk) return;

                // True when the checkbox no longer matches the loaded parameter. For example, if
                // the saved value is false and the user checks the box, the button appears;
                // unchecking it again hides it.
                var mudouValor = _parametro.NaoUtilizarFuncionalidadeBoletosSap != chk.Checked;

                DefinirVisibilidadeRemoverIndicesPagamento(mudouValor);
            }
            catch (Exception exception)
            {
                this.ShowMessageError(exception);
            }
        }

        private void DefinirVisibilidadeRemoverIndicesPagamento(bool visibilidade)
        {
            cmdRemoverIndicesPagamento.Visible = visibilidade;
        }

        /// <summary>
        /// UseShellExecute = true lets the operating system open the URL with its default handler
        /// instead of treating it as an executable path.
        /// </summary>
        static void AbrirBrowser(string url)
        {
            Process.Start(new ProcessStartInfo
            {
                FileName = url,
                UseShellExecute = true
            });
        }

        private ParametroEmailOAuth2 ObterParametroAuth2()
        {
            // Null token fields become an empty string, and a null expiry becomes
            // DateTime.MinValue, so consumers never receive nulls for these values.
            var retorno = new ParametroEmailOAuth2
            {
                Comunicacao1 = _parametro.EmailAuth2Comunicacao1,
                Comunicacao2 = _parametro.EmailAuth2Comunicacao2,
                Comunicacao3 = _parametro.EmailAuth2Comunicacao3,
                JsonCredenciais = _parametro.EmailAuth2Json,
                EmailLogin = _parametro.EnderecoEmail,
                RefreshToken = _parametro.EmailAuth2JsonTxt ?? string.Empty,
                TokenAcesso = _parametro.EmailAuth2AcessToken ?? string.Empty,
                ValidadeTokenAcesso = _parametro.EmailAuth2ValidadeAcessToken ?? DateTime.MinValue
            };

            return retorno;
        }

        private void cmdAutenticarMicrosoft_Click(object sender, EventArgs e)
        {
            try
            {
                // The permission check runs before anything is changed, so an exception here skips
                // saving and token retrieval.
                _permissao.TemPermisssao(Seguranca.PagamentoParametrosAtualizar, TipoDePermissaoEnum.SomenteLeitura);
                Cursor.Current = Cursors.WaitCursor;

                // The form fields are copied into _parametro and saved before the token step, so
                // authentication works from the settings currently on screen.
                _formularioParametrosGerais.PreencherPropriedades(_parametro);

                SalvarConfiguracao();

                PreencherRefreshTokenMicrosoft();

                this.ShowSucessfullMessage();
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
            finally
            {
                // Restoring the cursor in finally ensures it resets on both success and error.
                Cursor.Current = Cursors.Default;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
