/*
 * Sets up the transfer payment screen, a part of the payment form class. It binds the transfer
 * fields to their controls, then fills the account, date, contract, form item, beneficiary and
 * transfer-type choices in a fixed order. Most defaults are read from the first installment of
 * `Pagamento`, with parameters and the selected contract as fallbacks. The steps that read the
 * selected account or contract run after the steps that prepare those choices.
 */
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.Dominio.Sbo;
using System.Linq.Expressions;
using DevExpress.XtraEditors;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Linq;
using System.Windows.Forms;
using FluentValidation;
using Button = System.Windows.Forms.Button;
using ListBox = System.Windows.Forms.ListBox;

namespace MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Transferencia
{
    public partial class DadosDaTransferenciaForm : Nampula.UI.Form, IControleDeMeioDePagamento
    {
        public void IniciarComportamentoDaTela()
        {
            // The window caption comes from the payment type's description.
            Text = ItemDeTipoDePagamento.Descricao;
            this.contaBancariaDoFornecedorCombo.SelectedValueChanged += ContaBancariaDoFornecedorCombo_SelectedValueChanged;
            // Five radio options all bind to `TipoDeTransferencia`. Each one is checked when the
            // enum equals its own case, and each writes back through `ObterTipoDeTransferencia()`,
            // so the class value comes from whichever option is checked.
            _formularioDeTransferencia = this
                .AdministracaoPagamentoForm
                .DefinirControlesPara<MeioDePagamentoTransferencia>()
                .Para(c => c.CodigoDaContaDoFornecedor, contaBancariaDoFornecedorCombo)
                .Para(c => c.CodigoDoBanco, codigoDoBancoEdit)
                .Para(c => c.CodigoDoContrato, codigoDoContratoEdit)
                .Para(c => c.FinalidadeDoDocOuTed, finalidadeCombo)
                .Para(c => c.TipoDeTransferencia, creditoEmContaOption)
                    .ValorParaControle(c => c.TipoDeTransferencia == TiposDeTransferenciaEnum.CreditoEmConta)
                    .ValorParaClasse(c => ObterTipoDeTransferencia())
                .Para(c => c.TipoDeTransferencia, docOption)
                    .ValorParaControle(c => c.TipoDeTransferencia == TiposDeTransferenciaEnum.DOC)
                    .ValorParaClasse(c => ObterTipoDeTransferencia())
                .Para(c => c.TipoDeTransferencia, tedCipOption)
                    .ValorParaControle(c => c.TipoDeTransferencia == TiposDeTransferenciaEnum.TED_CIP)
                    .ValorParaClasse(c => ObterTipoDeTransferencia())
                .Para(c => c.TipoDeTransferencia, pixProprioBancoOption)
                    .ValorParaControle(c => c.TipoDeTransferencia == TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco)
                    .ValorParaClasse(c => ObterTipoDeTransferencia())
                .Para(c => c.TipoDeTransferencia, pixOutroBancoOption)
                    .ValorParaControle(c => c.TipoDeTransferencia == TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco)
                    .ValorParaClasse(c => ObterTipoDeTransferencia())
                .Para(c => c.DataDePagamento, dataTransferenciaEdit)
                .Para(c => c.TotalDoPagamento, valorTransferenciaEdit)
                .Para(c => c.TotalDescontos, valorDescontoEdit)
                .Para(c => c.ItemDeFormulario, itemDeFormularioCombo)
                .Para(c => c.BeneficiarioDePagamento, cbBeneficiario)
                .Para(c => c.Observacoes, observacoesEdit)
                .Para(c => c.IdentificacaoJudicial, identificacaoJudicialEdit)
                .Para(c => c.NaoValidarCredito, chkNaoValidarCredito)
                .Para(c => c.PermitirRiscoSacado, chkPermitirRiscoSacado)
                .Para(c => c.IdentificadorTedJudicial, identificadorTransacaoEdit);

            // This runs before the steps that call `ObterContaSelecionada()`, so the bank and
            // transfer-type lookups see the account list.
            DefineEscolhasDasContas();
            dataTransferenciaEdit.Focus();
            PreencherSugestaoData();
            PrepararListaDeSelecaoDeContrato();
            // The contract default is applied before the form-item step, which falls back to the
            // contract's default item, and before the transfer-type step, which compares the
            // contract's bank.
            SetContratoPadrao();
            PreencherItensDeFormulario();
            PreencherBeneficiario();
            PreencherFormaPagamentoBanco();
            PreencherRiscoSacado();
            // This also runs inside `PreencherFormaPagamentoBanco`, but that call is skipped by
            // its early return, so the bank name is refreshed here either way.
            PreemcherNomeBancoDaContaBancaria();
        }

        private Banco PreemcherNomeBancoDaContaBancaria()
        {
            // An unknown bank code gives a placeholder bank, so the name box is never left empty.
            var banco = _todosOsBancos.ObterPor(ObterContaSelecionada().CodigoDoBanco) ?? new Banco {Nome = "Banco não cadastrado"};
            nomeDoBancoEdit.Text = banco.Nome;
            return banco;
        }
        
        private void PreencherFormaPagamentoBanco()
        {
            // This is null when there are no installments. A null passes the `<= 0` guard, because
            // a lifted comparison with null is false, and is handed on as 0.
            int? tipoTransfRealizar =  Pagamento.Parcelas?.FirstOrDefault()?.TipoTransfRealizar;
            if (tipoTransfRealizar <= 0)
            {
                return;
            }
            var contaBancariaDoParceiro = ObterContaSelecionada();
            var contratoSelecionado = ObterContratoSelecionado();
            // Both bank codes are converted to int so that the option logic compares them by
            // number.
            var bancoContrato = contratoSelecionado.CodigoDoBanco.To<int>();
            var bancoConta = contaBancariaDoParceiro.CodigoDoBanco.To<int>();
            MarcarComboFormaPagamentoBanco(tipoTransfRealizar??0, bancoContrato, bancoConta);
            PreemcherNomeBancoDaContaBancaria();
        }

        private void MarcarComboFormaPagamentoBanco(int tipoTransfRealizar, int bancoPagamento, int bancoConta)
        {
            // Each case checks an option only by comparing the contract's bank with the account's
            // bank. If no case matches, all options stay as they were.
            switch (tipoTransfRealizar)
            {
                case (int)TipoTransferenciaPadraoEnum.Doc:
                    // When the banks match, DOC is unchecked rather than swapped for another
                    // option. The TED case behaves the same way.
                    docOption.Checked = bancoPagamento != bancoConta;
                    break;
                case (int)TipoTransferenciaPadraoEnum.Ted:
                    tedCipOption.Checked = bancoPagamento != bancoConta;
                    break;
                // The literal 2 chooses between the PIX pair. For example, contract bank 1 and
                // account bank 341 check the other-bank option, and equal codes check the own-bank
                // option.
                case 2:
                    if (bancoPagamento != bancoConta)
                    {
                        pixOutroBancoOption.Checked = true;
                    }
                    else
                    {
                        pixProprioBancoOption.Checked = true;
                    }
                    break;
            }
        }

        private void PreencherSugestaoData()
        {
            // The priority order is the service's suggested date for the first installment, then
            // the form's suggested date, then the first installment's due date, then today.
            // `DateTime.MinValue` means "no value" at each level.
            var dataVencimento = _servicoDeParcela.ObterDataSugestaoPagamentoDescontoCondicaoPagamento(Pagamento.Parcelas.FirstOrDefault());
            if (dataVencimento != DateTime.MinValue)
            {
                dataTransferenciaEdit.DateTime = dataVencimento;
                return;
            }

            if (AdministracaoPagamentoForm.DataDePagamentoSugestao != DateTime.MinValue)
            {
                dataTransferenciaEdit.DateTime = AdministracaoPagamentoForm.DataDePagamentoSugestao;
            }
            else
            {
                // With no installments the left side is null, which differs from `MinValue`, so
                // this branch runs and the `?? DateTime.Today` gives today.
                if (Pagamento.Parcelas.FirstOrDefault()?.DataVencimento != DateTime.MinValue)
                {
                    dataTransferenciaEdit.DateTime = Pagamento.Parcelas.FirstOrDefault()?.DataVencimento ?? DateTime.Today;
                }
                else
                {
                    dataTransferenciaEdit.DateTime = DateTime.Now.Date;
                }
            }
        }

        private void PreencherItensDeFormulario()
        {
            // A null parameter also counts as "not enabled", so both the label and the combo are
            // hidden.
            if (_parametro is not {DefinirItemDeFormulario: true})
            {
                itemDeFormulariotxt.Visible = false;
                itemDeFormularioCombo.Visible = false;
            }
            else
            {
                var itensDeFormulario = _todosOsSboItensDeFormulario.ObterTodos();
                // Code 0 is placed first as the "not informed" entry, so 0 is the neutral choice.
                itensDeFormulario.Insert(0, new SboItensDeFormulario { Codigo = 0, Descricao = "Não Informado" });
                itemDeFormularioCombo.Properties.Items.Clear();
                itensDeFormulario.ForEach(i =>
                {
                    itemDeFormularioCombo.ValidValues.Add(i.Codigo, i.Descricao);
                });
                var itemDeFormularioSelecionadoPagamento = Pagamento.Parcelas.FirstOrDefault()?.ItemDeFormulario;
                // The installment's own item wins when it is above 0. Otherwise the contract's
                // default item is used when above 0. If both are missing, nothing is selected.
                if (itemDeFormularioSelecionadoPagamento > 0)
                {
                    itemDeFormularioCombo.Select(itemDeFormularioSelecionadoPagamento);
                }
                else if (_contratoSelecionado?.ItemDeFormularioPadrao > 0)
                {
                    itemDeFormularioCombo.Select(_contratoSelecionado?.ItemDeFormularioPadrao);
                }
            }
        }

        private void PreencherBeneficiario()
        {
            // With no installments the supplier code is an empty string, not null.
            var codigoFornecedor = Pagamento.Parcelas.FirstOrDefault()?.CodigoFornecedor ?? string.Empty;
            ExtensoesDoBeneficiario.PreencherBeneficiario(lbBeneficiario, cbBeneficiario, _parametro, codigoFornecedor, out _);
            // This runs after the normal fill, so it may replace both the list and the selection
            // with the beneficiary named on the document.
            UsarBeneficiarioNotaSeNecessario();
        }

        private void UsarBeneficiarioNotaSeNecessario()
        {
            if (_parametro is not { PermitirInformarPagamentoTerceiroDocumento: true })
            {
                return;
            }

            // Grouping by code and taking the keys yields distinct codes; installments with
            // beneficiaries 5, 5 and 8 give [5, 8]. A value of 0 or less means no beneficiary.
            var codigosBeneficiariosDasParcelas = Pagamento.Parcelas
                .Where(x => x.BeneficiarioDePagamento > 0)
                .GroupBy(b => b.BeneficiarioDePagamento)
                .Select(s => s.Key)
                .ToList();

            var beneficiariosNotaFiscal = _todosOsParceiroContato.ObterPor(codigosBeneficiariosDasParcelas);
            if (!beneficiariosNotaFiscal.Any())
            {
                // When no matching contacts are found, the combo is set to contact code 0.
                var codigoContatoPadrao = 0;
                cbBeneficiario.AtribuirElementoPorCodigo(codigoContatoPadrao);
                return;
            }

            var parcelaComBeneficiario = Pagamento.Parcelas.FirstOrDefault(x => x.BeneficiarioDePagamento > 0);
            if (parcelaComBeneficiario is null)
            {
                return;
            }

            // The contact is matched by name against the installment's beneficiary name, with a
            // null name treated as "". Only the first installment that has a beneficiary is used.
            var beneficiarioPagamento = beneficiariosNotaFiscal
                .FirstOrDefault(p => p.NomeDoContato == (parcelaComBeneficiario.NomeBeneficiarioDePagamento ?? ""));
            // If no name matches, the list filled earlier is left as it is.
            if (beneficiarioPagamento is null)
            {
                return;
            }

            // The items are cleared and refilled for that installment's supplier before the
            // matched contact is selected by its code.
            cbBeneficiario.Properties.Items.Clear();
            ExtensoesDoBeneficiario.PreencherBeneficiario(
                lbBeneficiario,
                cbBeneficiario,
                _parametro,
                parcelaComBeneficiario.CodigoFornecedor,
                out _);
            cbBeneficiario.AtribuirElementoPorCodigo(beneficiarioPagamento.Codigo);
        }
    }
}
