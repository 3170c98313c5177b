/*
 * Builds payment receipts (ComprovantePagamento) for boletos, transfers to customers and transfers
 * between accounts, then saves them as PDF files, merges or opens them, and can link the saved
 * file as an attachment to related documents. For each item, the code resolves the payment
 * contract and the payer branch (ObterSacado), the partner and its fiscal data, and the banks. It
 * also loads the installments and, when the contract asks for it, an observation read from the
 * database. A builder method maps these into a receipt, and _impressaoDeComprovante turns the
 * receipts into files or streams. Bank payment forms and general parameters are loaded once in the
 * constructor and shared by every call. Installments must be on a boleto before its receipt is
 * built, because its totals are sums over them.
 */
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.AnexosDocumentos;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Infra.Arquivos.Pagamento.Comprovantes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.Tipos.Extensoes;
using DevExpress.Pdf;
using FluentMigrator.Builders.Create.Table;
using LinqToDB;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Mail;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ComprovantesDePagamento
{
  /// <summary>
  /// Repository for PagamentoComprovante built on the Linq2Db Repositorio base; the transaction
  /// control and mapping cache go to the base, and raw queries run through ExecutarComBancoETabela
  /// against the logged company database.
  /// </summary>
  public class TodosOsComprovantes : Repositorio<PagamentoComprovante>, ITodosOsComprovantes
  {
    #region Atributos
    private readonly ITodosOsParceiros _todosOsParceiros;
    private readonly ITodosOsBancos _todosOsBancos;
    private readonly IServicoDeConfiguracoesDoSap _servicoDeConfiguracoesDoSap;
    private readonly ITodasAsFiliais _todasAsFiliais;
    private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;
    private readonly ITodosOsDadosFiscaisDoParceiro _todosOsDadosFiscaisDoParceiro;
    private readonly ITodosOsTiposDeMeioDePgto _todosOsTiposDeMeioPgto;
    private readonly ITodosOsContratos _todosOsContratos;
    private readonly IEmpresaLogada _empresaLogada;
    private readonly ITodasAsContasBancariasDaEmpresa _todasAsContasBancariasDaEmpresa;
    /// <summary>
    /// Key/description pairs of bank payment forms, read once in the constructor; used only for tax
    /// payments without barcode, where the boleto's FormaDePagamentoBanco key is turned into its
    /// description.
    /// </summary>
    private readonly List<KeyValuePair<int, string>> _formasPagamentoBanco;
    private readonly ITodosOsParametros _todosOsParametros;
    private readonly IImpressaoDeComprovante _impressaoDeComprovante;
    private readonly ITodasAsParcelas _todasAsParcelas;
    private readonly ITodosOsEnumeradores _todoOsEnumeradores;
    /// <summary>
    /// Never null: the constructor puts in a default ParametroGeral when none is stored, so reading
    /// AjustarDpiNoPdf in the builders needs no null check.
    /// </summary>
    private readonly ParametroGeral _parametroGerais;
    private readonly ITodasAsContasBancariasDoParceiro _todasAsContasBancariasDoParceiro;
    private readonly ITodosOsAnexosSbo _todosOsAnexosSbo;
    private readonly ITodosOsParceiroContato _todosOsParceiroContato;
    private readonly IServicoDeTransferenciaParaCliente _servicoDeTransferenciaParaCliente;
    #endregion


    #region Propriedades

    #endregion


    #region Construtores
    /// <summary>
    /// Stores the dependencies and runs two lookups at once (bank payment forms and general
    /// parameters), so creating an instance already reads those values and later changes to them
    /// are not seen by this instance.
    /// </summary>
    public TodosOsComprovantes(ITodosOsParceiros todosOsParceiros,
                               ITodosOsBancos todosOsBancos,
                               IServicoDeConfiguracoesDoSap servicoDeConfiguracoesDoSap,
                               ITodasAsFiliais todasAsFiliais,
                               IDetalhesDaEmpresa detalhesDaEmpresa,
                               ITodosOsDadosFiscaisDoParceiro todosOsDadosFiscaisDoParceiro,
                               ITodosOsTiposDeMeioDePgto todosOsTiposDeMeioPgto,
                               ITodosOsContratos todosOsContratos,
                               IEmpresaLogada empresaLogada,
                               ITodasAsContasBancariasDaEmpresa todasAsContasBancariasDaEmpresa,
                               IControleDeTransacao controleDeTransacao,
                               ITodosOsParametros todosOsParametros,
                               IImpressaoDeComprovante impressaoDeComprovante,
                               ITodasAsParcelas todasAsParcelas,
                               ITodosOsEnumeradores todoOsEnumeradores,
                               ITodasAsContasBancariasDoParceiro todasAsContasBancariasDoParceiro,
                               ITodosOsTiposDeFormasDePagamentoBanco todosOsTiposDeFormasDePagamentoBanco,
                               ITodosOsAnexosSbo todosOsAnexosSbo,
                               ITodosOsParceiroContato todosOsParceiroContato,
                               ITodosOsParametrosGerais todosOsParametrosGerais,
                               MapeamentoCache mapeamentoCache,
                               IServicoDeTransferenciaParaCliente servicoDeTransferenciaParaCliente) : base(controleDeTransacao, mapeamentoCache)
    {
      _todosOsParceiros = todosOsParceiros;
      _todosOsBancos = todosOsBancos;
      _servicoDeConfiguracoesDoSap = servicoDeConfiguracoesDoSap;
      _todasAsFiliais = todasAsFiliais;
      _detalhesDaEmpresa = detalhesDaEmpresa;
      _todosOsDadosFiscaisDoParceiro = todosOsDadosFiscaisDoParceiro;
      _todosOsTiposDeMeioPgto = todosOsTiposDeMeioPgto;
      _todosOsContratos = todosOsContratos;
      _empresaLogada = empresaLogada;
      _todasAsContasBancariasDaEmpresa = todasAsContasBancariasDaEmpresa;
      _todosOsParametros = todosOsParametros;
      _impressaoDeComprovante = impressaoDeComprovante;
      _todasAsParcelas = todasAsParcelas;
      _todoOsEnumeradores = todoOsEnumeradores;
      _todasAsContasBancariasDoParceiro = todasAsContasBancariasDoParceiro;
      _todosOsAnexosSbo = todosOsAnexosSbo;
      _todosOsParceiroContato = todosOsParceiroContato;
      _servicoDeTransferenciaParaCliente = servicoDeTransferenciaParaCliente;
      // Materialized here once; ObterComprovante searches this list in memory for each tax
      // receipt.
      _formasPagamentoBanco = todosOsTiposDeFormasDePagamentoBanco.ObterTodos();
      // Falls back to a new ParametroGeral so _parametroGerais always has a value, even with no
      // stored general parameters.
      _parametroGerais = todosOsParametrosGerais.Obter() ?? new ParametroGeral();

    }

    /// <summary>
    /// Registers no fluent mapping; the queries below get their tables through ObterTabela and set
    /// table names explicitly with TableName where needed.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {

    }
    #endregion

    #region Métodos
    /// <summary>
    /// Adds every path in anexos, in list order, as an attachment of the mail message; each path
    /// must name a readable file, because Attachment opens it when constructed.
    /// </summary>
    private void PreencherAnexos(MailMessage emailMensagem, List<string> anexos)
    {
      anexos.ForEach(a =>
      {
        emailMensagem.Attachments.Add(new Attachment(a));
      });
    }
    /// <summary>
    /// Generates all receipts first (this also saves the PDFs and links attachments), then opens
    /// each boleto's PDF unless its contract has NaoExibirPdfComprovanteAoEmitir set. Any failure
    /// is rethrown as a plain Exception whose text is a fixed prefix plus the original message.
    /// </summary>
    public void EmitirComprovante(List<Boleto> boletos)
    {
      try
      {
        var comprovantes = GerarComprovantes(boletos);
        boletos.ForEach(boleto =>
        {

          // The contract is read again for each boleto, separately from the batch lookup inside
          // GerarComprovantes, only to check the display flag.
          var contrato = _todosOsContratos.ObterPor(boleto.CodigoDoContrato);
          if (contrato.NaoExibirPdfComprovanteAoEmitir) return;
          // Receipts are matched back to boletos by NumeroBoleto == BoeNum; if two boletos share a
          // number, both open the first matching receipt.
          var comprovante = comprovantes.FirstOrDefault(c => c.ComprovantePagamento.NumeroBoleto == boleto.BoeNum);
          // UseShellExecute lets the operating system open the PDF in its default viewer instead
          // of trying to run the file.
          Process.Start(new ProcessStartInfo(comprovante?.CaminhoComprovante) { UseShellExecute = true });
        });
      }
      catch (Exception e)
      {
        throw new Exception("Não foi possível Imprimir Comprovante. " + e.Message);
      }
    }
    /// <summary>
    /// Same as the boleto overload, except that no contract flag is checked: every generated
    /// receipt is opened.
    /// </summary>
    public void EmitirComprovante(List<TransferenciaParaCliente> transferenciaParaCliente)
    {
      try
      {
        var comprovantes = GerarComprovantes(transferenciaParaCliente);
        // Opens the files in the order GerarComprovantes returned them, which is the input order
        // of the transfers.
        comprovantes.ForEach(comprovante => { Process.Start(new ProcessStartInfo(comprovante.CaminhoComprovante) { UseShellExecute = true }); });
      }
      catch (Exception e)
      {
        throw new Exception("Não foi possível Imprimir Comprovante. " + e.Message);
      }
    }
    
    /// <summary>
    /// Builds one sample receipt from fixed data and the logged company's real details, for
    /// previewing the layout. It uses the first company bank account and the bank with the same
    /// code, falling back to code "001" and a fixed name when none is found. The PDF is saved to
    /// the temp folder. Nothing is linked as an attachment, and no installments or observation are
    /// loaded.
    /// </summary>
    public List<PagamentoComprovante> ObterComprovanteParaTeste()
    {
      try
      {
        var listaBoletoComprovantes = new List<PagamentoComprovante>();
        var parametro = _todosOsParametros.Obter();
        var boleto = ObterBoletoPadraoParaTeste();
        // The payer comes straight from the company details for CompanyDb, not from ObterSacado,
        // so the multi-branch setting plays no part here.
        var filial = _detalhesDaEmpresa.Obter(_empresaLogada.CompanyDb).ConvertEmpresaEmFilial();
        var contaDaEmpresa = _todasAsContasBancariasDaEmpresa.ObterTodas().FirstOrDefault();
        var bancos = _todosOsBancos.ObterTodos();
        // contaDaEmpresa may be null when the company has no accounts; the ?. then compares
        // against null, and the fixed fallbacks below apply.
        var bancoPadraoDoContrato = bancos?.FirstOrDefault(c => c.Codigo == contaDaEmpresa?.CodigoDoBanco);
        // BPBankCod is set so that ObterComprovante can later find the payer bank by this code in
        // the same bancos list.
        boleto.BPBankCod = bancoPadraoDoContrato?.Codigo ?? "001";
        boleto.BPBankNam = bancoPadraoDoContrato?.Nome ?? "BeldeLor Sa";
        // The sample payer contract takes agency and account from the real company account where
        // there is one, otherwise fixed placeholders.
        var dadosDoPagador = ObterContratoPadraoParaTeste(bancoPadraoDoContrato, contaDaEmpresa);
        var bancoFavorecido = ObterBancoFavorecidoPadraoParaTeste();
        var parceiro = ObterParceiroFavorecidoPadraoParaTeste(bancoFavorecido, boleto);
        // File name is "Comprovante", the boleto number, a space and the current time in
        // "dd-MM-yyyy hhmmss" format, placed in the user's temp folder.
        var caminhoComprovante = Path.GetTempPath() + "\\Comprovante" + boleto.BoeNum + " " + DateTime.Now.ToString("dd-MM-yyyy hhmmss") + ".pdf";
        var comprovantes = ObterComprovante(boleto, new List<Parceiro> { parceiro }, bancoFavorecido, filial, dadosDoPagador, parametro, bancos);
        // The saving service returns the path it actually used, and that value replaces the
        // proposed one in the result.
        caminhoComprovante = _impressaoDeComprovante.SalvaPdfComprovanteEObterDiretorio(new List<ComprovantePagamento> { comprovantes }, caminhoComprovante);
        var nomeDaEmpresa = filial.NomeDaEmpresa;
        // When the parameter UtilizarNomeDaFilial is on, the trimmed company name is used, falling
        // back to AliasName only when NomeDaEmpresa is null; without the parameter the untrimmed
        // name is kept.
        if (parametro != null && parametro.UtilizarNomeDaFilial)
        {
          nomeDaEmpresa = filial.NomeDaEmpresa?.Trim() ?? filial.AliasName;
        }
        listaBoletoComprovantes.Add(new PagamentoComprovante { Parceiro = parceiro, Boleto = boleto, NomeEmpresa = nomeDaEmpresa, CaminhoComprovante = caminhoComprovante, ComprovantePagamento = comprovantes });
        return listaBoletoComprovantes;
      }
      catch (Exception e)
      {
        throw new Exception("Não foi possível gerar o comprovante. " + e.Message);
      }

    }

    /// <summary>
    /// Fake favorecido partner with fixed code and CNPJ; its default agency and account are copied
    /// from the sample boleto so bank fields on the receipt stay consistent.
    /// </summary>
    private static Parceiro ObterParceiroFavorecidoPadraoParaTeste(Banco bancoFavorecido, Boleto boleto)
    {
      var parceiro = new Parceiro
      {
        Codigo = "9999",
        NomeFantasia = "Parceiro Padrão para Teste",
        DadosFiscais = new DadosFiscaisDoParceiro() { Cnpj = "99.999.999/0001-99", CodigoDoParceiro = "9999" },
        BancoPadrao = bancoFavorecido.Codigo,
        AgenciaPadrao = boleto.FavorecidoAgencia,
        ContaCorrentePadrao = boleto.FavorecidoConta,
      };
      return parceiro;
    }
    /// <summary>
    /// Fixed bank used as the favorecido's bank in the sample receipt; not looked up in the
    /// database.
    /// </summary>
    private static Banco ObterBancoFavorecidoPadraoParaTeste()
    {
      var bancoFavorecido = new Banco { Id = 1, Codigo = "001", Nome = "BeldeLor", Pais = "BR" };
      return bancoFavorecido;
    }
    /// <summary>
    /// Payer contract for the sample: each field uses the real bank or company account when given,
    /// otherwise a fixed placeholder; both check digits are always "0".
    /// </summary>
    private static ContratoBancarioDePagamento ObterContratoPadraoParaTeste(Banco bancoPagador, ContaBancariaDaEmpresa contaDaEmpresa)
    {
      var contrato = new ContratoBancarioDePagamento
      {
        Descricao = bancoPagador?.Nome ?? "BeldeLor",
        CodigoDoBanco = bancoPagador?.Codigo ?? "001",
        PaisDoBanco = bancoPagador?.Pais ?? "BR",
        Agencia = contaDaEmpresa?.NumeroDaAgencia ?? "99999-9",
        ContaCorrente = contaDaEmpresa?.NumeroDaConta ?? "12345-9",
        AgenciaDigito = "0",
        ContaDigito = "0"
      };
      return contrato;
    }
    /// <summary>
    /// Sample boleto for the preview. Its type is Transferencia, so ObterComprovante shows the
    /// favorecido's bank data (only Boleto and BoletoDeArrecadacao hide it). It has no Parcelas
    /// assigned here, and it carries a due date one day ahead, a payment date of today and Pago
    /// status.
    /// </summary>
    private static Boleto ObterBoletoPadraoParaTeste()
    {
      var boleto = new Boleto
      {
        BoeNum = 9999,
        BoeSum = (decimal)500.00,
        DataVencimento = DateTime.Today.AddDays(1),
        DueDate = DateTime.Today.AddDays(1),
        CreateDate = DateTime.Today,
        TipoMeioPagamentoEnum = TiposDeMeioPagamento.Transferencia,
        AutenticacaoPagamento = "XXX999ZZZZAAA8888PPPP",
        CardCode = "C2",
        CardName = "Parceiro Padrão para Teste",
        FavorecidoBanco = "001",
        FavorecidoAgencia = "99999-9",
        FavorecidoConta = "12345-9",
        FavorecidoInscricao = "00.000.000/0000-00",
        FormaDePagamentoBanco = 1,
        CnpjContribuinte = "00.000.000/0000-00",
        DataPagamento = DateTime.Today,
        NumeroDaNota = "12345 - 1, 964 - 2",
        Observacao = "Observações",
        DataReferencia = DateTime.Today,
        CodigoDaReceita = "000000",
        BoeStatusEnum = BoletoStatus.Pago
      };
      return boleto;
    }

    /// <summary>
    /// Main batch path for boletos. Contracts, partners and fiscal data are loaded once for all
    /// distinct codes. Then, for each boleto, the code resolves its data, loads installments and an
    /// optional observation, builds and saves the receipt PDF, and links the file to documents as
    /// the contract's flags require. Returns one PagamentoComprovante per boleto, in input order;
    /// any failure is rethrown with a fixed prefix plus the original message.
    /// </summary>
    public List<PagamentoComprovante> GerarComprovantes(List<Boleto> boletos)
    {
      try
      {
        var parametro = _todosOsParametros.Obter();
        var listaBoletoComprovantes = new List<PagamentoComprovante>();
        // GroupBy plus Key yields each contract code once, so a single query serves any number of
        // boletos sharing contracts.
        var codigosContrato = boletos.GroupBy(x => x.CodigoDoContrato).Select(c => c.Key).ToArray();
        var contratos = _todosOsContratos.ObterPor(codigosContrato);
        var codigosParceiros = boletos.GroupBy(x => x.CardCode).Select(x => x.Key).ToList();
        var parceiros = _todosOsParceiros.ObterTodosPor(codigosParceiros);
        var dadosFiscais = _todosOsDadosFiscaisDoParceiro.ObterTodosPor(codigosParceiros, TipoDeEnderecoEnum.Fiscal);
        // Attaches the fiscal-address record to each partner; a partner with no such record keeps
        // null DadosFiscais, and ObterComprovante then falls back to the boleto's
        // FavorecidoInscricao for the document.
        parceiros.ForEach(p =>
        {
          p.DadosFiscais = dadosFiscais.FirstOrDefault(x => x.CodigoDoParceiro == p.Codigo);
        });
        var bancos = _todosOsBancos.ObterTodos();
        boletos.ForEach(boe =>
        {
          var contrato = contratos.FirstOrDefault(x => x.Codigo == boe.CodigoDoContrato);
          // Payer branch depends on the multi-branch setting; see ObterSacado.
          var filial = ObterSacado(contrato);

          var parceiro = parceiros.FirstOrDefault(x => x.Codigo == boe.CardCode);
          // Each boleto gets its own temp file named after its BoeNum plus a timestamp; the
          // timestamp has second resolution, so uniqueness across boletos comes from BoeNum.
          var caminhoComprovante = Path.GetTempPath() + "\\Comprovante" + boe.BoeNum + " " + DateTime.Now.ToString("dd-MM-yyyy hhmmss") + ".pdf";
          var bancoDoFavorecido = bancos.FirstOrDefault(b => b.Codigo == boe.FavorecidoBanco);
          // Installments must be loaded before ObterComprovante, which sums interest, fine,
          // discount, withheld tax and total over them; the attachment steps below also pick their
          // target documents from this list.
          boe.Parcelas = _todasAsParcelas.ObtemParcelaVinculadaAoBoletoPor(boe.BoeNum);
          // Queries the observation only when the contract has ProcessarBaixaIndividualRetorno; it
          // must run before ObterComprovante, which copies boe.Observacao into the receipt.
          ObterObservacaoBoletoCasoNecessario(boe, contrato);
          var comprovantes = ObterComprovante(boe, parceiros, bancoDoFavorecido, filial, contrato, parametro, bancos);
          caminhoComprovante = _impressaoDeComprovante.SalvaPdfComprovanteEObterDiretorio(new List<ComprovantePagamento>() { comprovantes }, caminhoComprovante);
          // Looks up an existing attachment record keyed by the saved file name up to its first
          // dot, e.g. "Comprovante123 <timestamp>.pdf" gives "Comprovante123 <timestamp>". Its
          // Codigo and DiretorioDestino are reused below when a record exists; otherwise Codigo is
          // 0 and the destination is empty.
          var anexoSboDoBanco = _todosOsAnexosSbo.ObterPor(Path.GetFileName(caminhoComprovante).Split('.')[0]);

          // Links the PDF to the accounts-payable document identified by the boleto's PmntNum,
          // carrying the existing attachment Codigo.
          if (contrato.AnexarComprovanteContaAPagar)
          {
            var anexo = anexoSboDoBanco;
            // The saved PDF is read back fully into memory as the attachment content, so the file
            // must still exist at the returned path.
            byte[] data = File.ReadAllBytes(caminhoComprovante);
            var anexoSbo = new AnexoSbo
            {
              Codigo = anexo?.Codigo ?? 0,
              DiretorioDestino = anexo?.DiretorioDestino ?? string.Empty,
              DiretorioAnexo = Path.GetDirectoryName(caminhoComprovante),
              NomeArquivo = Path.GetFileName(caminhoComprovante),
              ExtensaoArquivo = Path.GetExtension(caminhoComprovante),
              Conteudo = data
            };
            var idDocumento = new List<IdDoDocumento>() { new IdDoDocumento { DocumentoId = boe.PmntNum, TipoDoDocumento = (int)TipoDocumentoEnum.ContasAPagar } };
            _todosOsAnexosSbo.VincularAnexoContaAPagar(idDocumento, anexoSbo);
          }
          // Links the PDF to the documents behind the boleto's installments: manual journal-entry
          // installments through VincularAnexoLcm, and receivable, received and entry-note
          // installments through VincularAnexoNota. Both use NumeroManual and
          // CodigoDoTipoDeDocumento as the document id. Unlike the payable branch, Codigo is left
          // at its default here.
          if (contrato.AnexarComprovanteDocumentos)
          {
            var anexo = anexoSboDoBanco;
            byte[] data = File.ReadAllBytes(caminhoComprovante);
            var anexoSbo = new AnexoSbo
            {
              DiretorioDestino = anexo?.DiretorioDestino ?? string.Empty,
              DiretorioAnexo = Path.GetDirectoryName(caminhoComprovante),
              NomeArquivo = Path.GetFileName(caminhoComprovante),
              ExtensaoArquivo = Path.GetExtension(caminhoComprovante),
              Conteudo = data
            };

            // Only installments typed as manual journal entries of payment are linked as LCM; with
            // none, VincularAnexoLcm is not called.
            var parcelasLcm = boe.Parcelas.Where(c => c.TipoDeDocumento == TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento).ToList();
            if (parcelasLcm.Any())
            {
              var codigoStattusDocumento = parcelasLcm.Select(lcm => new IdDoDocumento()
              {
                DocumentoId = lcm.NumeroManual,
                TipoDoDocumento = lcm.CodigoDoTipoDeDocumento
              }).ToList();
              _todosOsAnexosSbo.VincularAnexoLcm(codigoStattusDocumento, anexoSbo);
            }

            // Only these three installment document types are passed to VincularAnexoNota;
            // installments of any other type get no link in this branch.
            var documentoParaAtualizar = new List<TiposDeDocumentosDaParcelaEnum>() { TiposDeDocumentosDaParcelaEnum.ContaAReceber, TiposDeDocumentosDaParcelaEnum.ContaRecebido, TiposDeDocumentosDaParcelaEnum.NotaFiscalDeEntrada };
            var contaRecebidaNotas = boe.Parcelas.Where(c => documentoParaAtualizar.Contains(c.TipoDeDocumento)).ToList();
            if (contaRecebidaNotas.Any())
            {
              var codigoStattusDocumento = contaRecebidaNotas.Select(nota => new IdDoDocumento()
              {
                DocumentoId = nota.NumeroManual,
                TipoDoDocumento = nota.CodigoDoTipoDeDocumento
              }).ToList();
              _todosOsAnexosSbo.VincularAnexoNota(codigoStattusDocumento, anexoSbo);
            }
          }
          // With UtilizarNomeDaFilial on, the trimmed company name is used, falling back to
          // NomeDaFilial only when NomeDaEmpresa is null; with it off, the untrimmed company name
          // is kept.
          var nomeDaEmpresa = filial.NomeDaEmpresa;
          if (parametro != null && parametro.UtilizarNomeDaFilial)
          {
            nomeDaEmpresa = filial.NomeDaEmpresa?.Trim() ?? filial.NomeDaFilial;
          }
          listaBoletoComprovantes.Add(new PagamentoComprovante { Parceiro = parceiro, Boleto = boe, NomeEmpresa = nomeDaEmpresa, CaminhoComprovante = caminhoComprovante, ComprovantePagamento = comprovantes });
        });
        return listaBoletoComprovantes;
      }
      catch (Exception e)
      {
        throw new Exception("Não foi possível gerar o comprovante. " + e.Message);
      }
    }

    /// <summary>
    /// Batch path for transfers to customers. Contracts and the customers' bank accounts are loaded
    /// once; each partner and its default fiscal data are read per transfer. For each transfer, the
    /// code loads installments through the transfer service, sets the payer bank fields from the
    /// contract's bank, and fills the observation when needed. It then builds and saves the receipt
    /// and links attachments. Failures are rethrown with a fixed prefix plus the original message.
    /// </summary>
    public List<PagamentoComprovante> GerarComprovantes(List<TransferenciaParaCliente> transferenciaParaCliente)
    {
      try
      {
        var parametro = _todosOsParametros.Obter();
        var codigosContrato = transferenciaParaCliente.GroupBy(x => x.ContratoOrigem).Select(c => c.Key).ToArray();
        var contratos = _todosOsContratos.ObterPor(codigosContrato);
        // Customer codes are not de-duplicated here; repeated codes just repeat in the query
        // input.
        var codigosCliente = transferenciaParaCliente.Select(c => c.CodigoCliente).ToList();
        var contasDoParceiros = _todasAsContasBancariasDoParceiro.ObterPor(codigosCliente);
        var listaBoletoComprovantes = new List<PagamentoComprovante>();
        transferenciaParaCliente.ForEach(transferencia =>
        {
          var contrato = contratos.FirstOrDefault(x => x.Codigo == transferencia.ContratoOrigem);
          var filial = ObterSacado(contrato);
          var parceiro = _todosOsParceiros.ObterPor(transferencia.CodigoCliente);
          parceiro.DadosFiscais = _todosOsDadosFiscaisDoParceiro.ObterPadraoPor(parceiro.Codigo);
          // Among the customer's accounts, the one with the lowest ContaPadrao value is taken; its
          // bank becomes the favorecido bank shown on the receipt.
          var contaDoParceiro = contasDoParceiros.OrderBy(c => c.ContaPadrao).FirstOrDefault(c => c.CodigoDoParceiro == transferencia.CodigoCliente);
          // A customer without an account gives a null bank code and possibly a null bank;
          // ObterComprovanteTransfCliente then falls back to the partner's BancoPadrao.
          var bancoDoParceiro = _todosOsBancos.ObterPor(contaDoParceiro?.CodigoDoBanco);
          var bancoPadraoDoContrato = _todosOsBancos.ObterPor(contrato?.CodigoDoBanco);
          // Installments are loaded by this transfer's Id only;
          // VincularAnexosNosDocumentosSeNecessario reads them to choose the documents to link.
          transferencia.Parcelas = _servicoDeTransferenciaParaCliente.ObterTransferenciaClienteParcelasPor(new List<int> { transferencia.Id });
          // The payer bank fields must be set before ObterComprovanteTransfCliente, which reads
          // SacadoBancoCodigo and SacadoBancoNome; the contract's bank must resolve, because its
          // Nome is read directly.
          transferencia.SacadoBancoNome = bancoPadraoDoContrato.Nome;
          transferencia.SacadoBancoCodigo = bancoPadraoDoContrato.Codigo;
          // Must run before the receipt is built so the observation appears on it.
          PreencherObservacaoTransferenciaCasonecessario(transferencia, contrato);
          var caminhoComprovante = Path.GetTempPath() + @"\Comprovante" + transferencia.Id + " " + DateTime.Now.ToString("dd-MM-yyyy hhmmss") + ".pdf";
          var comprovantes = ObterComprovanteTransfCliente(transferencia, parceiro, bancoDoParceiro, filial, contrato);
          caminhoComprovante = _impressaoDeComprovante.SalvaPdfComprovanteEObterDiretorio(new List<ComprovantePagamento> { comprovantes }, caminhoComprovante);
          VincularAnexosNosDocumentosSeNecessario(contrato, transferencia, caminhoComprovante);
          // With UtilizarNomeDaFilial on, the trimmed company name is used (null if absent);
          // otherwise NomeDaFilial. This differs from the boleto path, which keeps NomeDaEmpresa
          // when the flag is off.
          var nomeDaEmpresa = parametro != null && parametro.UtilizarNomeDaFilial ? filial.NomeDaEmpresa?.Trim() : filial.NomeDaFilial;
          listaBoletoComprovantes.Add(new PagamentoComprovante { Parceiro = parceiro, TransferenciaParaCliente = transferencia, NomeEmpresa = nomeDaEmpresa, CaminhoComprovante = caminhoComprovante, ComprovantePagamento = comprovantes });
        });
        return listaBoletoComprovantes;
      }
      catch (Exception e)
      {
        throw new Exception("Não foi possível gerar o comprovante. " + e.Message);
      }
    }

    /// <summary>
    /// Does nothing without a contract. Under AnexarComprovanteContaAPagar it links the PDF to the
    /// payable whose id is CodigoTransferenciaSap converted with To&lt;int&gt;. Under
    /// AnexarComprovanteDocumentos, journal-entry installments (matched by numeric type code) are
    /// linked by NumeroNota, or NumeroInterno when NumeroNota is 0. Installments whose type is in
    /// ObterStatusDocumentos are linked as notes by NumeroNota.
    /// </summary>
    private void VincularAnexosNosDocumentosSeNecessario(ContratoBancarioDePagamento contratoDePagamento, TransferenciaParaCliente transferencia, string caminhoComprovante)
    {
      if (contratoDePagamento == null) return;
      // Existing attachment record keyed by the file name up to its first dot, as in the boleto
      // path.
      var anexoSboDoBanco = _todosOsAnexosSbo.ObterPor(Path.GetFileName(caminhoComprovante).Split('.')[0]);
      if (contratoDePagamento.AnexarComprovanteContaAPagar)
      {
        var anexoSbo = MontarAnexo(anexoSboDoBanco, caminhoComprovante);
        // Only the payable link carries the existing record's Codigo (0 when none); the documents
        // branch leaves Codigo unset.
        anexoSbo.Codigo = anexoSboDoBanco?.Codigo ?? 0;
        // Here the document type is taken from TipoDocumentoEnum, while the installments below
        // compare integer codes.
        var idDocumento = new List<IdDoDocumento> { new IdDoDocumento { DocumentoId = transferencia.CodigoTransferenciaSap.To<int>(), TipoDoDocumento = (int)TipoDocumentoEnum.ContasAPagar } };
        _todosOsAnexosSbo.VincularAnexoContaAPagar(idDocumento, anexoSbo);
      }
      if (contratoDePagamento.AnexarComprovanteDocumentos)
      {
        var anexoSbo = MontarAnexo(anexoSboDoBanco, caminhoComprovante);
        var parcelasLcm = transferencia.Parcelas.Where(c => c.CodigoDoTipoDeDocumento == (int)TipoDocumentoEnum.LancamentoContabilManualDePagamento).ToList();
        if (parcelasLcm.Any())
        {
          var codigoStattusDocumento = parcelasLcm.Select(lcm => new IdDoDocumento
          {
            DocumentoId = lcm.NumeroNota != 0 ? lcm.NumeroNota : lcm.NumeroInterno,
            TipoDoDocumento = lcm.CodigoDoTipoDeDocumento
          }).ToList();
          _todosOsAnexosSbo.VincularAnexoLcm(codigoStattusDocumento, anexoSbo);
        }
        // Integer type codes, not the installment enum used in the boleto path, decide which
        // installments count as notes.
        var codigosDoTipoDeDocumento = ObterStatusDocumentos();
        var parcelasNotas = transferencia.Parcelas.Where(c => codigosDoTipoDeDocumento.Contains(c.CodigoDoTipoDeDocumento)).ToList();
        if (parcelasNotas.Any())
        {
          var codigoStattusDocumento = parcelasNotas.Select(nota => new IdDoDocumento()
          {
            DocumentoId = nota.NumeroNota,
            TipoDoDocumento = nota.CodigoDoTipoDeDocumento
          }).ToList();
          _todosOsAnexosSbo.VincularAnexoNota(codigoStattusDocumento, anexoSbo);
        }

      }
    }
    /// <summary>
    /// Fixed set of four document type codes compared with CodigoDoTipoDeDocumento in
    /// VincularAnexosNosDocumentosSeNecessario; a new list is built on each call.
    /// </summary>
    private List<int> ObterStatusDocumentos()
    {
      return new List<int>
      {
        18,
        19,
        14,
        204
      };
    }
    /// <summary>
    /// Reads the whole file into memory and fills name, extension and directory from the path;
    /// DiretorioDestino comes from the existing record or is empty. Codigo is not set here, so
    /// callers that need it assign it afterwards.
    /// </summary>
    private AnexoSbo MontarAnexo(AnexoSbo anexoDoBanco, string caminho)
    {
      var data = File.ReadAllBytes(caminho);
      var anexoSbo = new AnexoSbo
      {
        DiretorioDestino = anexoDoBanco?.DiretorioDestino ?? string.Empty,
        DiretorioAnexo = Path.GetDirectoryName(caminho),
        NomeArquivo = Path.GetFileName(caminho),
        ExtensaoArquivo = Path.GetExtension(caminho),
        Conteudo = data
      };
      return anexoSbo;
    }
    /// <summary>
    /// Runs only when a contract exists and has ProcessarBaixaIndividualRetorno. It replaces the
    /// observation with the query result even when that is null, unlike the boleto version, which
    /// keeps the existing text when the result is blank.
    /// </summary>
    private void PreencherObservacaoTransferenciaCasonecessario(TransferenciaParaCliente transferencia, ContratoBancarioDePagamento contratoDePagamento)
    {
      if (contratoDePagamento == null || contratoDePagamento.ProcessarBaixaIndividualRetorno == false) return;
      transferencia.Observacao = ObterObservacaoContaAPaga(transferencia.CodigoTransferenciaSap);
    }
    /// <summary>
    /// Joins the table "OVPM" with the journal-entry table on TransId = TransacaoId and returns the
    /// Historico of the first row whose DocEntry equals the given code, or null when none matches;
    /// runs against the logged company's database.
    /// </summary>
    private string ObterObservacaoContaAPaga(int? codigoTransferenciaSap)
    {
      return ExecutarComBancoETabela(_empresaLogada.CompanyDb, (db, tabela) =>
      {
        var sboAPagarTable = ObterTabela<SboContasAPagar>(db).TableName("OVPM");
        var lcmTable = ObterTabela<LancamentoContabil>(db);
        var existe = (from sboAPagar in sboAPagarTable
                      join lcm in lcmTable
                          on sboAPagar.TransId equals lcm.TransacaoId
                      select new { DocEntry = sboAPagar.DocEntry, Historico = lcm.Historico }
                      )
                      .FirstOrDefault(c => c.DocEntry == codigoTransferenciaSap);
        return existe?.Historico;
      });
    }
    /// <summary>
    /// Builds the receipt for one boleto. The favorecido's bank data is shown for every payment
    /// type except Boleto and BoletoDeArrecadacao. The method resolves an optional third-party
    /// beneficiary contact and sums the installment amounts. It then picks the favorecido document
    /// and name, builds the base receipt, and for tax payments without barcode adds payment form,
    /// revenue code and reference month.
    /// </summary>
    private ComprovantePagamento ObterComprovante(Boleto boe, List<Parceiro> parceiros, Banco bancoDoFavorecido, Filial pagador, ContratoBancarioDePagamento dadosDoPagador, Parametro parametro, List<Banco> bancos)
    {
      var gerarComPagamentoImediatoDoFornecedor = boe.TipoMeioPagamentoEnum != TiposDeMeioPagamento.Boleto && boe.TipoMeioPagamentoEnum != TiposDeMeioPagamento.BoletoDeArrecadacao;
      ParceiroContato terceiro = null;
      // A positive BeneficiarioDePagamento means the payment goes to a partner contact; that
      // contact is read and dereferenced, so it must exist.
      if (boe.BeneficiarioDePagamento > 0)
      {
        terceiro = _todosOsParceiroContato.ObterPor(boe.BeneficiarioDePagamento, null);
        if (!string.IsNullOrEmpty(terceiro.CnpjCpfAutorizado))
        {
          var cnpjCpf = terceiro.CnpjCpfAutorizado.RemovaSimbolos().RetornaSomenteNumeros();
          // After keeping only digits, more than 11 digits is treated as a CNPJ and anything else
          // as a CPF: 14 digits go through LimparCnpj, 11 through LimparCpf.
          cnpjCpf = cnpjCpf.Length > 11 ? cnpjCpf.LimparCnpj() : cnpjCpf.LimparCpf();
          terceiro.CnpjCpfAutorizado = cnpjCpf;
        }
      }

      var favorecido = parceiros.FirstOrDefault(x => x.Codigo == boe.CardCode);
      // All five totals are sums over boe.Parcelas, so the list must be loaded; with no
      // installments each total is 0.
      var valoresTotalJuros = boe.Parcelas.Sum(c => c.ValorDoJurosMora);
      var valoesTotalMulta = boe.Parcelas.Sum(c => c.ValorMulta);
      var totalAPagar = boe.Parcelas.Sum(c => c.TotalAPagar);
      var valorDoDesconto = boe.Parcelas.Sum(c => c.ValorDoDesconto);
      var valorDoImpostoRetido = boe.Parcelas.Sum(c => c.ValorDoImpostoRetido);

      // Document precedence: the contact's authorized CPF/CNPJ when present; else the partner's
      // fiscal CNPJ cleaned, when DadosFiscais exists; else the boleto's FavorecidoInscricao, or
      // empty. The name follows the same test: the contact's Nome when its document is present,
      // otherwise CardName.
      var cnpjCpfTerceiro = string.IsNullOrEmpty(terceiro?.CnpjCpfAutorizado) ? (favorecido?.DadosFiscais != null ? favorecido.DadosFiscais.Cnpj?.LimparCnpj() : boe.FavorecidoInscricao ?? string.Empty) : terceiro?.CnpjCpfAutorizado;
      var nomeTerceiro = !string.IsNullOrEmpty(terceiro?.CnpjCpfAutorizado) ? terceiro.Nome : boe.CardName;
      // A third party typed on the boleto overrides both values, but only when the parameter
      // PermitirCnpjCpfTerceiro is on and both NomeDoTerceiro and InscricaoTerceiro are filled.
      if (parametro != null && parametro.PermitirCnpjCpfTerceiro && !string.IsNullOrEmpty(boe.NomeDoTerceiro) && !string.IsNullOrEmpty(boe.InscricaoTerceiro))
      {
        cnpjCpfTerceiro = boe.InscricaoTerceiro.LimparCpfOuCnpj();
        nomeTerceiro = boe.NomeDoTerceiro;
      }
      // The payer bank is found by BPBankCod in the list of all banks; ObterComprovanteBoleto
      // reads its Nome directly, so the code must match a bank.
      var bancoDoPagador = bancos.FirstOrDefault(c => c.Codigo == boe.BPBankCod);
      var comprovante = ObterComprovanteBoleto(boe, bancoDoFavorecido, pagador, dadosDoPagador, gerarComPagamentoImediatoDoFornecedor, favorecido, valoresTotalJuros, valoesTotalMulta, totalAPagar, valorDoDesconto, valorDoImpostoRetido, nomeTerceiro, bancoDoPagador);
      // Replaces the document built from DadosFiscais only when something other than '0' remains
      // after RemovaSimbolos and trimming '0' from both ends; a document made only of zeros leaves
      // the earlier value in place.
      if (!string.IsNullOrEmpty(cnpjCpfTerceiro?.RemovaSimbolos()?.Trim('0'))) comprovante.CpfCnpjFavorecido = cnpjCpfTerceiro.LimparCpfOuCnpj();
      // Every payment type other than tax without barcode returns here, without the three tax
      // fields.
      if (boe.TipoMeioPagamentoEnum != TiposDeMeioPagamento.TributoSemCodigoDeBarras) return comprovante;
      // A key not found in _formasPagamentoBanco yields the default pair, so FormaDePagamentoBanco
      // becomes null.
      comprovante.FormaDePagamentoBanco = _formasPagamentoBanco.FirstOrDefault(c => c.Key == boe.FormaDePagamentoBanco).Value;
      comprovante.CodigoDaReceita = boe.CodigoDaReceita;
      // Month and year of DataReferencia as two-digit month, slash, four-digit year.
      comprovante.MesAnoReferencia = boe.DataReferencia.ToString("MM/yyyy");
      return comprovante;
    }
    /// <summary>
    /// Only for contracts with ProcessarBaixaIndividualRetorno; the queried text replaces
    /// boleto.Observacao unless it is null or whitespace, in which case the existing observation
    /// stays.
    /// </summary>
    private void ObterObservacaoBoletoCasoNecessario(Boleto boleto, ContratoBancarioDePagamento contratoDePagamento)
    {
      if (contratoDePagamento == null || contratoDePagamento.ProcessarBaixaIndividualRetorno == false) return;
      var observacao = ObterObservacaoBoleto(boleto.PmntNum);
      boleto.Observacao = !string.IsNullOrWhiteSpace(observacao) ? observacao : boleto.Observacao;
    }
    /// <summary>
    /// Reads history and observation for an accounts-payable number. When
    /// NaoUtilizarFuncionalidadeBoletosSap is off, boletos come from table "OBOE" left-joined to
    /// Pagamento for the observation; when on, they come from Pagamento alone, mapping BoletoId and
    /// ContaPagarId. The result is then joined to "OVPM" on PmntNum = DocEntry and to "OJDT" on
    /// TransId; the first match for the given number is used.
    /// </summary>
    private string ObterObservacaoBoleto(int codigoContaAPaga)
    {
      var parametro = _todosOsParametros.Obter();
      return ExecutarComBancoETabela(_empresaLogada.CompanyDb, (db, tabela) =>
      {
        var boletoTable = !parametro.NaoUtilizarFuncionalidadeBoletosSap
          ? (from boe in ObterTabela<Boleto>(db).TableName("OBOE")
             join bolP in ObterTabela<Pagamento>(db)
                on boe.BoeKey equals bolP.BoletoId into bolcmp
             from compl in bolcmp.DefaultIfEmpty()
             select new Boleto
             {
               // Left join: a boleto without a Pagamento row still appears, with whatever
               // Observacao the null side yields.
               BoeKey = boe.BoeKey,
               PmntNum = boe.PmntNum,
               Observacao = compl.Observacao
             })
          : (from bolP in ObterTabela<Pagamento>(db)
             select new Boleto
             {
               // The casts turn the Pagamento ids into the int key fields Boleto uses, so both
               // branches produce the same shape for the joins below.
               BoeKey = (int)bolP.BoletoId,
               PmntNum = (int)bolP.ContaPagarId,
               Observacao = bolP.Observacao
             });
        var sboAPagarTable = ObterTabela<SboContasAPagar>(db).TableName("OVPM");
        var boletosQuery = (
            from boleto in boletoTable
            join sboAPagar in sboAPagarTable
                on boleto.PmntNum equals sboAPagar.DocEntry
            select new { DocEntry = sboAPagar.DocEntry, TransId = sboAPagar.TransId, PmntNum = boleto.PmntNum, Observacao = boleto.Observacao }
            );
        var lcmTable = ObterTabela<LancamentoContabil>(db).TableName("OJDT");
        var existe = (from sboAPagar in boletosQuery
                      join lcm in lcmTable
                          on sboAPagar.TransId equals lcm.TransacaoId
                      select new { PmntNum = sboAPagar.PmntNum, Historico = lcm.Historico, Observacao = sboAPagar.Observacao }
        ).FirstOrDefault(c => c.PmntNum == codigoContaAPaga);
        // Both parts are joined with a space, e.g. Historico "ABC" and a null Observacao give "ABC
        // "; with no match the result is a single space, which the caller treats as blank.
        string observacao = $"{existe?.Historico} {existe?.Observacao}";
        return observacao;
      });
    }
    /// <summary>
    /// Returns the payer branch. With multi-branch enabled, it reads the branch by the contract's
    /// CodigaDaFilial and throws a message naming the code when none exists; otherwise the company
    /// details are converted into a Filial, and the contract is not read.
    /// </summary>
    private Filial ObterSacado(ContratoBancarioDePagamento contrato)
    {
      if (_servicoDeConfiguracoesDoSap.MultiFilialEstaHabilitado())
      {
        var filial = _todasAsFiliais.ObterPor(contrato.CodigoDaFilial);
        if (filial == null) throw new Exception($"Não foi encontrado filial cadastrada no SAP com o código {contrato.CodigoDaFilial}");
        return filial;
      }
      var dadosDaEmpresa = _detalhesDaEmpresa.Obter();
      return dadosDaEmpresa.ConvertEmpresaEmFilial();
    }
    /// <summary>
    /// Exports boleto receipts to diretorioDestino without saving per boleto or linking
    /// attachments. Each receipt is built with installments and the optional observation. Receipts
    /// are then saved in groups, one save call per CodigoParceiro (the boleto's CardCode), so each
    /// partner's receipts are written together. Failures are rethrown with a fixed prefix plus the
    /// original message.
    /// </summary>
    public void ImprimirComprovante(List<Boleto> boletos, string diretorioDestino)
    {
      var comprovates = new List<ComprovantePagamento>();
      try
      {
        var parametro = _todosOsParametros.Obter();
        var codigosParceiros = boletos.GroupBy(x => x.CardCode).Select(c => c.Key).ToList();
        var parceiros = _todosOsParceiros.ObterTodosPor(codigosParceiros);
        var dadosFiscais = _todosOsDadosFiscaisDoParceiro.ObterTodosPor(codigosParceiros, TipoDeEnderecoEnum.Fiscal);
        parceiros.ForEach(p =>
        {
          p.DadosFiscais = dadosFiscais.FirstOrDefault(x => x.CodigoDoParceiro == p.Codigo);
        });
        var bancos = _todosOsBancos.ObterTodos();

        boletos.ForEach(boe =>
        {
          // The contract is read one by one per boleto here, not in a batch.
          var contrato = _todosOsContratos.ObterPor(boe.CodigoDoContrato);
          var filial = ObterSacado(contrato);
          var favorecido = parceiros.FirstOrDefault(x => x.Codigo == boe.CardCode);
          if (favorecido != null)
          {
            // Reassigns the same fiscal-address record already set in the batch loop above.
            favorecido.DadosFiscais = dadosFiscais.FirstOrDefault(x => x.CodigoDoParceiro == favorecido.Codigo);
          }
          var bancoDoFavorecido = _todosOsBancos.ObterPor(boe.FavorecidoBanco);
          ObterObservacaoBoletoCasoNecessario(boe, contrato);
          // The observation step reads only PmntNum, so here it may run before the installments
          // are loaded; both must be done before ObterComprovante.
          boe.Parcelas = _todasAsParcelas.ObtemParcelaVinculadaAoBoletoPor(boe.BoeNum);
          var pagamentoComprovante = ObterComprovante(boe, parceiros, bancoDoFavorecido, filial, contrato, parametro, bancos);
          comprovates.Add(pagamentoComprovante);

        });
        // One call to the saving service per partner, each given that partner's receipts in input
        // order.
        foreach (var compovantes in comprovates.GroupBy(c => c.CodigoParceiro))
        {
          _impressaoDeComprovante.SalvaPdfComprovanteEObterDiretorio(compovantes.ToList(), diretorioDestino);
        }
      }
      catch (Exception e)
      {
        throw new Exception("Não foi possível exporta o(s) comprovante(s). " + e.Message);
      }
    }
    /// <summary>
    /// Exports transfer-to-customer receipts grouped by CodigoParceiro, as the boleto overload
    /// does. Each contract is read again one by one. Each customer must have an account in
    /// contasDoParceiros, and each contract a resolvable bank, since both are dereferenced. No
    /// installments are loaded and no attachments are linked on this path.
    /// </summary>
    public void ImprimirComprovante(List<TransferenciaParaCliente> transferenciaParaCliente, string diretorioDestino)
    {
      var comprovates = new List<ComprovantePagamento>();
      try
      {
        var codigosContrato = transferenciaParaCliente.GroupBy(x => x.ContratoOrigem).Select(c => c.Key).ToArray();
        var contratos = _todosOsContratos.ObterPor(codigosContrato);
        var codigosCliente = transferenciaParaCliente.Select(c => c.CodigoCliente).ToList();
        var contasDoParceiros = _todasAsContasBancariasDoParceiro.ObterPor(codigosCliente);
        transferenciaParaCliente.ForEach(transferencia =>
        {
          var contrato = _todosOsContratos.ObterPor(transferencia.ContratoOrigem);
          var filial = ObterSacado(contrato);
          var parceiro = _todosOsParceiros.ObterPor(transferencia.CodigoCliente);
          parceiro.DadosFiscais = _todosOsDadosFiscaisDoParceiro.ObterPadraoPor(parceiro.Codigo);
          var contaDoParceiro = contasDoParceiros.OrderBy(c => c.ContaPadrao).FirstOrDefault(c => c.CodigoDoParceiro == transferencia.CodigoCliente);
          var bancoDoParceiro = _todosOsBancos.ObterPor(contaDoParceiro.CodigoDoBanco);
          var bancoDaContaDoContrato = _todosOsBancos.ObterPor(contrato.CodigoDoBanco);
          transferencia.SacadoBancoNome = bancoDaContaDoContrato.Nome;
          transferencia.SacadoBancoCodigo = bancoDaContaDoContrato.Codigo;
          PreencherObservacaoTransferenciaCasonecessario(transferencia, contrato);
          var pagamentoComprovante = ObterComprovanteTransfCliente(transferencia, parceiro, bancoDoParceiro, filial, contrato);
          comprovates.Add(pagamentoComprovante);
        });

        foreach (var compovantes in comprovates.GroupBy(c => c.CodigoParceiro))
        {
          _impressaoDeComprovante.SalvaPdfComprovanteEObterDiretorio(compovantes.ToList(), diretorioDestino);
        }
      }
      catch (Exception e)
      {
        throw new Exception("Não foi possível exporta o(s) comprovante(s). " + e.Message);
      }
    }
    /// <summary>
    /// Renders each boleto receipt to an in-memory PDF, merges them into one file whose name
    /// ObterComprovante returns through its out parameter, and opens that file; the out value must
    /// be set before ConcatenarPdfs uses it.
    /// </summary>
    public void ImprimirComprovante(List<Boleto> boletos)
    {
      var nomeDoArquivoPdf = string.Empty;
      var comprovantesParaImpressao = ObterComprovante(boletos, out nomeDoArquivoPdf);
      ConcatenarPdfs(comprovantesParaImpressao, nomeDoArquivoPdf);
      Process.Start(new ProcessStartInfo(nomeDoArquivoPdf) { UseShellExecute = true });
    }

    /// <summary>
    /// Uses the DevExpress PdfDocumentProcessor to create an empty document at the path, append
    /// each stream in the order of comprovantesParaImpressao.Values, and save to the same path,
    /// which is then returned.
    /// </summary>
    public string ConcatenarPdfs(Dictionary<ComprovantePagamento, MemoryStream> comprovantesParaImpressao, string nomeDoArquivoPdf = null)
    {
      using (var pdfProcessor = new PdfDocumentProcessor())
      {
        pdfProcessor.CreateEmptyDocument(nomeDoArquivoPdf);
        comprovantesParaImpressao.Values.ToList().ForEach(b =>
        {
          pdfProcessor.AppendDocument(b);
        });
        pdfProcessor.SaveDocument(nomeDoArquivoPdf);
      }
      return nomeDoArquivoPdf;
    }
    /// <summary>
    /// Builds one receipt per boleto and renders each through ObterComprovantesParaImpressao
    /// against a shared base path, keyed by its receipt. The final file name comes from
    /// FormatarONomeDoArquivoDePdf with the first receipt, or null when the list is empty. Errors
    /// are rethrown with a fixed prefix plus the original message.
    /// </summary>
    private Dictionary<ComprovantePagamento, MemoryStream> ObterComprovante(List<Boleto> boletos, out string nomeDoArquivoPdf)
    {
      var parametro = _todosOsParametros.Obter();
      var comprovantesParaImpressao = new Dictionary<ComprovantePagamento, MemoryStream>();
      try
      {
        List<ComprovantePagamento> comprovantes = new List<ComprovantePagamento>();
        // Base path shared by all receipts of the call, stamped with day, month, two-digit year,
        // minutes and seconds.
        var caminhoComprovante = Path.GetTempPath() + "\\Comprovante" + DateTime.Now.ToString("ddMMyymmss") + ".pdf";
        var codigosParceiros = boletos.GroupBy(x => x.CardCode).Select(c => c.Key).ToList();
        var parceiros = _todosOsParceiros.ObterTodosPor(codigosParceiros);
        var dadosFiscais = _todosOsDadosFiscaisDoParceiro.ObterTodosPor(codigosParceiros, TipoDeEnderecoEnum.Fiscal);
        parceiros.ForEach(p =>
        {
          p.DadosFiscais = dadosFiscais.FirstOrDefault(x => x.CodigoDoParceiro == p.Codigo);
        });
        var bancos = _todosOsBancos.ObterTodos();
        boletos.ForEach(boe =>
        {
          var contrato = _todosOsContratos.ObterPor(boe.CodigoDoContrato);
          var filial = ObterSacado(contrato);
          // This partner and its default fiscal data are read per boleto, but ObterComprovante
          // receives the batch parceiros list and takes the favorecido from there.
          var parceiro = _todosOsParceiros.ObterPor(boe.CardCode);
          parceiro.DadosFiscais = _todosOsDadosFiscaisDoParceiro.ObterPadraoPor(parceiro.Codigo);
          var bancoDoFavorecido = _todosOsBancos.ObterPor(boe.FavorecidoBanco);
          ObterObservacaoBoletoCasoNecessario(boe, contrato);
          boe.Parcelas = _todasAsParcelas.ObtemParcelaVinculadaAoBoletoPor(boe.BoeNum);
          var comprovante = ObterComprovante(boe, parceiros, bancoDoFavorecido, filial, contrato, parametro, bancos);
          var comprovanteDaImpressao = _impressaoDeComprovante.ObterComprovantesParaImpressao(comprovante, caminhoComprovante);
          // Each rendered stream is stored under its receipt, and the dictionary order feeds
          // ConcatenarPdfs.
          comprovantesParaImpressao.Add(comprovanteDaImpressao.Key, comprovanteDaImpressao.Value);
          comprovantes.Add(comprovante);
        });
        nomeDoArquivoPdf = _impressaoDeComprovante.FormatarONomeDoArquivoDePdf(comprovantes.FirstOrDefault(), caminhoComprovante);

      }
      catch (Exception e)
      {
        throw new Exception("Não foi possível imprimir o(s) comprovante(s). " + e.Message);
      }
      return comprovantesParaImpressao;
    }
    /// <summary>
    /// Saves all transfer-to-customer receipts into a single PDF and opens it with the default
    /// viewer.
    /// </summary>
    public void ImprimirComprovante(List<TransferenciaParaCliente> transferenciaParaClientes)
    {
      var nomeDoArquivoPdf = OberComprovante(transferenciaParaClientes);
      Process.Start(new ProcessStartInfo(nomeDoArquivoPdf) { UseShellExecute = true });
    }
    /// <summary>
    /// Builds one receipt per transfer, without installments or attachments, and then saves all of
    /// them in one call, sorted by CodigoBanco, to a single temp path. The path returned by the
    /// service is passed back. Each customer needs an account and each contract a resolvable bank,
    /// since both are dereferenced. Errors are rethrown with a fixed prefix plus the original
    /// message.
    /// </summary>
    private string OberComprovante(List<TransferenciaParaCliente> transferenciaParaCliente)
    {
      try
      {
        var parametro = _todosOsParametros.Obter();
        List<ComprovantePagamento> comprovantes = new List<ComprovantePagamento>();
        var codigosContrato = transferenciaParaCliente.GroupBy(x => x.ContratoOrigem).Select(c => c.Key).ToArray();
        var contratos = _todosOsContratos.ObterPor(codigosContrato);
        var codigosCliente = transferenciaParaCliente.Select(c => c.CodigoCliente).ToList();
        var contasDoParceiros = _todasAsContasBancariasDoParceiro.ObterPor(codigosCliente);
        var caminhoComprovante = Path.GetTempPath() + "\\Comprovante" + DateTime.Now.ToString("ddMMyymmss") + ".pdf";
        transferenciaParaCliente.ForEach(transferencia =>
        {
          var contrato = contratos.FirstOrDefault(x => x.Codigo == transferencia.ContratoOrigem);
          var filial = ObterSacado(contrato);
          var parceiro = _todosOsParceiros.ObterPor(transferencia.CodigoCliente);
          parceiro.DadosFiscais = _todosOsDadosFiscaisDoParceiro.ObterPadraoPor(parceiro.Codigo);
          var contaDoParceiro = contasDoParceiros.OrderBy(c => c.ContaPadrao).FirstOrDefault(c => c.CodigoDoParceiro == transferencia.CodigoCliente);
          var bancoDoParceiro = _todosOsBancos.ObterPor(contaDoParceiro.CodigoDoBanco);
          var bancoDoPagador = _todosOsBancos.ObterPor(contrato.CodigoDoBanco);
          transferencia.SacadoBancoNome = bancoDoPagador.Nome;
          transferencia.SacadoBancoCodigo = bancoDoPagador.Codigo;
          PreencherObservacaoTransferenciaCasonecessario(transferencia, contrato);
          var comprovante = ObterComprovanteTransfCliente(transferencia, parceiro, bancoDoParceiro, filial, contrato);
          comprovantes.Add(comprovante);
        });

        caminhoComprovante = _impressaoDeComprovante.SalvaPdfComprovanteEObterDiretorio(comprovantes.OrderBy(c => c.CodigoBanco).ToList(), caminhoComprovante);
        return caminhoComprovante;
      }
      catch (Exception e)
      {
        throw new Exception("Não foi possível imprimir o(s) comprovante(s). " + e.Message);
      }
    }
    /// <summary>
    /// Produces a name-to-value map of the receipt's properties by reflection, limited to the names
    /// from ObterCampos, so LogoBanco is left out. The "NomeEmpresa" entry from ObterCampos gets a
    /// value only if ComprovantePagamento has a property of that name. With ehTeste, "NomeEmpresa"
    /// is added as CompanyDb, so it must not already be present, since Dictionary.Add rejects
    /// duplicate keys.
    /// </summary>
    public Dictionary<string, object> ObterCamposEValoresParaComprovante(ComprovantePagamento comprovantePagamento, bool ehTeste = false)
    {
      var camposParaAdicionar = comprovantePagamento.GetType().GetProperties().ToList().Select(c => c.Name);
      var camposComValores = ObterCampos(comprovantePagamento).Where(c => camposParaAdicionar.Contains(c.Key));
      var camposEValores = new Dictionary<string, object>();
      foreach (var campo in camposComValores)
      {
        var propriedade = comprovantePagamento.GetType().GetProperty(campo.Key);
        // Skips names with no matching property and keeps only the first value for a repeated
        // name.
        if (propriedade != null && !camposEValores.ContainsKey(propriedade.Name))
          camposEValores.Add(campo.Key, propriedade.GetValue(comprovantePagamento));
      }
      if (ehTeste)
      {
        camposEValores.Add("NomeEmpresa", _empresaLogada.CompanyDb);
      }
      return camposEValores;
    }
    /// <summary>
    /// Lists the template fields a receipt can show: every public property name of
    /// ComprovantePagamento except LogoBanco, each paired with itself, plus "NomeEmpresa" appended
    /// at the end. A null argument is replaced by a new instance only so its type can be read.
    /// </summary>
    public List<KeyValuePair<string, string>> ObterCampos(ComprovantePagamento comprovantePagamento)
    {
      if (comprovantePagamento == null) comprovantePagamento = new ComprovantePagamento();
      var camposParaIgnorar = new List<string>() { "LogoBanco" };
      var propriedades = comprovantePagamento.GetType().GetProperties();
      var propriedadesDoTipoComprovante = propriedades.ToDictionary(c => c.Name, c => c.Name).ToList()
           .Where(c => !camposParaIgnorar.Contains(c.Key)).ToList();
      var nomeEmpresa = new KeyValuePair<string, string>("NomeEmpresa", "NomeEmpresa");
      propriedadesDoTipoComprovante.Add(nomeEmpresa);
      return propriedadesDoTipoComprovante;
    }

    /// <summary>
    /// Maps a transfer between accounts into a receipt. CPF and CNPJ are joined with a space, so a
    /// branch with only a CNPJ yields a leading space. The payment date falls back to the transfer
    /// date when it is default. The favorecido name is the destination's AliasName and
    /// CodigoParceiro its branch code. AgenciaContaOuChavePix is always agency, " / " and account.
    /// </summary>
    private ComprovantePagamento ObterComprovanteEntreContas(TransferenciaEntreConta transferenciaEntreConta, Filial pagador, Filial filialDestino, ContratoBancarioDePagamento dadosDoPagador)
    {
      string pagadorCpf = !string.IsNullOrEmpty(pagador.Cpf) ? pagador.Cpf?.LimparCpf() : string.Empty;
      string pagadorCnpj = !string.IsNullOrEmpty(pagador.Cnpj) ? pagador.Cnpj?.LimparCnpj() : string.Empty;
      string favorecidoCpf = !string.IsNullOrEmpty(filialDestino.Cpf) ? filialDestino.Cpf?.LimparCpf() : string.Empty;
      string favorecidoCnpj = !string.IsNullOrEmpty(filialDestino.Cnpj) ? filialDestino.Cnpj?.LimparCnpj() : string.Empty;
      var comprovante = new ComprovantePagamento
      {
        CodigoBanco = transferenciaEntreConta.SacadoBancoCodigo,
        NomeDoBanco = transferenciaEntreConta.SacadoBancoNome,
        MeioDePagamento = _todoOsEnumeradores.ObterTodos<TiposDeMeioPagamento>().FirstOrDefault(c => c.ID == TiposDeMeioPagamento.TransferenciaEntreContas)?.Description,
        NomePagador = pagador.NomeDaFilial,
        CpfcnpjPagador = pagadorCpf + " " + pagadorCnpj,
        BancoPagador = transferenciaEntreConta.SacadoBancoCodigo + " - " + transferenciaEntreConta.SacadoBancoNome,
        AgenciaPagador = dadosDoPagador.Agencia + " - " + dadosDoPagador.AgenciaDigito,
        ContaPagador = dadosDoPagador.ContaCorrente + " - " + dadosDoPagador.ContaDigito,
        NomeFavorecido = filialDestino.AliasName,
        CpfCnpjFavorecido = favorecidoCpf + " " + favorecidoCnpj,
        AgenciaFavorecido = transferenciaEntreConta.FavorecidoAgencia ?? string.Empty,
        ContaFavorecido = transferenciaEntreConta.FavorecidoConta ?? string.Empty,
        BancoFavorecido = transferenciaEntreConta.FavorecidoBanco + " - " + transferenciaEntreConta.FavorecidoNomeBanco,
        DataVencimento = transferenciaEntreConta.DataTransferencia.ToShortDateString(),
        Observacao = transferenciaEntreConta.Observacao,
        DataPagamento = (transferenciaEntreConta.DataDoPagamento == default ? transferenciaEntreConta.DataTransferencia : transferenciaEntreConta.DataDoPagamento).ToShortDateString(),
        ValorTitulo = transferenciaEntreConta.ValorDaTransferencia,
        ValorPagamento = transferenciaEntreConta.ValorDaTransferencia,
        CodigoParceiro = transferenciaEntreConta.FilialDestinoCodigo.ToString(),
        NumeroBoleto = transferenciaEntreConta.Id,
        Autenticacao = transferenciaEntreConta.AutenticacaoDoPagamento,
        AjustarDpiNoPdf = _parametroGerais.AjustarDpiNoPdf,
        AgenciaContaOuChavePix = transferenciaEntreConta.FavorecidoAgencia + " / " + transferenciaEntreConta.FavorecidoConta,

      };
      return comprovante;
    }
    /// <summary>
    /// Maps a transfer to a customer into a receipt. Agency and account come from the transfer or
    /// else from the partner's defaults. The bank reads "code - name" only when both the transfer's
    /// bank code and the bank record exist; otherwise it is the partner's BancoPadrao. Both dates
    /// are null when DataDoPagamento is null. A PIX key is shown instead of agency/account when the
    /// key is filled and the type is PIX or PIX_QRCODE.
    /// </summary>
    private ComprovantePagamento ObterComprovanteTransfCliente(TransferenciaParaCliente transferenciaCliente, Parceiro favorecido, Banco bancoDoFavorecido, Filial pagador, ContratoBancarioDePagamento dadosDoPagador)
    {
      var pagadorCpf = !string.IsNullOrEmpty(pagador.Cpf) ? pagador.Cpf?.LimparCpf() : string.Empty;
      var pagadorCnpj = !string.IsNullOrEmpty(pagador.Cnpj) ? pagador.Cnpj?.LimparCnpj() : string.Empty;
      var favorecidoCpf = !string.IsNullOrEmpty(favorecido?.DadosFiscais?.Cpf) ? favorecido?.DadosFiscais?.Cpf?.LimparCpf() : string.Empty;
      var favorecidoCnpj = !string.IsNullOrEmpty(favorecido?.DadosFiscais?.Cnpj) ? favorecido?.DadosFiscais?.Cnpj?.LimparCnpj() : string.Empty;
      var comprovante = new ComprovantePagamento
      {
        CodigoBanco = transferenciaCliente.SacadoBancoCodigo,
        NomeDoBanco = transferenciaCliente.SacadoBancoNome,
        MeioDePagamento = _todoOsEnumeradores.ObterTodos<TiposDeMeioPagamento>().FirstOrDefault(c => c.ID == TiposDeMeioPagamento.Transferencia)?.Description,
        NomePagador = pagador.NomeDaFilial,
        BancoPagador = $"{transferenciaCliente.SacadoBancoCodigo} - {transferenciaCliente.SacadoBancoNome}",
        AgenciaPagador = $"{dadosDoPagador.Agencia} - {dadosDoPagador.AgenciaDigito}",
        ContaPagador = $"{dadosDoPagador.ContaCorrente} - {dadosDoPagador.ContaDigito}",
        CpfcnpjPagador = $"{pagadorCpf} {pagadorCnpj}",
        NomeFavorecido = favorecido.RazaoSocial,
        AgenciaFavorecido = transferenciaCliente.FavorecidoAgencia ?? favorecido.AgenciaPadrao,
        ContaFavorecido = transferenciaCliente.FavorecidoConta ?? favorecido.ContaCorrentePadrao,
        BancoFavorecido = transferenciaCliente.FavorecidoBanco != null && bancoDoFavorecido != null ? transferenciaCliente.FavorecidoBanco + " - " + bancoDoFavorecido.Nome : favorecido.BancoPadrao,
        CpfCnpjFavorecido = favorecidoCpf + " " + favorecidoCnpj,
        DataVencimento = transferenciaCliente.DataDoPagamento?.ToShortDateString(),
        Observacao = transferenciaCliente.Observacao,
        DataPagamento = transferenciaCliente.DataDoPagamento?.ToShortDateString(),
        ValorTitulo = transferenciaCliente.ValorDaTransferencia,
        ValorPagamento = transferenciaCliente.ValorDaTransferencia,
        CodigoParceiro = transferenciaCliente.CodigoCliente,
        NumeroBoleto = transferenciaCliente.Id,
        Autenticacao = transferenciaCliente.AutenticacaoDoPagamento,
        AjustarDpiNoPdf = _parametroGerais.AjustarDpiNoPdf,
        PagamentoComChavePix = !string.IsNullOrEmpty(transferenciaCliente.ChavePix) && (transferenciaCliente.TipoDeTransfrencia == (int)TiposDeTransferenciaEnum.PIX || transferenciaCliente.TipoDeTransfrencia == (int)TiposDeTransferenciaEnum.PIX_QRCODE)
      };
      comprovante.AgenciaContaOuChavePix = ObterFormaDePagamento(comprovante.PagamentoComChavePix, transferenciaCliente.ChavePix, comprovante.AgenciaFavorecido, comprovante.ContaFavorecido);
      return comprovante;
    }
    /// <summary>
    /// Maps a boleto into a receipt. ValorTitulo is the installment total plus discount minus
    /// withheld tax, e.g. 950 + 50 − 20 = 980. ValorMultaMora is interest plus fine, and
    /// ValorPagamento is BoeSum. When preencherDadosBancariosDoFavorecido is false, agency, account
    /// and bank are empty strings. A missing payment date prints DateTime.MinValue. The PIX key is
    /// used only for PixTransferencia with a filled key.
    /// </summary>
    private ComprovantePagamento ObterComprovanteBoleto(Boleto boe,
                                                        Banco bancoDoFavorecido,
                                                        Filial pagador,
                                                        ContratoBancarioDePagamento dadosDoPagador,
                                                        bool preencherDadosBancariosDoFavorecido,
                                                        Parceiro favorecido,
                                                        decimal valoresTotalJuros,
                                                        decimal valoesTotalMulta,
                                                        decimal valorTitulo,
                                                        decimal valorDesconto,
                                                        decimal valorImpostoRetido,
                                                        string nomeDoFavorecido,
                                                        Banco bancoPagador)
    {
      var pagadorCpf = !string.IsNullOrEmpty(pagador.Cpf) ? pagador.Cpf?.LimparCpf() : string.Empty;
      var pagadorCnpj = !string.IsNullOrEmpty(pagador.Cnpj) ? pagador.Cnpj?.LimparCnpj() : string.Empty;
      var favorecidoCpf = !string.IsNullOrEmpty(favorecido?.DadosFiscais?.Cpf) ? favorecido?.DadosFiscais?.Cpf?.LimparCpf() : string.Empty;
      var favorecidoCnpj = !string.IsNullOrEmpty(favorecido?.DadosFiscais?.Cnpj) ? favorecido?.DadosFiscais?.Cnpj?.LimparCnpj() : string.Empty;
      var comprovante = new ComprovantePagamento
      {
        CodigoBanco = boe.BPBankCod,
        NomeDoBanco = bancoPagador.Nome,
        MeioDePagamento = _todosOsTiposDeMeioPgto.ObterPeloCodigo(boe.TipoMeioPagamento).Descricao,
        NomePagador = pagador.NomeDaEmpresa,
        BancoPagador = $"{boe.BPBankCod} - {bancoPagador.Nome}",
        AgenciaPagador = $"{dadosDoPagador.Agencia} - {dadosDoPagador.AgenciaDigito}",
        ContaPagador = $"{dadosDoPagador.ContaCorrente} - {dadosDoPagador.ContaDigito}",
        CpfcnpjPagador = $"{pagadorCpf} {pagadorCnpj}",
        NomeFavorecido = nomeDoFavorecido,
        AgenciaFavorecido = preencherDadosBancariosDoFavorecido ? boe.FavorecidoAgencia : string.Empty,
        ContaFavorecido = !preencherDadosBancariosDoFavorecido ? string.Empty : (boe.FavorecidoConta ?? favorecido?.ContaCorrentePadrao),
        BancoFavorecido = !preencherDadosBancariosDoFavorecido ? string.Empty : (boe.FavorecidoBanco != null && bancoDoFavorecido != null ? boe.FavorecidoBanco + " - " + bancoDoFavorecido.Nome : favorecido?.BancoPadrao),
        NumeroDaNota = boe.NumeroDaNota,
        CpfCnpjFavorecido = $"{favorecidoCpf} {favorecidoCnpj}",
        CodigoBarras = boe.CodigoBarras,
        LinhaDigitavel = boe.LinhaDigitavel,
        NumeroBoleto = boe.BoeNum,
        Autenticacao = boe.AutenticacaoPagamento?.TrimEnd(' ') ?? string.Empty,
        DataVencimento = boe.DueDate.ToShortDateString(),
        Observacao = boe.Observacao,
        DataPagamento = boe.DataPagamento?.ToShortDateString() ?? DateTime.MinValue.ToShortDateString(),
        ValorTitulo = valorTitulo + valorDesconto - valorImpostoRetido,
        ValorDesconto = valorDesconto,
        ValorMultaMora = valoresTotalJuros + valoesTotalMulta,
        ValorPagamento = boe.BoeSum,
        CodigoParceiro = boe.CardCode,
        AjustarDpiNoPdf = _parametroGerais.AjustarDpiNoPdf,
        PagamentoComChavePix = !string.IsNullOrEmpty(boe.ChavePix) && boe.TipoMeioPagamento == (int)TiposDeMeioPagamento.PixTransferencia
      };
      comprovante.AgenciaContaOuChavePix = ObterFormaDePagamento(comprovante.PagamentoComChavePix, boe.ChavePix, comprovante.AgenciaFavorecido, comprovante.ContaFavorecido);
      return comprovante;
    }
    /// <summary>
    /// Returns the PIX key as is when ehChavePix is true; otherwise agency, " / " and account, e.g.
    /// "1234" and "5678-9" give "1234 / 5678-9", and empty parts still keep the separator.
    /// </summary>
    public string ObterFormaDePagamento(bool ehChavePix, string chavePix, string agencia, string conta)
    {
      var formaDePagamento = ehChavePix ? chavePix : agencia + " / " + conta;
      return formaDePagamento;
    }

    /// <summary>
    /// Builds receipts for transfers between accounts. There is no try/catch, so exceptions reach
    /// the caller unchanged. The payer is the branch from ObterSacado; the favorecido is the branch
    /// matching FilialDestinoCodigo when multiple branches are active, else the company as a
    /// branch. Each iteration saves the whole list gathered so far, sorted by CodigoBanco, so the
    /// nth result's path comes from a save holding the first n receipts.
    /// </summary>
    public List<PagamentoComprovante> GerarComprovantes(List<TransferenciaEntreConta> transferenciaEntreContas, string diretorioDestino = null)
    {
      var pagamentoComprovantes = new List<PagamentoComprovante>();
      var parametro = _todosOsParametros.Obter();
      var listaBoletoComprovantes = new List<ComprovantePagamento>();
      var codigosContrato = transferenciaEntreContas.GroupBy(x => x.ContratoOrigem).Select(c => c.Key).ToArray();
      var contratos = _todosOsContratos.ObterPor(codigosContrato);
      // When diretorioDestino is given, it is used as the target in place of the generated temp
      // file path.
      var caminhoComprovante = diretorioDestino ?? (Path.GetTempPath() + "\\Comprovante" + DateTime.Now.ToString("ddMMyymmss") + ".pdf");
      var filiais = _todasAsFiliais.ObterTodas();
      var dadosDaEmpresa = _detalhesDaEmpresa.Obter();
      transferenciaEntreContas.ForEach(transferencia =>
      {
        var contrato = contratos.FirstOrDefault(x => x.Codigo == transferencia.ContratoOrigem);
        var filial = dadosDaEmpresa.MultiplasFiliaisAtivada
           ? filiais.FirstOrDefault(c => c.Codigo == transferencia.FilialDestinoCodigo)
           : dadosDaEmpresa.ConvertEmpresaEmFilial();
        var filialDestino = ObterSacado(contrato);
        var bancoPadraoDoContrato = _todosOsBancos.ObterPor(contrato?.CodigoDoBanco);

        // The contract's bank must resolve, because its Nome and Codigo are read directly;
        // ObterComprovanteEntreContas then copies them into the receipt.
        transferencia.SacadoBancoNome = bancoPadraoDoContrato.Nome;
        transferencia.SacadoBancoCodigo = bancoPadraoDoContrato.Codigo;

        var comprovante = ObterComprovanteEntreContas(transferencia, filialDestino, filial, contrato);
        listaBoletoComprovantes.Add(comprovante);
        // The saving service is called once per transfer, always with the same target path.
        var caminhoComprovanteGerado = _impressaoDeComprovante.SalvaPdfComprovanteEObterDiretorio(listaBoletoComprovantes.OrderBy(c => c.CodigoBanco).ToList(), caminhoComprovante);

        pagamentoComprovantes.Add(new PagamentoComprovante { TransferenciaEntreContas = transferencia, CaminhoComprovante = caminhoComprovanteGerado, ComprovantePagamento = comprovante });
      });

      return pagamentoComprovantes;
    }
    /// <summary>
    /// Same data gathering as the between-accounts GerarComprovantes, but all receipts are saved
    /// once after the loop, sorted by CodigoBanco. The file is opened only when no diretorioDestino
    /// was given. Errors are rethrown with a fixed prefix plus the original message.
    /// </summary>
    public void ImprimirComprovante(List<TransferenciaEntreConta> transferenciaEntreContas, string diretorioDestino)
    {
      try
      {
        var parametro = _todosOsParametros.Obter();
        var listaBoletoComprovantes = new List<ComprovantePagamento>();
        var codigosContrato = transferenciaEntreContas.GroupBy(x => x.ContratoOrigem).Select(c => c.Key).ToArray();
        var contratos = _todosOsContratos.ObterPor(codigosContrato);
        var caminhoComprovante = diretorioDestino ?? (Path.GetTempPath() + "\\Comprovante" + DateTime.Now.ToString("ddMMyymmss") + ".pdf");
        var filiais = _todasAsFiliais.ObterTodas();
        var dadosDaEmpresa = _detalhesDaEmpresa.Obter();

        transferenciaEntreContas.ForEach(transferencia =>
        {
          var contrato = contratos.FirstOrDefault(x => x.Codigo == transferencia.ContratoOrigem);
          var filial = dadosDaEmpresa.MultiplasFiliaisAtivada
             ? filiais.FirstOrDefault(c => c.Codigo == transferencia.FilialDestinoCodigo)
             : dadosDaEmpresa.ConvertEmpresaEmFilial();
          var filialDestino = ObterSacado(contrato);
          var bancoPadraoDoContrato = _todosOsBancos.ObterPor(contrato?.CodigoDoBanco);

          transferencia.SacadoBancoNome = bancoPadraoDoContrato.Nome;
          transferencia.SacadoBancoCodigo = bancoPadraoDoContrato.Codigo;

          var comprovante = ObterComprovanteEntreContas(transferencia, filialDestino, filial, contrato);
          listaBoletoComprovantes.Add(comprovante);
        });

        var caminhoComprovanteGerado = _impressaoDeComprovante.SalvaPdfComprovanteEObterDiretorio(listaBoletoComprovantes.OrderBy(c => c.CodigoBanco).ToList(), caminhoComprovante);

        if (string.IsNullOrEmpty(diretorioDestino))
        {
          Process.Start(new ProcessStartInfo(caminhoComprovanteGerado) { UseShellExecute = true });
        }

      }
      catch (Exception e)
      {
        throw new Exception("Não foi possível gerar o comprovante. " + e.Message);
      }
    }
    #endregion
  }
}
