using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.Configuracoes;

partial class FormConfiguracaoGeral
{
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        chkUsarTaxLogon = new Nampula.UI.CheckBox();
        chkPermiteAgruparBoleto = new Nampula.UI.CheckBox();
        chkPermiteUsarMotivoNaConfiguracaoDeRetorno = new Nampula.UI.CheckBox();
        chkHabilitaAuditoriaFinanceira = new Nampula.UI.CheckBox();
        chkPermiteSelecionarContratoNaGeracaoDeBoleto = new Nampula.UI.CheckBox();
        chkPermiteConfigurarParceiroComBoletoGeradoPor = new Nampula.UI.CheckBox();
        chkPermiteSelecionarModalidadeDaCarteiraNoRetorno = new Nampula.UI.CheckBox();
        chkHabilitaBloqueioDevolucaoDeNota = new Nampula.UI.CheckBox();
        chkAtualizaMeioDePagamentoPorUsuario = new Nampula.UI.CheckBox();
        chkListarDocumentoSomenteDaBaseLogada = new Nampula.UI.CheckBox();
        chkGerarBoletoAgrupadoDeMultiplasFiliais = new Nampula.UI.CheckBox();
        chkGerarPdfAoGerarBoleto = new Nampula.UI.CheckBox();
        chkUsarProcessadorAlternativoImpressaoBoleto = new Nampula.UI.CheckBox();
        chkExportarBoletosAgrupadosPorDocumento = new Nampula.UI.CheckBox();
        chkConsiderarFormaPagamentoDaParcela = new Nampula.UI.CheckBox();
        chkUsarEnderecoEDadosFiscaisDoDocumento = new Nampula.UI.CheckBox();
        chkListarTituloEContratosSomenteDaBaseLogada = new Nampula.UI.CheckBox();
        chkHabilitarCustomizacaoParceiroImprimirBoleto = new Nampula.UI.CheckBox();
        chkGravarValorDoDescontoCondicionalNoBoleto = new Nampula.UI.CheckBox();
        chkDesconsiderarBoletosInconsistentesRemessa = new Nampula.UI.CheckBox();
        chkUtilizarTemplatesEmailCustomizado = new Nampula.UI.CheckBox();
        chkSelecionarDiretorioNaExportacaoBoleto = new Nampula.UI.CheckBox();
        chkImprimirLoteBoletosAgrupado = new Nampula.UI.CheckBox();
        chkPermitirAlterarBoletoParaAguardandoCancelamento = new Nampula.UI.CheckBox();
        chkPermitirEditarDescontoJurosMulta = new Nampula.UI.CheckBox();
        chkNaoPermitirBaixarParcelaBoletoAberto = new Nampula.UI.CheckBox();
        chkUsarConsolidadorDocumentoComoPagadorBoleto = new Nampula.UI.CheckBox();
        chkNaoExigirDataNaRemessaAlteracaoVencimento = new Nampula.UI.CheckBox();
        chkAtualizarValorJurosDataLancamento = new Nampula.UI.CheckBox();
        chkGerarBoletoAgrupadoNumeroDaFatura = new Nampula.UI.CheckBox();
        chkDefinirDadosPagadorDoBoletoNoEnderecoPn = new Nampula.UI.CheckBox();
        chkProcessoAlternativoContabilizacaoRenegociacao = new Nampula.UI.CheckBox();
        chkHabilitaJurosGlobalNaRenegociacao = new Nampula.UI.CheckBox();
        lblProjetoOrigem = new Nampula.UI.StaticText();
        cboProjetoOrigem = new Nampula.UI.ComboBox();
        lblDataAgrupamento = new Nampula.UI.StaticText();
        cboDataAgrupamento = new Nampula.UI.ComboBox();
        lblTipoDeDataDocumento = new Nampula.UI.StaticText();
        cboTipoDeDataDocumento = new Nampula.UI.ComboBox();
        lblJurosPercentual = new Nampula.UI.StaticText();
        txtJurosPercentual = new Nampula.UI.EditText();
        lblDescontoPercentual = new Nampula.UI.StaticText();
        txtDescontoPercentual = new Nampula.UI.EditText();
        lblMultaPercentual = new Nampula.UI.StaticText();
        txtMultaPercentual = new Nampula.UI.EditText();
        lblObservacaoDoDiario = new Nampula.UI.StaticText();
        txtObservacaoDoDiario = new Nampula.UI.EditText();
        cmdOk = new Nampula.UI.Button();
        cmdCancelar = new Nampula.UI.Button();
        SuspendLayout();
        // 
        // chkUsarTaxLogon
        // 
        chkUsarTaxLogon.Location = new System.Drawing.Point(8, 10);
        chkUsarTaxLogon.Name = "chkUsarTaxLogon";
        chkUsarTaxLogon.Size = new System.Drawing.Size(400, 20);
        chkUsarTaxLogon.TabIndex = 0;
        chkUsarTaxLogon.Text = "Usar tax logon";
        // 
        // chkPermiteAgruparBoleto
        // 
        chkPermiteAgruparBoleto.Location = new System.Drawing.Point(8, 34);
        chkPermiteAgruparBoleto.Name = "chkPermiteAgruparBoleto";
        chkPermiteAgruparBoleto.Size = new System.Drawing.Size(400, 20);
        chkPermiteAgruparBoleto.TabIndex = 1;
        chkPermiteAgruparBoleto.Text = "Permite agrupar boleto";
        // 
        // chkPermiteUsarMotivoNaConfiguracaoDeRetorno
        // 
        chkPermiteUsarMotivoNaConfiguracaoDeRetorno.Location = new System.Drawing.Point(8, 58);
        chkPermiteUsarMotivoNaConfiguracaoDeRetorno.Name = "chkPermiteUsarMotivoNaConfiguracaoDeRetorno";
        chkPermiteUsarMotivoNaConfiguracaoDeRetorno.Size = new System.Drawing.Size(400, 20);
        chkPermiteUsarMotivoNaConfiguracaoDeRetorno.TabIndex = 2;
        chkPermiteUsarMotivoNaConfiguracaoDeRetorno.Text = "Permite usar motivo na configuração de retorno";
        // 
        // chkHabilitaAuditoriaFinanceira
        // 
        chkHabilitaAuditoriaFinanceira.Location = new System.Drawing.Point(8, 82);
        chkHabilitaAuditoriaFinanceira.Name = "chkHabilitaAuditoriaFinanceira";
        chkHabilitaAuditoriaFinanceira.Size = new System.Drawing.Size(400, 20);
        chkHabilitaAuditoriaFinanceira.TabIndex = 3;
        chkHabilitaAuditoriaFinanceira.Text = "Habilita auditoria financeira";
        // 
        // chkPermiteSelecionarContratoNaGeracaoDeBoleto
        // 
        chkPermiteSelecionarContratoNaGeracaoDeBoleto.Location = new System.Drawing.Point(8, 106);
        chkPermiteSelecionarContratoNaGeracaoDeBoleto.Name = "chkPermiteSelecionarContratoNaGeracaoDeBoleto";
        chkPermiteSelecionarContratoNaGeracaoDeBoleto.Size = new System.Drawing.Size(400, 20);
        chkPermiteSelecionarContratoNaGeracaoDeBoleto.TabIndex = 4;
        chkPermiteSelecionarContratoNaGeracaoDeBoleto.Text = "Permite selecionar contrato na geração de boleto";
        // 
        // chkPermiteConfigurarParceiroComBoletoGeradoPor
        // 
        chkPermiteConfigurarParceiroComBoletoGeradoPor.Location = new System.Drawing.Point(8, 130);
        chkPermiteConfigurarParceiroComBoletoGeradoPor.Name = "chkPermiteConfigurarParceiroComBoletoGeradoPor";
        chkPermiteConfigurarParceiroComBoletoGeradoPor.Size = new System.Drawing.Size(400, 20);
        chkPermiteConfigurarParceiroComBoletoGeradoPor.TabIndex = 5;
        chkPermiteConfigurarParceiroComBoletoGeradoPor.Text = "Permite configurar parceiro com boleto gerado por";
        // 
        // chkPermiteSelecionarModalidadeDaCarteiraNoRetorno
        // 
        chkPermiteSelecionarModalidadeDaCarteiraNoRetorno.Location = new System.Drawing.Point(8, 154);
        chkPermiteSelecionarModalidadeDaCarteiraNoRetorno.Name = "chkPermiteSelecionarModalidadeDaCarteiraNoRetorno";
        chkPermiteSelecionarModalidadeDaCarteiraNoRetorno.Size = new System.Drawing.Size(400, 20);
        chkPermiteSelecionarModalidadeDaCarteiraNoRetorno.TabIndex = 6;
        chkPermiteSelecionarModalidadeDaCarteiraNoRetorno.Text = "Permite selecionar modalidade da carteira no retorno";
        // 
        // chkHabilitaBloqueioDevolucaoDeNota
        // 
        chkHabilitaBloqueioDevolucaoDeNota.Location = new System.Drawing.Point(8, 178);
        chkHabilitaBloqueioDevolucaoDeNota.Name = "chkHabilitaBloqueioDevolucaoDeNota";
        chkHabilitaBloqueioDevolucaoDeNota.Size = new System.Drawing.Size(400, 20);
        chkHabilitaBloqueioDevolucaoDeNota.TabIndex = 7;
        chkHabilitaBloqueioDevolucaoDeNota.Text = "Habilita bloqueio devolução de nota";
        // 
        // chkAtualizaMeioDePagamentoPorUsuario
        // 
        chkAtualizaMeioDePagamentoPorUsuario.Location = new System.Drawing.Point(8, 202);
        chkAtualizaMeioDePagamentoPorUsuario.Name = "chkAtualizaMeioDePagamentoPorUsuario";
        chkAtualizaMeioDePagamentoPorUsuario.Size = new System.Drawing.Size(400, 20);
        chkAtualizaMeioDePagamentoPorUsuario.TabIndex = 8;
        chkAtualizaMeioDePagamentoPorUsuario.Text = "Atualiza meio de pagamento por usuário";
        // 
        // chkListarDocumentoSomenteDaBaseLogada
        // 
        chkListarDocumentoSomenteDaBaseLogada.Location = new System.Drawing.Point(8, 226);
        chkListarDocumentoSomenteDaBaseLogada.Name = "chkListarDocumentoSomenteDaBaseLogada";
        chkListarDocumentoSomenteDaBaseLogada.Size = new System.Drawing.Size(400, 20);
        chkListarDocumentoSomenteDaBaseLogada.TabIndex = 9;
        chkListarDocumentoSomenteDaBaseLogada.Text = "Listar documento somente da base logada";
        // 
        // chkGerarBoletoAgrupadoDeMultiplasFiliais
        // 
        chkGerarBoletoAgrupadoDeMultiplasFiliais.Location = new System.Drawing.Point(8, 250);
        chkGerarBoletoAgrupadoDeMultiplasFiliais.Name = "chkGerarBoletoAgrupadoDeMultiplasFiliais";
        chkGerarBoletoAgrupadoDeMultiplasFiliais.Size = new System.Drawing.Size(400, 20);
        chkGerarBoletoAgrupadoDeMultiplasFiliais.TabIndex = 10;
        chkGerarBoletoAgrupadoDeMultiplasFiliais.Text = "Gerar boleto agrupado de múltiplas filiais";
        // 
        // chkGerarPdfAoGerarBoleto
        // 
        chkGerarPdfAoGerarBoleto.Location = new System.Drawing.Point(8, 274);
        chkGerarPdfAoGerarBoleto.Name = "chkGerarPdfAoGerarBoleto";
        chkGerarPdfAoGerarBoleto.Size = new System.Drawing.Size(400, 20);
        chkGerarPdfAoGerarBoleto.TabIndex = 11;
        chkGerarPdfAoGerarBoleto.Text = "Gerar PDF ao gerar boleto";
        // 
        // chkUsarProcessadorAlternativoImpressaoBoleto
        // 
        chkUsarProcessadorAlternativoImpressaoBoleto.Location = new System.Drawing.Point(8, 298);
        chkUsarProcessadorAlternativoImpressaoBoleto.Name = "chkUsarProcessadorAlternativoImpressaoBoleto";
        chkUsarProcessadorAlternativoImpressaoBoleto.Size = new System.Drawing.Size(400, 20);
        chkUsarProcessadorAlternativoImpressaoBoleto.TabIndex = 12;
        chkUsarProcessadorAlternativoImpressaoBoleto.Text = "Usar processador alternativo impressão boleto";
        // 
        // chkExportarBoletosAgrupadosPorDocumento
        // 
        chkExportarBoletosAgrupadosPorDocumento.Location = new System.Drawing.Point(8, 322);
        chkExportarBoletosAgrupadosPorDocumento.Name = "chkExportarBoletosAgrupadosPorDocumento";
        chkExportarBoletosAgrupadosPorDocumento.Size = new System.Drawing.Size(400, 20);
        chkExportarBoletosAgrupadosPorDocumento.TabIndex = 13;
        chkExportarBoletosAgrupadosPorDocumento.Text = "Exportar boletos agrupados por documento";
        // 
        // chkConsiderarFormaPagamentoDaParcela
        // 
        chkConsiderarFormaPagamentoDaParcela.Location = new System.Drawing.Point(8, 346);
        chkConsiderarFormaPagamentoDaParcela.Name = "chkConsiderarFormaPagamentoDaParcela";
        chkConsiderarFormaPagamentoDaParcela.Size = new System.Drawing.Size(400, 20);
        chkConsiderarFormaPagamentoDaParcela.TabIndex = 14;
        chkConsiderarFormaPagamentoDaParcela.Text = "Considerar forma pagamento da parcela";
        // 
        // chkUsarEnderecoEDadosFiscaisDoDocumento
        // 
        chkUsarEnderecoEDadosFiscaisDoDocumento.Location = new System.Drawing.Point(8, 370);
        chkUsarEnderecoEDadosFiscaisDoDocumento.Name = "chkUsarEnderecoEDadosFiscaisDoDocumento";
        chkUsarEnderecoEDadosFiscaisDoDocumento.Size = new System.Drawing.Size(400, 20);
        chkUsarEnderecoEDadosFiscaisDoDocumento.TabIndex = 15;
        chkUsarEnderecoEDadosFiscaisDoDocumento.Text = "Usar endereço e dados fiscais do documento";
        // 
        // chkListarTituloEContratosSomenteDaBaseLogada
        // 
        chkListarTituloEContratosSomenteDaBaseLogada.Location = new System.Drawing.Point(8, 394);
        chkListarTituloEContratosSomenteDaBaseLogada.Name = "chkListarTituloEContratosSomenteDaBaseLogada";
        chkListarTituloEContratosSomenteDaBaseLogada.Size = new System.Drawing.Size(400, 20);
        chkListarTituloEContratosSomenteDaBaseLogada.TabIndex = 16;
        chkListarTituloEContratosSomenteDaBaseLogada.Text = "Listar título e contratos somente da base logada";
        // 
        // chkHabilitarCustomizacaoParceiroImprimirBoleto
        // 
        chkHabilitarCustomizacaoParceiroImprimirBoleto.Location = new System.Drawing.Point(8, 418);
        chkHabilitarCustomizacaoParceiroImprimirBoleto.Name = "chkHabilitarCustomizacaoParceiroImprimirBoleto";
        chkHabilitarCustomizacaoParceiroImprimirBoleto.Size = new System.Drawing.Size(400, 20);
        chkHabilitarCustomizacaoParceiroImprimirBoleto.TabIndex = 17;
        chkHabilitarCustomizacaoParceiroImprimirBoleto.Text = "Habilitar customização parceiro imprimir boleto";
        // 
        // chkGravarValorDoDescontoCondicionalNoBoleto
        // 
        chkGravarValorDoDescontoCondicionalNoBoleto.Location = new System.Drawing.Point(8, 442);
        chkGravarValorDoDescontoCondicionalNoBoleto.Name = "chkGravarValorDoDescontoCondicionalNoBoleto";
        chkGravarValorDoDescontoCondicionalNoBoleto.Size = new System.Drawing.Size(400, 20);
        chkGravarValorDoDescontoCondicionalNoBoleto.TabIndex = 18;
        chkGravarValorDoDescontoCondicionalNoBoleto.Text = "Gravar valor do desconto condicional no boleto";
        // 
        // chkDesconsiderarBoletosInconsistentesRemessa
        // 
        chkDesconsiderarBoletosInconsistentesRemessa.Location = new System.Drawing.Point(8, 466);
        chkDesconsiderarBoletosInconsistentesRemessa.Name = "chkDesconsiderarBoletosInconsistentesRemessa";
        chkDesconsiderarBoletosInconsistentesRemessa.Size = new System.Drawing.Size(400, 20);
        chkDesconsiderarBoletosInconsistentesRemessa.TabIndex = 19;
        chkDesconsiderarBoletosInconsistentesRemessa.Text = "Desconsiderar boletos inconsistentes remessa";
        // 
        // chkUtilizarTemplatesEmailCustomizado
        // 
        chkUtilizarTemplatesEmailCustomizado.Location = new System.Drawing.Point(418, 10);
        chkUtilizarTemplatesEmailCustomizado.Name = "chkUtilizarTemplatesEmailCustomizado";
        chkUtilizarTemplatesEmailCustomizado.Size = new System.Drawing.Size(400, 20);
        chkUtilizarTemplatesEmailCustomizado.TabIndex = 20;
        chkUtilizarTemplatesEmailCustomizado.Text = "Utilizar templates e-mail customizado";
        // 
        // chkSelecionarDiretorioNaExportacaoBoleto
        // 
        chkSelecionarDiretorioNaExportacaoBoleto.Location = new System.Drawing.Point(418, 34);
        chkSelecionarDiretorioNaExportacaoBoleto.Name = "chkSelecionarDiretorioNaExportacaoBoleto";
        chkSelecionarDiretorioNaExportacaoBoleto.Size = new System.Drawing.Size(400, 20);
        chkSelecionarDiretorioNaExportacaoBoleto.TabIndex = 21;
        chkSelecionarDiretorioNaExportacaoBoleto.Text = "Selecionar diretório na exportação boleto";
        // 
        // chkImprimirLoteBoletosAgrupado
        // 
        chkImprimirLoteBoletosAgrupado.Location = new System.Drawing.Point(418, 58);
        chkImprimirLoteBoletosAgrupado.Name = "chkImprimirLoteBoletosAgrupado";
        chkImprimirLoteBoletosAgrupado.Size = new System.Drawing.Size(400, 20);
        chkImprimirLoteBoletosAgrupado.TabIndex = 22;
        chkImprimirLoteBoletosAgrupado.Text = "Imprimir lote boletos agrupado";
        // 
        // chkPermitirAlterarBoletoParaAguardandoCancelamento
        // 
        chkPermitirAlterarBoletoParaAguardandoCancelamento.Location = new System.Drawing.Point(418, 82);
        chkPermitirAlterarBoletoParaAguardandoCancelamento.Name = "chkPermitirAlterarBoletoParaAguardandoCancelamento";
        chkPermitirAlterarBoletoParaAguardandoCancelamento.Size = new System.Drawing.Size(400, 20);
        chkPermitirAlterarBoletoParaAguardandoCancelamento.TabIndex = 23;
        chkPermitirAlterarBoletoParaAguardandoCancelamento.Text = "Permitir alterar boleto para aguardando cancelamento";
        // 
        // chkPermitirEditarDescontoJurosMulta
        // 
        chkPermitirEditarDescontoJurosMulta.Location = new System.Drawing.Point(418, 106);
        chkPermitirEditarDescontoJurosMulta.Name = "chkPermitirEditarDescontoJurosMulta";
        chkPermitirEditarDescontoJurosMulta.Size = new System.Drawing.Size(400, 20);
        chkPermitirEditarDescontoJurosMulta.TabIndex = 24;
        chkPermitirEditarDescontoJurosMulta.Text = "Permitir editar desconto juros multa";
        // 
        // chkNaoPermitirBaixarParcelaBoletoAberto
        // 
        chkNaoPermitirBaixarParcelaBoletoAberto.Location = new System.Drawing.Point(418, 130);
        chkNaoPermitirBaixarParcelaBoletoAberto.Name = "chkNaoPermitirBaixarParcelaBoletoAberto";
        chkNaoPermitirBaixarParcelaBoletoAberto.Size = new System.Drawing.Size(400, 20);
        chkNaoPermitirBaixarParcelaBoletoAberto.TabIndex = 25;
        chkNaoPermitirBaixarParcelaBoletoAberto.Text = "Não permitir baixar parcela boleto aberto";
        // 
        // chkUsarConsolidadorDocumentoComoPagadorBoleto
        // 
        chkUsarConsolidadorDocumentoComoPagadorBoleto.Location = new System.Drawing.Point(418, 154);
        chkUsarConsolidadorDocumentoComoPagadorBoleto.Name = "chkUsarConsolidadorDocumentoComoPagadorBoleto";
        chkUsarConsolidadorDocumentoComoPagadorBoleto.Size = new System.Drawing.Size(400, 20);
        chkUsarConsolidadorDocumentoComoPagadorBoleto.TabIndex = 26;
        chkUsarConsolidadorDocumentoComoPagadorBoleto.Text = "Usar consolidador documento como pagador boleto";
        // 
        // chkNaoExigirDataNaRemessaAlteracaoVencimento
        // 
        chkNaoExigirDataNaRemessaAlteracaoVencimento.Location = new System.Drawing.Point(418, 178);
        chkNaoExigirDataNaRemessaAlteracaoVencimento.Name = "chkNaoExigirDataNaRemessaAlteracaoVencimento";
        chkNaoExigirDataNaRemessaAlteracaoVencimento.Size = new System.Drawing.Size(400, 20);
        chkNaoExigirDataNaRemessaAlteracaoVencimento.TabIndex = 27;
        chkNaoExigirDataNaRemessaAlteracaoVencimento.Text = "Não exigir data na remessa alteração vencimento";
        // 
        // chkAtualizarValorJurosDataLancamento
        // 
        chkAtualizarValorJurosDataLancamento.Location = new System.Drawing.Point(418, 202);
        chkAtualizarValorJurosDataLancamento.Name = "chkAtualizarValorJurosDataLancamento";
        chkAtualizarValorJurosDataLancamento.Size = new System.Drawing.Size(400, 20);
        chkAtualizarValorJurosDataLancamento.TabIndex = 28;
        chkAtualizarValorJurosDataLancamento.Text = "Atualizar valor juros data lançamento";
        // 
        // chkGerarBoletoAgrupadoNumeroDaFatura
        // 
        chkGerarBoletoAgrupadoNumeroDaFatura.Location = new System.Drawing.Point(418, 226);
        chkGerarBoletoAgrupadoNumeroDaFatura.Name = "chkGerarBoletoAgrupadoNumeroDaFatura";
        chkGerarBoletoAgrupadoNumeroDaFatura.Size = new System.Drawing.Size(400, 20);
        chkGerarBoletoAgrupadoNumeroDaFatura.TabIndex = 29;
        chkGerarBoletoAgrupadoNumeroDaFatura.Text = "Gerar boleto agrupado número da fatura";
        // 
        // chkDefinirDadosPagadorDoBoletoNoEnderecoPn
        // 
        chkDefinirDadosPagadorDoBoletoNoEnderecoPn.Location = new System.Drawing.Point(418, 250);
        chkDefinirDadosPagadorDoBoletoNoEnderecoPn.Name = "chkDefinirDadosPagadorDoBoletoNoEnderecoPn";
        chkDefinirDadosPagadorDoBoletoNoEnderecoPn.Size = new System.Drawing.Size(400, 20);
        chkDefinirDadosPagadorDoBoletoNoEnderecoPn.TabIndex = 30;
        chkDefinirDadosPagadorDoBoletoNoEnderecoPn.Text = "Definir dados pagador do boleto no endereço PN";
        // 
        // chkProcessoAlternativoContabilizacaoRenegociacao
        // 
        chkProcessoAlternativoContabilizacaoRenegociacao.Location = new System.Drawing.Point(418, 274);
        chkProcessoAlternativoContabilizacaoRenegociacao.Name = "chkProcessoAlternativoContabilizacaoRenegociacao";
        chkProcessoAlternativoContabilizacaoRenegociacao.Size = new System.Drawing.Size(400, 20);
        chkProcessoAlternativoContabilizacaoRenegociacao.TabIndex = 31;
        chkProcessoAlternativoContabilizacaoRenegociacao.Text = "Processo alternativo contabilização renegociação";
        // 
        // chkHabilitaJurosGlobalNaRenegociacao
        // 
        chkHabilitaJurosGlobalNaRenegociacao.Location = new System.Drawing.Point(418, 298);
        chkHabilitaJurosGlobalNaRenegociacao.Name = "chkHabilitaJurosGlobalNaRenegociacao";
        chkHabilitaJurosGlobalNaRenegociacao.Size = new System.Drawing.Size(400, 20);
        chkHabilitaJurosGlobalNaRenegociacao.TabIndex = 32;
        chkHabilitaJurosGlobalNaRenegociacao.Text = "Habilita juros global na renegociação";
        // 
        // lblProjetoOrigem
        // 
        lblProjetoOrigem.LinkedTo = cboProjetoOrigem;
        lblProjetoOrigem.Location = new System.Drawing.Point(418, 322);
        lblProjetoOrigem.Name = "lblProjetoOrigem";
        lblProjetoOrigem.Size = new System.Drawing.Size(200, 20);
        lblProjetoOrigem.Text = "Origem do projeto";
        // 
        // cboProjetoOrigem
        // 
        cboProjetoOrigem.Location = new System.Drawing.Point(623, 322);
        cboProjetoOrigem.Name = "cboProjetoOrigem";
        cboProjetoOrigem.Size = new System.Drawing.Size(195, 20);
        cboProjetoOrigem.TabIndex = 33;
        // 
        // lblDataAgrupamento
        // 
        lblDataAgrupamento.LinkedTo = cboDataAgrupamento;
        lblDataAgrupamento.Location = new System.Drawing.Point(418, 346);
        lblDataAgrupamento.Name = "lblDataAgrupamento";
        lblDataAgrupamento.Size = new System.Drawing.Size(200, 20);
        lblDataAgrupamento.Text = "Data do agrupamento";
        // 
        // cboDataAgrupamento
        // 
        cboDataAgrupamento.Location = new System.Drawing.Point(623, 346);
        cboDataAgrupamento.Name = "cboDataAgrupamento";
        cboDataAgrupamento.Size = new System.Drawing.Size(195, 20);
        cboDataAgrupamento.TabIndex = 34;
        // 
        // lblTipoDeDataDocumento
        // 
        lblTipoDeDataDocumento.LinkedTo = cboTipoDeDataDocumento;
        lblTipoDeDataDocumento.Location = new System.Drawing.Point(418, 370);
        lblTipoDeDataDocumento.Name = "lblTipoDeDataDocumento";
        lblTipoDeDataDocumento.Size = new System.Drawing.Size(200, 20);
        lblTipoDeDataDocumento.Text = "Tipo de data do documento";
        // 
        // cboTipoDeDataDocumento
        // 
        cboTipoDeDataDocumento.Location = new System.Drawing.Point(623, 370);
        cboTipoDeDataDocumento.Name = "cboTipoDeDataDocumento";
        cboTipoDeDataDocumento.Size = new System.Drawing.Size(195, 20);
        cboTipoDeDataDocumento.TabIndex = 35;
        // 
        // lblJurosPercentual
        // 
        lblJurosPercentual.LinkedTo = txtJurosPercentual;
        lblJurosPercentual.Location = new System.Drawing.Point(418, 394);
        lblJurosPercentual.Name = "lblJurosPercentual";
        lblJurosPercentual.Size = new System.Drawing.Size(200, 20);
        lblJurosPercentual.Text = "Juros (%)";
        // 
        // txtJurosPercentual
        // 
        txtJurosPercentual.Location = new System.Drawing.Point(623, 394);
        txtJurosPercentual.Name = "txtJurosPercentual";
        txtJurosPercentual.Size = new System.Drawing.Size(195, 20);
        txtJurosPercentual.TabIndex = 36;
        txtJurosPercentual.DataType = Nampula.UI.BoDataType.Valor;
        // 
        // lblDescontoPercentual
        // 
        lblDescontoPercentual.LinkedTo = txtDescontoPercentual;
        lblDescontoPercentual.Location = new System.Drawing.Point(418, 418);
        lblDescontoPercentual.Name = "lblDescontoPercentual";
        lblDescontoPercentual.Size = new System.Drawing.Size(200, 20);
        lblDescontoPercentual.Text = "Desconto (%)";
        // 
        // txtDescontoPercentual
        // 
        txtDescontoPercentual.Location = new System.Drawing.Point(623, 418);
        txtDescontoPercentual.Name = "txtDescontoPercentual";
        txtDescontoPercentual.Size = new System.Drawing.Size(195, 20);
        txtDescontoPercentual.TabIndex = 37;
        txtDescontoPercentual.DataType = Nampula.UI.BoDataType.Valor;
        // 
        // lblMultaPercentual
        // 
        lblMultaPercentual.LinkedTo = txtMultaPercentual;
        lblMultaPercentual.Location = new System.Drawing.Point(418, 442);
        lblMultaPercentual.Name = "lblMultaPercentual";
        lblMultaPercentual.Size = new System.Drawing.Size(200, 20);
        lblMultaPercentual.Text = "Multa (%)";
        // 
        // txtMultaPercentual
        // 
        txtMultaPercentual.Location = new System.Drawing.Point(623, 442);
        txtMultaPercentual.Name = "txtMultaPercentual";
        txtMultaPercentual.Size = new System.Drawing.Size(195, 20);
        txtMultaPercentual.TabIndex = 38;
        txtMultaPercentual.DataType = Nampula.UI.BoDataType.Valor;
        // 
        // lblObservacaoDoDiario
        // 
        lblObservacaoDoDiario.LinkedTo = txtObservacaoDoDiario;
        lblObservacaoDoDiario.Location = new System.Drawing.Point(418, 466);
        lblObservacaoDoDiario.Name = "lblObservacaoDoDiario";
        lblObservacaoDoDiario.Size = new System.Drawing.Size(200, 20);
        lblObservacaoDoDiario.Text = "Observação do diário";
        // 
        // txtObservacaoDoDiario
        // 
        txtObservacaoDoDiario.Location = new System.Drawing.Point(623, 466);
        txtObservacaoDoDiario.Name = "txtObservacaoDoDiario";
        txtObservacaoDoDiario.Size = new System.Drawing.Size(195, 20);
        txtObservacaoDoDiario.TabIndex = 39;
        // 
        // cmdOk
        // 
        cmdOk.Location = new System.Drawing.Point(8, 503);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new System.Drawing.Size(80, 23);
        cmdOk.TabIndex = 40;
        cmdOk.Text = "OK";
        cmdOk.Click += cmdOk_Click;
        // 
        // cmdCancelar
        // 
        cmdCancelar.Location = new System.Drawing.Point(94, 503);
        cmdCancelar.Name = "cmdCancelar";
        cmdCancelar.Size = new System.Drawing.Size(80, 23);
        cmdCancelar.TabIndex = 41;
        cmdCancelar.Text = "Cancelar";
        cmdCancelar.Click += cmdCancelar_Click;
        // 
        // FormConfiguracaoGeral
        // 
        ClientSize = new System.Drawing.Size(828, 535);
        Controls.Add(chkUsarTaxLogon);
        Controls.Add(chkPermiteAgruparBoleto);
        Controls.Add(chkPermiteUsarMotivoNaConfiguracaoDeRetorno);
        Controls.Add(chkHabilitaAuditoriaFinanceira);
        Controls.Add(chkPermiteSelecionarContratoNaGeracaoDeBoleto);
        Controls.Add(chkPermiteConfigurarParceiroComBoletoGeradoPor);
        Controls.Add(chkPermiteSelecionarModalidadeDaCarteiraNoRetorno);
        Controls.Add(chkHabilitaBloqueioDevolucaoDeNota);
        Controls.Add(chkAtualizaMeioDePagamentoPorUsuario);
        Controls.Add(chkListarDocumentoSomenteDaBaseLogada);
        Controls.Add(chkGerarBoletoAgrupadoDeMultiplasFiliais);
        Controls.Add(chkGerarPdfAoGerarBoleto);
        Controls.Add(chkUsarProcessadorAlternativoImpressaoBoleto);
        Controls.Add(chkExportarBoletosAgrupadosPorDocumento);
        Controls.Add(chkConsiderarFormaPagamentoDaParcela);
        Controls.Add(chkUsarEnderecoEDadosFiscaisDoDocumento);
        Controls.Add(chkListarTituloEContratosSomenteDaBaseLogada);
        Controls.Add(chkHabilitarCustomizacaoParceiroImprimirBoleto);
        Controls.Add(chkGravarValorDoDescontoCondicionalNoBoleto);
        Controls.Add(chkDesconsiderarBoletosInconsistentesRemessa);
        Controls.Add(chkUtilizarTemplatesEmailCustomizado);
        Controls.Add(chkSelecionarDiretorioNaExportacaoBoleto);
        Controls.Add(chkImprimirLoteBoletosAgrupado);
        Controls.Add(chkPermitirAlterarBoletoParaAguardandoCancelamento);
        Controls.Add(chkPermitirEditarDescontoJurosMulta);
        Controls.Add(chkNaoPermitirBaixarParcelaBoletoAberto);
        Controls.Add(chkUsarConsolidadorDocumentoComoPagadorBoleto);
        Controls.Add(chkNaoExigirDataNaRemessaAlteracaoVencimento);
        Controls.Add(chkAtualizarValorJurosDataLancamento);
        Controls.Add(chkGerarBoletoAgrupadoNumeroDaFatura);
        Controls.Add(chkDefinirDadosPagadorDoBoletoNoEnderecoPn);
        Controls.Add(chkProcessoAlternativoContabilizacaoRenegociacao);
        Controls.Add(chkHabilitaJurosGlobalNaRenegociacao);
        Controls.Add(lblProjetoOrigem);
        Controls.Add(cboProjetoOrigem);
        Controls.Add(lblDataAgrupamento);
        Controls.Add(cboDataAgrupamento);
        Controls.Add(lblTipoDeDataDocumento);
        Controls.Add(cboTipoDeDataDocumento);
        Controls.Add(lblJurosPercentual);
        Controls.Add(txtJurosPercentual);
        Controls.Add(lblDescontoPercentual);
        Controls.Add(txtDescontoPercentual);
        Controls.Add(lblMultaPercentual);
        Controls.Add(txtMultaPercentual);
        Controls.Add(lblObservacaoDoDiario);
        Controls.Add(txtObservacaoDoDiario);
        Controls.Add(cmdOk);
        Controls.Add(cmdCancelar);
        Name = "FormConfiguracaoGeral";
        Text = "Parâmetros Gerais";
        ResumeLayout(false);
    }

    private Nampula.UI.CheckBox chkUsarTaxLogon;
    private Nampula.UI.CheckBox chkPermiteAgruparBoleto;
    private Nampula.UI.CheckBox chkPermiteUsarMotivoNaConfiguracaoDeRetorno;
    private Nampula.UI.CheckBox chkHabilitaAuditoriaFinanceira;
    private Nampula.UI.CheckBox chkPermiteSelecionarContratoNaGeracaoDeBoleto;
    private Nampula.UI.CheckBox chkPermiteConfigurarParceiroComBoletoGeradoPor;
    private Nampula.UI.CheckBox chkPermiteSelecionarModalidadeDaCarteiraNoRetorno;
    private Nampula.UI.CheckBox chkHabilitaBloqueioDevolucaoDeNota;
    private Nampula.UI.CheckBox chkAtualizaMeioDePagamentoPorUsuario;
    private Nampula.UI.CheckBox chkListarDocumentoSomenteDaBaseLogada;
    private Nampula.UI.CheckBox chkGerarBoletoAgrupadoDeMultiplasFiliais;
    private Nampula.UI.CheckBox chkGerarPdfAoGerarBoleto;
    private Nampula.UI.CheckBox chkUsarProcessadorAlternativoImpressaoBoleto;
    private Nampula.UI.CheckBox chkExportarBoletosAgrupadosPorDocumento;
    private Nampula.UI.CheckBox chkConsiderarFormaPagamentoDaParcela;
    private Nampula.UI.CheckBox chkUsarEnderecoEDadosFiscaisDoDocumento;
    private Nampula.UI.CheckBox chkListarTituloEContratosSomenteDaBaseLogada;
    private Nampula.UI.CheckBox chkHabilitarCustomizacaoParceiroImprimirBoleto;
    private Nampula.UI.CheckBox chkGravarValorDoDescontoCondicionalNoBoleto;
    private Nampula.UI.CheckBox chkDesconsiderarBoletosInconsistentesRemessa;
    private Nampula.UI.CheckBox chkUtilizarTemplatesEmailCustomizado;
    private Nampula.UI.CheckBox chkSelecionarDiretorioNaExportacaoBoleto;
    private Nampula.UI.CheckBox chkImprimirLoteBoletosAgrupado;
    private Nampula.UI.CheckBox chkPermitirAlterarBoletoParaAguardandoCancelamento;
    private Nampula.UI.CheckBox chkPermitirEditarDescontoJurosMulta;
    private Nampula.UI.CheckBox chkNaoPermitirBaixarParcelaBoletoAberto;
    private Nampula.UI.CheckBox chkUsarConsolidadorDocumentoComoPagadorBoleto;
    private Nampula.UI.CheckBox chkNaoExigirDataNaRemessaAlteracaoVencimento;
    private Nampula.UI.CheckBox chkAtualizarValorJurosDataLancamento;
    private Nampula.UI.CheckBox chkGerarBoletoAgrupadoNumeroDaFatura;
    private Nampula.UI.CheckBox chkDefinirDadosPagadorDoBoletoNoEnderecoPn;
    private Nampula.UI.CheckBox chkProcessoAlternativoContabilizacaoRenegociacao;
    private Nampula.UI.CheckBox chkHabilitaJurosGlobalNaRenegociacao;
    private Nampula.UI.StaticText lblProjetoOrigem;
    private Nampula.UI.ComboBox cboProjetoOrigem;
    private Nampula.UI.StaticText lblDataAgrupamento;
    private Nampula.UI.ComboBox cboDataAgrupamento;
    private Nampula.UI.StaticText lblTipoDeDataDocumento;
    private Nampula.UI.ComboBox cboTipoDeDataDocumento;
    private Nampula.UI.StaticText lblJurosPercentual;
    private Nampula.UI.EditText txtJurosPercentual;
    private Nampula.UI.StaticText lblDescontoPercentual;
    private Nampula.UI.EditText txtDescontoPercentual;
    private Nampula.UI.StaticText lblMultaPercentual;
    private Nampula.UI.EditText txtMultaPercentual;
    private Nampula.UI.StaticText lblObservacaoDoDiario;
    private Nampula.UI.EditText txtObservacaoDoDiario;
    private Nampula.UI.Button cmdOk;
    private Nampula.UI.Button cmdCancelar;
}
