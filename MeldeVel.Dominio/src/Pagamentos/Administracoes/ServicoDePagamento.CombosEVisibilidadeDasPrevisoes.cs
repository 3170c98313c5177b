/*
 * Prepares payment rows of type Boleto for the payment panel. It drops boletos whose source
 * installment belongs to an owner the current user cannot see, fills the display ("combo") text
 * fields from lookup tables, attaches each boleto's latest occurrence, and converts Pagamento
 * records into Boleto objects. The visibility filter maps each boleto to a payment key, loads the
 * linked installments and their source documents' owners in batch, and removes every boleto whose
 * key is blocked. Combo filling loads each lookup once and then matches every boleto against it in
 * memory. _parametrosPagamento decides both the payment key and, during conversion, the currency.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using static MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Boleto;
using Banco = MeldeVel.Dominio.Bancos.Banco;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento : IServicoDePagamento
    {
        /// <summary>
        /// Remove do grid do Painel de Pagamentos os boletos cuja parcela de origem pertença ao dono (colaborador) e o usuário logado
        /// não possua visibilidade compatível. Aplica-se SEMPRE (não depende de parâmetro).
        /// Usa apenas bulk operations para evitar queries N+1.
        /// </summary>
        private List<Boleto> ObterBoletosComPropriedadeDeDados(List<Boleto> boletos,
                                                               List<Sbo.PropriedadeDados.PropriedadeDadoUsuario> propriedadeDeDados)
        {
            // Keys come from ObterChaveDoPagamento, which is also used in the final filter. The
            // lookup and the filter therefore always compare the same kind of key, BoeKey or
            // BoeNum.
            var chaves = boletos.Select(ObterChaveDoPagamento).ToList();
            var parcelas = _todasAsParcelas.ObtemParcelaVinculadaAoBoletoPor(chaves);

            // With no linked installments nothing can be blocked, so the same list instance passed
            // in is returned.
            if (!parcelas.Any())
                return boletos;

            // One entry per installment, not per boleto. A payment with several installments
            // appears several times, each paired with its own source document.
            var chaveDocumentos = parcelas.Select(p => new
            {
                ChaveDoPagamento = p.CodigoDoPagamento,
                DocumentoDeOrigem = ObterDocumentoDeOrigemDaParcela(p)
            }).ToList();

            // Owners for all documents are fetched in one call. Grouping by (DocumentoId,
            // TipoDoDocumento) stops duplicate owner records from making ToDictionary throw; the
            // first record returned for a document wins. For example, records for document (10,
            // 18) with owners 5 and then 7 keep owner 5.
            var donoPorDocumento = _todosOsDonosDoDocumentoDoSap
                .ObterPor(chaveDocumentos.Select(d => d.DocumentoDeOrigem).ToList())
                .GroupBy(d => (d.DocumentoId, d.TipoDoDocumento))
                .ToDictionary(g => g.Key, g => g.First().DonoTitular);

            // The user's permissions as (owner, object type) pairs. A document matches only when
            // both its owner and its document type appear together in one pair.
            var propriedadesPermitidas = new HashSet<(int Dono, int Tipo)>(
                propriedadeDeDados.Select(x => (x.DonoTitular, x.TipoObjeto)));

            // A payment key is blocked if any one of its installments points to an invisible
            // document, even when its other installments are visible. For example, payment 300
            // with documents A (no owner record) and B (owner 7, user lacks it) is blocked.
            // Repeated keys collapse in the set.
            var pagamentosBloqueados = new HashSet<int>(
                chaveDocumentos
                    .Where(d => !DocumentoVisivel(d.DocumentoDeOrigem, donoPorDocumento, propriedadesPermitidas))
                    .Select(d => d.ChaveDoPagamento));

            // Keeps the input order. Boletos with no linked installment are never in the blocked
            // set, so they always stay.
            return boletos.Where(b => !pagamentosBloqueados.Contains(ObterChaveDoPagamento(b))).ToList();
        }

        /// <summary>
        /// The same key feeds the installment lookup and the filter, so changing it affects both.
        /// For boletos built by ConvertePagamentoEmBoleto, BoeKey holds Pagamento.Codigo and BoeNum
        /// holds Pagamento.BoletoId.
        /// </summary>
        private int ObterChaveDoPagamento(MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Boleto boleto)
        {
            return _parametrosPagamento.NaoUtilizarFuncionalidadeBoletosSap
                ? boleto.BoeKey
                : boleto.BoeNum;
        }

        /// <summary>
        /// The installment's NumeroManual and document type code together identify its source
        /// document for the owner lookup and the visibility check.
        /// </summary>
        private static IdDoDocumento ObterDocumentoDeOrigemDaParcela(Parcela parcela) => new()
        {
            DocumentoId = parcela.NumeroManual,
            TipoDoDocumento = parcela.CodigoDoTipoDeDocumento
        };

        /// <summary>
        /// For example, a document of type 18 whose owner is 7 is visible only if the user holds
        /// the pair (7, 18); holding (7, 13) does not count.
        /// </summary>
        private static bool DocumentoVisivel(
            IdDoDocumento documentoDeOrigem,
            Dictionary<(int DocumentoId, int TipoDoDocumento), int> donoPorDocumento,
            HashSet<(int Dono, int Tipo)> propriedadesPermitidas)
        {
            // Sem registro de owner: documento pertence à empresa (visível a todos)
            if (!donoPorDocumento.TryGetValue((documentoDeOrigem.DocumentoId, documentoDeOrigem.TipoDoDocumento), out var donoDoDocumentoId))
                return true;

            // Dono vazio no registro: pertence à empresa (visível a todos)
            // Proprietário definido: visível apenas se o usuário tiver esse proprietário na sua lista
            return donoDoDocumentoId <= 0
                || propriedadesPermitidas.Contains((donoDoDocumentoId, documentoDeOrigem.TipoDoDocumento));
        }

        /// <summary>
        /// Public entry point that does nothing when the list is empty or the flag is false.
        /// Otherwise it loads every lookup before the loop, then sets text fields on each boleto in
        /// place through linear FirstOrDefault searches over those lookups.
        /// </summary>
        public void PreencherCombosPrevisoes(List<Boleto> boletos, bool preencherCombos)
        {
            if (!boletos.Any() || !preencherCombos)
                return;

            // Contracts are fetched only for the contract codes present in the boletos.
            var contratosBoleto = _servicoDoContrato.ObterPor(boletos.Select(c => c.CodigoDoContrato).ToArray(), false);

            var filiais = _todasAsFiliais.ObterTodas(null);

            var contasBancaraiaFonecedor = _todasAsContasBancariasDoParceiro.ObterPor(boletos.Select(b => b.CodigoContaDoForn).ToList());

            var segmentosDeBoleto = _todosTipoSegmentoDeBoleto.ObterTodos();

            var fomasPagamentoBanco = _todosOsTiposDeFormasDePagamentoBanco.ObterTodos();

            var bancos = _todosOsBancos.ObterTodos();

            var tiposDeBoleto = _todosOsTiposDeBoleto.ObterTodos();

            var itensDeFormulario = _todosOsSboItensDeFormulario.ObterTodos();

            var tiposIdentificacaoContribuites = ObterTodasAsInscricaoContribuinte();

            // Transfer types become int-keyed pairs. ToDictionary throws if two codes convert to
            // the same int. The pairs are then turned into a list for the FirstOrDefault search
            // below.
            var todosTiposDeTransferencia = _todosTipoDeTransferencia.ObterTodos().ToDictionary(c => c.Codigo.To<int>(), c => c.Descricao).ToList();

            boletos.ForEach(b =>
            {
                var formaDePagamentoBanco = fomasPagamentoBanco.FirstOrDefault(f => f.Key == b.FormaDePagamentoBanco);
                var tiposDeTransferencia = todosTiposDeTransferencia.FirstOrDefault(t => t.Key == b.TipoTransf);

                // Any null description becomes an empty string, so the enum-based combos never
                // hold null.
                b.StatusCombo = b.BoeStatusEnum.GetDescription() ?? "";
                b.SituacaoCombo = b.BoletoSituacaoEnum.GetDescription() ?? "";
                b.TipoContaFornecedorCombo = b.TipoContaFornecedor.GetDescription() ?? "";
                b.TipoMeioPagamentoCombo = b.TipoMeioPagamentoEnum.GetDescription() ?? "";
                b.TipoTransfCombo = string.IsNullOrEmpty(tiposDeTransferencia.Value) ? string.Empty : tiposDeTransferencia.Value ?? "";
                b.TipoChavePixCombo = b.TipoChavePix.GetDescription() ?? "";

                // A missing contract leaves ContratoPagamentoCombo empty; otherwise it reads "code
                // - description".
                var contrato = contratosBoleto.FirstOrDefault(c => c.Codigo == b.CodigoDoContrato);
                b.ContratoPagamentoCombo = contrato != null ? $"{contrato.Codigo} - {contrato.Descricao}" : string.Empty;

                var filial = filiais.FirstOrDefault(c => c.Codigo == b.CodigoDaFilial);
                // Prefers the company name and falls back to the branch name when the company name
                // is null or empty. For example, branch 2 with an empty company name and branch
                // name "Centro" shows "2 - Centro".
                var nome = (string.IsNullOrEmpty(filial?.NomeDaEmpresa)) ? filial?.NomeDaFilial : filial?.NomeDaEmpresa;

                b.FilialCombo = filial != null ? $"{filial.Codigo} - {nome}" : string.Empty;

                var segDeBoleto = segmentosDeBoleto.FirstOrDefault(s => s.Key == b.SegmentoDoBoleto);
                b.SegmentosDeBoletoCombo = $"{segDeBoleto.Key} - {segDeBoleto.Value}";

                b.FormaDePagamentoBancoCombo = formaDePagamentoBanco.Value ?? string.Empty;

                // Format is "account code - bank name / account name", e.g. "15 - Banco A /
                // Principal". If the account is found but its bank is not, the bank part is blank,
                // giving "15 -  / Principal".
                var contaFonecedor = contasBancaraiaFonecedor.FirstOrDefault(c => c.Codigo == b.CodigoContaDoForn);
                var banco = bancos.FirstOrDefault(c => c.Codigo == contaFonecedor?.CodigoDoBanco);
                b.ContaFornecedorCombo = contaFonecedor != null ? $"{contaFonecedor.Codigo} - {banco?.Nome} / {contaFonecedor.NomeDaConta}" : string.Empty;

                var insContribuite = tiposIdentificacaoContribuites.FirstOrDefault(t => t.Key == b.TipoIdentificacaoContribuite);

                b.TipoIdentificacaoContribuiteCombo = string.IsNullOrEmpty(insContribuite.Value) ? string.Empty : insContribuite.Value ?? "";

                // TipoBoleto is stored as a string (see ConvertePagamentoEmBoleto), so it is
                // converted to short to compare with the lookup keys.
                var tiposBol = tiposDeBoleto.FirstOrDefault(t => t.Key == b.TipoBoleto.To<short>());
                b.TipoBoletoCombo = !string.IsNullOrEmpty(tiposBol.Value) ? tiposBol.Value : string.Empty;

                var bancoSelecionado = bancos.FirstOrDefault(c => c.Codigo == b.CodigoBanco);

                b.BancoCombo = bancoSelecionado != null ? bancoSelecionado.Codigo + " - " + bancoSelecionado.Nome : string.Empty;

                var itensDeFormul = itensDeFormulario.FirstOrDefault(c => c.Codigo == b.ItemDeFormulario);

                b.ItemDeFormularioCombo = itensDeFormul != null ? $"{itensDeFormul.Codigo} - {itensDeFormul.Descricao}" : string.Empty;
            });
        }

        /// <summary>
        /// Loads the latest occurrences for all boletos in one call. Null entries map to key 0 and
        /// are skipped in the loop. A boleto with no matching occurrence gets Ocorrencia set to
        /// null, replacing any value it already had.
        /// </summary>
        private void PreencherUltimaOcorrenciaOcorrencia(List<Boleto> boletos)
        {
            var chaves = boletos.Select(x => x?.BoeKey ?? 0).ToList();
            var ocorrencias = _todasOcorrenciasDoPagamento.ObterUltimasOcorrenciaPor(chaves);

            boletos.ForEach(b =>
            {
                if (b == null)
                    return;

                // The null-conditional operators allow the repository result, or items in it, to
                // be null without throwing.
                var ocorrencia = ocorrencias?.FirstOrDefault(x => x?.ChaveBoleto == b.BoeKey);

                b.Ocorrencia = ocorrencia?.Ocorrencia;
            });
        }

        /// <summary>
        /// Builds a new Boleto from each Pagamento, keeping the input order; an empty list yields
        /// an empty list.
        /// </summary>
        private List<Boleto> ConvertePagamentoEmBoleto(List<Pagamento> pagamentos)
        {
            var boletos = new List<Boleto>();
            pagamentos.ForEach(pag =>
            {
                // Some targets share a source: DueDate and PmntDate both take Vencimento, BoeSum
                // and BoeSumSC both take TotalPagamento, and the Favorecido fields repeat the
                // bank, branch and account. A null DataCriacao becomes DateTime.MinValue. Moeda
                // takes the company currency when ConsiderarValorMoedaDocumento is 0 or 2;
                // otherwise, for example with 1, it keeps the payment's own currency.
                var boleto = new Boleto()
                {
                    BoeKey = (int)pag.Codigo,
                    BoeNum = (int)pag.BoletoId,
                    BoeStatus = pag.StatusStr,
                    DueDate = pag.Vencimento,
                    PmntDate = pag.Vencimento,
                    PmntNum = pag.ContaPagarId,
                    BoeSum = pag.TotalPagamento,
                    BoeSumSC = pag.TotalPagamento,
                    CreateDate = pag.DataCriacao ?? DateTime.MinValue,
                    CardCode = pag.ParceiroCodigo,
                    CardName = pag.ParceiroNome,
                    BPBankCod = pag.Banco,
                    BPBankBrnc = pag.Agencia,
                    BPBankAct = pag.ContaCorrente,
                    BPBankCtr = pag.PaisDoBanco,
                    Comments = pag.Observacao,
                    PayMethCod = pag.FormaDePagamento,
                    TipoTransf = pag.TipoTransf,
                    CodigoBanco = pag.CodigoBanco,
                    TipoBoleto = pag.TipoBoleto.ToString(),
                    NumeroDoDocumento = pag.NumeroDoDocumento,
                    VlDescAntecip1 = pag.VlDescAntecip1,
                    PrcDescAntecip1 = pag.PrcDescAntecip1,
                    VlDescAntecip2 = pag.VlDescAntecip2,
                    PrcDescAntecip2 = pag.PrcDescAntecip2,
                    CodigoContaDoForn = pag.CodigoContaDoForn,
                    NumeroDaConta = pag.NumeroDaConta,
                    NumeroDaAgencia = pag.NumeroDaAgencia,
                    Finalidade = pag.Finalidade,
                    DataVencimento = pag.DataDaTransf.To<DateTime>(),
                    TipoMeioPagamento = pag.TipoMeioPagamento,
                    SegmentoDoBoleto = pag.SegmentoDoBoleto,
                    FormaDePagamentoBanco = pag.FormaPagtoBanco,
                    FavorecidoBanco = pag.CodigoBanco,
                    FavorecidoAgencia = pag.NumeroDaAgencia,
                    FavorecidoConta = pag.NumeroDaConta,
                    CodigoDaReceita = pag.CodigoDaReceita,
                    IdentificadorFgts = pag.IdentificadorFgts,
                    TipoDePagamentoBanco = pag.TipoDePagamento,
                    CodigoDaFilial = pag.FilialId,
                    ValorPrincipal = pag.VlrPrincipDarf,
                    ValorDeMulta = pag.VlrMultaDarf,
                    ValorDeJuros = pag.VlrJuroDarf,
                    DataReferencia = pag.DtReferenciaDarf.To<DateTime>(),
                    ItemDeFormulario = pag.ItemDeFormulario,
                    BeneficiarioDePagamento = pag.BeneficPag,
                    NomeDoTerceiro = pag.NomeDoTerceiro,
                    InscricaoTerceiro = pag.InscricaoTerceiro,
                    TipoInscricaoTerceiro = pag.TipoInscricaoTerceiro,
                    CnpjContribuinte = pag.CnpjContribuinte,
                    CpfCnpj = pag.CpfCnpj,
                    Projeto = pag.Projeto,
                    PermitirPagaBoletoMultaJuros = pag.BoletoMultaJuros,
                    ValorOutraEntidade = pag.ValorOutraEntidade,
                    SituacaoDoBoleto = (int)pag.BoletoSituacao,
                    CodigoDoContrato = pag.CodigoDoContrato,
                    QuantidadeAssinaturas = pag.QuantidadeAssinaturas,
                    CodigoBarras = pag.CodigoBarras,
                    LinhaDigitavel = pag.LinhaDigitavel,
                    TipoContaFornecedor = pag.TipoContaFornecedor,
                    TipoChavePix = pag.TipoChavePix,
                    ChavePix = pag.ChavePix,
                    QrCodePix = pag.QrCodePix,
                    TxIdPix = pag.TxIdPix,
                    LinkUrlPix = pag.LinkUrlPix,
                    Observacao = pag.Observacao,
                    NossoNumeroBanco = pag.NossoNumeroBanco,
                    AutenticacaoPagamento = pag.AutenticacaoPagamento,
                    TipoIdentificacaoContribuite = pag.TipoIdentificacaoContribuite,
                    DividaAtivaEtiqueta = pag.DividaAtivaEtiqueta,
                    NumeroParcelaNotificacao = pag.NumeroParcelaNotificacao,
                    ProtocoloPagamentoOnline = pag.ProtocoloPagamentoOnline,
                    DataCriacaoPagamento = pag.DataCriacaoPagamento,
                    CentrosDeCusto = pag.CentrosDeCusto,
                    IdentificacaoJudicial = pag.IdentificacaoJudicial,
                    DonoTitular = pag.DonoTitular,
                    DonoTitularNome = pag.DonoTitularNome,
                    PermitirRiscoSacado = pag.PermitirRiscoSacado,
                    TaxaAntecipacao = pag.TaxaAntecipacao,
                    NumeroDaNota = pag.NumeroDaNota,
                    SerieStr = pag.SerieStr,
                    DataReferenciaNota = pag.DataReferenciaNota,
                    ContaPagarId = pag.ContaPagarId,
                    Usuario = pag.Usuario,
                    Moeda = _parametrosPagamento.ConsiderarValorMoedaDocumento == 0 ||
                            _parametrosPagamento.ConsiderarValorMoedaDocumento == 2 ?
                            _detalheDaEmpresa.MoedaCorrente : pag.Moeda,
                    TotalMoedaEstrangeira = pag.TotalMoedaEstrangeira,
                    DataPagamento = pag.DataPagamento,
                    LancamentoAgrupadoId = pag.LancamentoAgrupadoId,
                    GrupoParceiro = pag.GrupoParceiro,
                    IdentificadorTedJudicial = pag.IdentificadorTedJudicial,
                    Ocorrencia = pag.Ocorrencia,
                    Operacao = pag.Operacao,
                    NumeroDaFatura = pag.NumeroDaFatura,
                    IBAN = pag.IBAN,
                    CodigoSwiftContaParceiro = pag.CodigoSwiftContaParceiro,
                    CodigoSwiftContaEmpresa = pag.CodigoSwiftContaEmpresa,
                    LinkComprovante = pag.LinkComprovante
                };

                // Boletos are appended in the same order as the payments, so positions line up
                // between the two lists.
                boletos.Add(boleto);
            });

            return boletos;
        }
    }
}
