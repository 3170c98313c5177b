namespace MeldeVel.UI.CobrancaEletronica.Renegociacoes
{
    using MeldeVel.Infra.Tipos.Extensoes;
    using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
    using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
    using MeldeVel.Dominio.Comum;
    using MeldeVel.Dominio.FormasDePagamento;
    using MeldeVel.UI.Pagamentos.Extensoes;
    using Nampula.UI;
    using Nampula.UI.Helpers.Extentions;
    using System.Collections.Generic;

    partial class FormRenegociacaoEditar
    {
        private void FormatarControles()
        {
            _formularioRenegociacao = this
                                            .DefinirControlesPara<Renegociacao>()
                                            .Para(c => c.CodigoParceiro, txtCodigoParceiroNegocio)
                                            .Para(c => c.NomeParceiro, txtNomeParceiroNegocio)
                                            .Para(c => c.FilialId, txtCodigoFilial)
                                            .Para(c => c.DataVencimentoProposta, dataVencimentoProposta)
                                            .Para(c => c.Data, dataRenegociacao)
                                            .Para(c => c.ValorTotalRenegociado, txtValorTotalRenegociado)
                                            .Para(c => c.PercentualJuros, txtJurosPercentual)
                                            .Para(c => c.PercentualMulta, txtMultaPercentual)
                                            .Para(c => c.PercentualTaxa, txtTaxaPercentual)
                                            .Para(c => c.PercentualDesconto, txtDescontoPercentual)
                                            .Para(c => c.ValorTotalJuros, txtValorTotalJuros)
                                            .Para(c => c.ValorTotalMulta, txtValorTotalMulta)
                                            .Para(c => c.ValorTotalTaxa, txtValorTotalTaxa)
                                            .Para(c => c.QuantidadeParcela, txtQuantidadeParcelas)                                            
                                            .Para(c => c.FormaDePagamento, cboFormaPgto)
                                            .Para(c => c.ValorTotalDesconto, txtValorTotalDesconto)
                                            .Para(c => c.FormaDePagamentoProposta, cboFormaDePagamentoProposta)
                                            .Para(c => c.Comentario, txtComentario)
                                            .Para(c => c.DiasIntervaloParcela, txtDiasIntervaloParcela)
                                            .Para(c => c.AplicarDiaFixo, chkAplicarDiaFixoVencimento)
                                            .Para(c => c.CodigoVendedor, cboVendedor)
                                            ;                                            

            PrepararListaSelecoes();
            FormatarGrid();
        }

        private void FormatarGrid()
        {
            FormatarGridParcelas();
            FormatarGridProposta();            
        }

        private void FormatarGridProposta()
        {
            var db = new List<KeyValuePair<int, string>>();
            db.Add(new(true.To<int>(), "Sim"));
            db.Add(new(false.To<int>(), "Nao"));

            this.viewPropostas
                            .DefinirColunasCom<RenegociacaoProposta>()
                            .IncluirCampo(c => c.ParcelaDesc, "Parcela")
                            .NaoPermitirEdicao()

                            .IncluirCampo(c => c.DataVencimento, "Vencimento")
                            .ComoData()
                            .PermitirEdicao()

                            .IncluirCampo(c => c.ValorParcela, "Valor Parcela")
                            .ComoDecimal(2)
                            .PermitirEdicao()

                            .IncluirCampo(c => c.DocumentoId, "Documento")
                            .ComSetaLaranja(AposClicarSetaLaranjaDocumentoProposta)

                            .IncluirCampo(c => c.GerarBoleto, "Permitir Gerar Boleto")
                            .PermitirEdicao()
                            .ComoCombo(db, c => c.Key, c => c.Value)
                            
                            .IncluirCampo(c => c.CodigoFormaDePgto, "Forma de Pagamento")
                            .PermitirEdicao()
                            .ComoCombo(_formasDePagamento, c => c.Codigo, c => c.Codigo + " - " + c.Descricao)                            
                            ;

            this.viewPropostas.CreateMenuExport();

            var campos = new List<string> { nameof(RenegociacaoProposta.ValorParcela), nameof(RenegociacaoProposta.GerarBoleto), nameof(RenegociacaoProposta.CodigoFormaDePgto) };
            bool readOnly = _configuracoesGeral?.ProcessoAlternativoContabilizacaoRenegociacao != true;
            this.viewPropostas.SetEditable(campos, readOnly);
            if (_configuracoesGeral?.ProcessoAlternativoContabilizacaoRenegociacao != true)
                this.viewPropostas.Columns.Remove(viewPropostas.Columns[nameof(RenegociacaoProposta.DocumentoId)]);
        }

        private void AposClicarSetaLaranjaDocumentoProposta(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var proposta = viewPropostas.GetFocusedRow() as RenegociacaoProposta;
            if (proposta == null) 
                return;

            var formParcelasRatiadas = new FormRenegociacaoParcelasRatiadas(proposta);
            formParcelasRatiadas.ShowDialog(this);
        }
    }
}
