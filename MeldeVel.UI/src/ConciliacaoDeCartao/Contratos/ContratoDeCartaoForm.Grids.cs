/*
 * Builds the columns, editors and menus of the contract form's three grids (products, statement
 * types, points of sale), attaches their change handlers, and fills the account-name boxes of the
 * selected contract. It all runs in one method, in this order: the products grid, then statement
 * types, then points of sale, then the account names. The two status and reconciliation lists are
 * loaded once and shared by the later grids. The chart-of-accounts list is fetched once and reused
 * for all nine name lookups.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato.TaxasParcelamento;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.PontosDeVenda;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.TiposDeExtrato;
using MeldeVel.Dominio.Sbo.CartoesDeCredito;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;
using System.Collections.Generic;
using System.Linq;
using Nampula.UI;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;


namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos
{
    public partial class ContratoDeCartaoForm : Form
    {
        //FormatacaoDasGrids
        private void FormataGrids()
        {
            // Each product row holds a set of ledger accounts, each with a description column
            // beside it. The account columns get an orange arrow that opens the ledger-account
            // object. The instalment-rate column is the one column left read-only. Its arrow calls
            // AposClicarTaxaParcelamento instead of opening a linked object. The two combo columns
            // store Codigo and show Descricao, taken from _cartoesDeCredito and
            // _metodoDePagamento. The rate columns are shown with two decimal places.
            ViewProdutos.DefinirColunasCom<ProdutoDoContrato>()
                .IncluirCampo(c => c.Codigo, "Código").PermitirEdicao()
                .IncluirCampo(c => c.Descricao, "Descrição").PermitirEdicao()
                .IncluirCampo(c => c.ContaDeProvisao, "Conta de Provisão").PermitirEdicao().ComSetaLaranja(BoLinkedObject.lf_GLAccounts)
                .IncluirCampo(c => c.ContaDeProvisaoDescricao, "Descrição da Conta de Provisão").PermitirEdicao()
                .IncluirCampo(c => c.ContaDoBanco, "Conta do Banco").PermitirEdicao().ComSetaLaranja(BoLinkedObject.lf_GLAccounts)
                .IncluirCampo(c => c.ContaCorrenteDescricao, "Descrição da Conta do Banco").PermitirEdicao()
                .IncluirCampo(c => c.ContaDeComissao, "Conta para Comissão").PermitirEdicao().ComSetaLaranja(BoLinkedObject.lf_GLAccounts)
                .IncluirCampo(c => c.ContaDeComissaoDescricao, "Descrição da Conta para Comissão").PermitirEdicao()
                .IncluirCampo(c => c.ContaDeAntecipacao, "Conta de Antecipação").PermitirEdicao().ComSetaLaranja(BoLinkedObject.lf_GLAccounts)
                .IncluirCampo(c => c.ContaDeAntecipacaoDescricao, "Descrição da Conta de Antecipação").PermitirEdicao()
                .IncluirCampo(c => c.ContaDeCancelamento, "Conta para Cancelamento").PermitirEdicao().ComSetaLaranja(BoLinkedObject.lf_GLAccounts)
                .IncluirCampo(c => c.ContaDeCancelamentoDescricao, "Descrição da Conta para Cancelamento").PermitirEdicao()
                .IncluirCampo(c => c.PrazoDePagamentoEmDias, "Vencimento em Dias").PermitirEdicao()
                .IncluirCampo(c => c.TaxaDeAdministracao, "Taxa de Admin. Rotativo").PermitirEdicao().ComoDecimal(2)
                .IncluirCampo(c => c.TaxaDeAdministracaoDoParcelado, "Taxa de Admin Parcelado").PermitirEdicao().ComoDecimal(2)
                .IncluirCampo(c => c.TaxaDeAntecipacao, "Taxa de Admin. Antecipação").PermitirEdicao().ComoDecimal(2)
                .IncluirCampo(c => c.TaxasParcelamento, "Taxa Parcelamento").ComSetaLaranja(AposClicarTaxaParcelamento)
                .IncluirCampo(c => c.ContaDeCompensacao, "Conta de Compensação").PermitirEdicao().ComSetaLaranja(BoLinkedObject.lf_GLAccounts)
                .IncluirCampo(c => c.ContaDeCompensacaoDescricao, "Descrição da Conta de Compensação").PermitirEdicao()
                .IncluirCampo(c => c.CartaoCreditoId, "Cartão").PermitirEdicao().ComoCombo(_cartoesDeCredito, c => c.Codigo, c => c.Descricao)
                .IncluirCampo(c => c.MetodoDePagamentoCartaoId, "Forma de Pagamento").PermitirEdicao().ComoCombo(_metodoDePagamento, s => s.Codigo, s => s.Descricao);

            // This runs after the column chain above, so it works on columns that already exist in
            // ViewProdutos.
            RemoverColunaTaxaParcelamentoDaViewProdutosCasonecessario();
            // This also depends on the product columns being defined first.
            ConfiguraChooseParaViewDeProdutosDoContrato();

            //---------------------------- View de produtos configurações ----------------------------
            ViewProdutos.MultiSelecaoComCheckoBox();
            //Cria o menu Export
            ViewProdutos.CreateMenuExport();
            //Adiciona Opção de excluir item ao clicar com botão direito
            ViewProdutos.IncluirMenuDeExclusao();
            //--------------------------------------------------------------------

            ViewProdutos.CellValueChanged += ViewProdutos_CellValueChanged;
            // Handlers are added with +=, so calling FormataGrids more than once would add them
            // again and run each one once per call.
            ViewProdutos.RowCountChanged += ViewProdutos_RowCountChanged;

            // These are key/value pairs: the combos below store the int Key and display the string
            // Value. This status list is shared by the statement-type grid and the point-of-sale
            // grid.
            List<KeyValuePair<int, string>> statusDontrato = _todosStatusDoContratoDeCartao.ObterTodos();
            // This list feeds only the "Tipo de Conciliação" combo of the statement-type grid.
            List<KeyValuePair<int, string>> TipoDeCancelamento = _todoTipoDeConciliacaoDeCartao.ObterTodos();
            //---------------------------- View de tipo de extrato configurações ----------------------------
            ViewTipoDeExtrato.DefinirColunasCom<TipoDeExtratoDoContrato>()
                .IncluirCampo(c => c.Codigo, "Código")
                .IncluirCampo(c => c.Descricao, "Descrição")
                .IncluirCampo(c => c.Tipo, "Tipo de Conciliação").ComoCombo(TipoDeCancelamento, c => c.Key, c => c.Value)
                .IncluirCampo(c => c.Status, "Status").PermitirEdicao().ComoCombo(statusDontrato, c => c.Key, c => c.Value);

            // This is applied after the column definitions of ViewTipoDeExtrato, so its setting
            // comes last for that view's columns.
            ViewTipoDeExtrato.SetAllEditable(false);
            //Cria o menu Export
            ViewTipoDeExtrato.CreateMenuExport();
            //--------------------------------------------------------------------
            ViewTipoDeExtrato.CellValueChanged += ViewTipoDeExtrato_CellValueChanged;
            // The statement-type grid gets the export menu but, unlike the other two grids, no
            // delete menu or checkbox multi-select.
            ViewTipoDeExtrato.RowCountChanged += ViewTipoDeExtrato_RowCountChanged;

            //---------------------------- FormatacaoDaViewPontoDeVenda ----------------------------
            ViewPontoDeVenda.DefinirColunasCom<PontosDeVendaDoContrato>()
                      .IncluirCampo(c => c.NumeroDoPv, "Numero do Pv").PermitirEdicao()
                      .IncluirCampo(c => c.DescricaoDoPv, "Descrição").PermitirEdicao()
                      .IncluirCampo(c => c.ContaDoAluguel, "Conta para Aluguel").PermitirEdicao().ComSetaLaranja(BoLinkedObject.lf_GLAccounts)
                      .IncluirCampo(c => c.ContaDoAluguelDescricao, "Descrição da Conta para Aluguel").PermitirEdicao()
                      .IncluirCampo(c => c.ContaCredito, "Conta para Crédito").PermitirEdicao().ComSetaLaranja(BoLinkedObject.lf_GLAccounts)
                      .IncluirCampo(c => c.ContaCreditoDescricao, "Descrição da Conta para Crédito").PermitirEdicao()
                      .IncluirCampo(c => c.ValorDoAluguel, "Valor do Aluguel").PermitirEdicao().ComoDecimal(2)
                      .IncluirCampo(c => c.Status, "Status").PermitirEdicao().ComoCombo(statusDontrato, c => c.Key, c => c.Value)
                      ;

            // The point-of-sale account columns are looked up by field name, which must match the
            // property names used in the chain above. Each call receives the view plus the code
            // column and its description column as a pair.
            CriarListaDeSelecaoParaColunasDaGrid(
                          ViewPontoDeVenda,
                          ViewPontoDeVenda.Columns["ContaDoAluguel"],
                          ViewPontoDeVenda.Columns["ContaDoAluguelDescricao"]
                      );
            // This is the same pairing for the credit account and its description column.
            CriarListaDeSelecaoParaColunasDaGrid(
                          ViewPontoDeVenda,
                          ViewPontoDeVenda.Columns["ContaCredito"],
                          ViewPontoDeVenda.Columns["ContaCreditoDescricao"]
                      );



            // The description columns are hidden only after the selection lists are built. They
            // stay in Columns, so they can still be looked up by name.
            ViewPontoDeVenda.Columns["ContaDoAluguelDescricao"].Visible = false;
            // This hides the credit description column, matching the rental one above.
            ViewPontoDeVenda.Columns["ContaCreditoDescricao"].Visible = false;

            //Cria o menu Export
            ViewPontoDeVenda.CreateMenuExport();

            //Adiciona Opção de excluir item ao clicar com botão direito
            ViewPontoDeVenda.IncluirMenuDeExclusao();
            // This is attached after all point-of-sale columns and menus are set up, like the
            // handlers of the other two grids.
            ViewPontoDeVenda.CellValueChanged += ViewPontoDeVenda_CellValueChanged;
            // This is the last of the grid event hookups. Everything after it fills form fields
            // rather than grids.
            ViewPontoDeVenda.RowCountChanged += ViewPontoDeVenda_RowCountChanged;
            //-----------------------------------------------------------------------------------------------

            List<ContaContabilDoSap> contasContaveis = _listaDeSelecaoSboContaContabil.ObterPor(null, null, bancoDeDados: _empresaLogada.CompanyDb);

            // _contratoSelecionado must be set before this method runs, since each line reads its
            // properties directly. A null code is turned into string.Empty before the comparison.
            // When no account matches, FirstOrDefault returns null, ?.Nome yields null, and the
            // box's Text is set to null. For example, a contract with ContaContabilProvisao "X"
            // shows the Nome of the account whose Codigo is "X".
            contaProvisaoNomeEdit.Text = contasContaveis.FirstOrDefault(c => c.Codigo == (_contratoSelecionado.ContaContabilProvisao ?? string.Empty))?.Nome;
            // This uses the same lookup pattern, for the bank account code.
            contaBancoNomeEdit.Text = contasContaveis.FirstOrDefault(c => c.Codigo == (_contratoSelecionado.ContaContabilBanco ?? string.Empty))?.Nome;
            contaComissaoNomeEdit.Text = contasContaveis.FirstOrDefault(c => c.Codigo == (_contratoSelecionado.ContaContabilComissao ?? string.Empty))?.Nome;
            contaCancelamentoNomeEdit.Text = contasContaveis.FirstOrDefault(c => c.Codigo == (_contratoSelecionado.ContaContabilCancelamento ?? string.Empty))?.Nome;
            // This is the advance account. Its value comes from the same list fetched for
            // _empresaLogada.CompanyDb, with no extra query.
            contaAntecipacaoNomeEdit.Text = contasContaveis.FirstOrDefault(c => c.Codigo == (_contratoSelecionado.ContaContabilAntecipacao ?? string.Empty))?.Nome;
            // The two adjustment accounts have header boxes here but no matching column in the
            // product or point-of-sale grids.
            contaAjusteDebitoNomeEdit.Text = contasContaveis.FirstOrDefault(c => c.Codigo == (_contratoSelecionado.ContaContabilAjusteDebito ?? string.Empty))?.Nome;
            contaAjusteCreditoNomeEdit.Text = contasContaveis.FirstOrDefault(c => c.Codigo == (_contratoSelecionado.ContaContabilAjusteCredito ?? string.Empty))?.Nome;
            contaAluguelNomeEdit.Text = contasContaveis.FirstOrDefault(c => c.Codigo == (_contratoSelecionado.ContaContabilAluguel ?? string.Empty))?.Nome;
            // This is the last of the nine lookups. The compensation account shown here is
            // separate from the per-product ContaDeCompensacao column in ViewProdutos.
            contaCompensacaoNomeEdit.Text = contasContaveis.FirstOrDefault(c => c.Codigo == (_contratoSelecionado.ContaContabilCompensacao ?? string.Empty))?.Nome;
        }

    }
}
